/*
 * Places one screen-space label per feature marker of a 3D model and draws a leader line to it.
 * SetFeatureList reads the HotDataSet components under a feature list object, clones a template
 * into a container for each entry that has a Feature key, and stores each one as a LableTample.
 * LateUpdate calls UpdataLable only when the camera pose, field of view or model pose has changed,
 * or when a forced or dynamic redraw is pending. UpdataLable projects each marker to the viewport,
 * picks a side from the show-type flags and hands the line points to the FeatureTample on the
 * clone. The Runtime references are resolved lazily on first use.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using XLua;
using UnityEngine.Events;

[LuaCallCSharp(GenFlag.No)]
public class FeatureLable : MonoBehaviour
{
    /// <summary>
    /// Equals 3, the AutoSide and AutoHide bits. In the decimal-digit form that the two-argument
    /// SetFeatureList reads from mShowType, the same flags are written as 11.
    /// </summary>
    [HideInInspector]
    public const int defaultShowType = LableTample.ShowType.AutoSide | LableTample.ShowType.AutoHide;
    [SerializeField] Transform model;
    [SerializeField] GameObject featureList;
    public Camera eye;
    /// <summary>
    /// Decimal-digit flag mask, decoded by the two-argument SetFeatureList: each nonzero digit
    /// turns on the bit at its position. The default -1 decodes to 0, which is Stabilize.
    /// </summary>
    public int mShowType = -1;
    public float Thickness = 1;
    /// <summary>
    /// When set, line points are read as world-space offsets along the camera axes and projected to
    /// screen pixels. Otherwise they are used as UI coordinates unchanged.
    /// </summary>
    public bool worldLinePos=false;
    /// <summary>
    /// When set, LateUpdate redraws every frame instead of only after a change.
    /// </summary>
    public bool awaysUpdata;
    Runtime _runtime;
    /// <summary>
    /// Built on first access from the children named Tample and Container, so the first call that
    /// reads it needs those children present. myRect supplies the size for the viewport-to-UI
    /// mapping in UpdataLable.
    /// </summary>
    Runtime runtime{
        get {
            if(_runtime == null) {
                _runtime = new Runtime();
                var sourceTample = LuaAdapter.Find(gameObject, "Tample").GetComponent<PrefabLoader>().GetTample();
                _runtime.sourceTample = sourceTample.GetComponent<RectTransform>();
                var con = LuaAdapter.Find(gameObject, "Container");
                _runtime.container = con.GetComponent<RectTransform>();
                _runtime.myRect = transform.GetComponent<RectTransform>();
            }
            return _runtime;
        }
    }
    /// <summary>
    /// One entry per created label, in the order the HotDataSet components were found. Each
    /// SetFeatureList call clears and refills it.
    /// </summary>
    List<LableTample> pointList = new List<LableTample>();
    
    private class Runtime
    {
        public RectTransform sourceTample;
        public RectTransform container;
        public RectTransform myRect;
    }

    /// <summary>
    /// Fallback line points, handed to every label whose data object has no ListV3 named
    /// FeatureLinePoints.
    /// </summary>
    public List<Vector3> linePointList;

    private class LableTample
    {

        public LableTample(Transform point, 
                            RectTransform ui, 
                            ListV3 linePoints, 
                            string text, 
                            Transform center)
        {
            this.point = point;
            this.ui = ui;
            this.linePoints = linePoints;
            this.text = text;
            this.center = center;
        }
        public Transform point;
        public RectTransform ui;
        public ListV3 linePoints;
        public Transform center;
        string _text;
        /// <summary>
        /// Setting the text writes it to every Text under the UI clone, inactive ones included, so
        /// ui must be assigned first, as the constructor does.
        /// </summary>
        public string text
        {
            get { return _text; }
            set
            {
                _text = value;
                var texts = ui.GetComponentsInChildren<Text>(true);
                foreach (var txt in texts) {
                    txt.text = text;
                }
            }
        }
        /// <summary>
        /// Undef means no side has been chosen yet; UpdataLable replaces it before drawing.
        /// </summary>
        public enum Side
        {
            Undef, UpLeft, UpRight, DownLeft, DownRight
        }
        public Side side = Side.Undef;
        /// <summary>
        /// Largest absolute angle, in degrees, between marker and camera around the center at which
        /// AutoHide still shows the label.
        /// </summary>
        public float angleShow = 75;
        public int showType = ShowType.AutoSide;
        /// <summary>
        /// Bit flags combined in showType. Stabilize (0) means no flag is set, so the side comes
        /// from the FeatureSide data or, failing that, from the first angle computed.
        /// </summary>
        public class ShowType
        {
            public const int Stabilize      = 0;
            public const int AutoSide       = 0x0001;
            public const int AutoHide       = 0x0002;
            public const int LeftSide       = 0x0004;
            public const int RightSide      = 0x0008;
            public const int AutoUpDown     = 0x0010;
        }
    }
    private Vector3 oldCameraPos = Vector3.zero;
    private Quaternion oldCameraRotation = new Quaternion();
    private Vector3 oldModelPos = Vector3.zero;
    private Quaternion oldModelRotation = new Quaternion();
    /// <summary>
    /// Forces the next LateUpdate to redraw even if camera and model are unchanged. It is set on
    /// enable and after a new feature list.
    /// </summary>
    private bool fourceUpdata=true;
    private float oldFov;
    /// <summary>
    /// Builds the labels at start only when both serialized references are set; otherwise a caller
    /// must use SetFeatureList.
    /// </summary>
    private void Awake()
    {
        if (model != null && featureList != null)
        {
            SetFeatureList(model.gameObject, featureList);
        }
    }
    private void OnEnable()
    {
        // Moves made while disabled go unseen, so a redraw is forced. Dynamic mode is switched off
        // again and must be requested anew with SetDynamicLabel.
        fourceUpdata = true;
        isDynamicLabel = false;
    }
    private void LateUpdate()
    {
        if(eye==null||model==null){
            return;
        }
        // Unless awaysUpdata is set, the redraw is skipped when nothing that affects projection
        // has moved and no forced or dynamic redraw is pending.
        if(!awaysUpdata)
        {
            if (oldCameraPos == eye.transform.position
               && oldCameraRotation == eye.transform.rotation
               && oldModelPos == model.position
               && oldModelRotation == model.rotation
               && oldFov == eye.fieldOfView
               && fourceUpdata == false
               && isDynamicLabel == false)
            {
                return;
            }
        }
        UpdataLable();
        // The cache is refreshed only after a redraw, so it holds the state the labels were last
        // drawn for.
        oldCameraPos = eye.transform.position;
        oldCameraRotation = eye.transform.rotation;
        oldModelPos = model.position;
        oldModelRotation = model.rotation;
        oldFov = eye.fieldOfView;
        fourceUpdata = false;
    }
    /// <summary>
    /// Returns a signed angle in degrees from -180 to 180. Its magnitude is the plain 3D angle
    /// between center-to-target and center-to-eye, and its sign follows whether their cross product
    /// points along axis.
    /// </summary>
    private float CalcAngle(Vector3 center, Vector3 pointTaget, Vector3 pointEye, Vector3 axis)
    {
        var dirToPoint = pointTaget - center;
        var dirToEye = pointEye - center;
        return Vector3.SignedAngle(dirToPoint, dirToEye, axis); ;
    }
    /// <summary>
    /// Decodes mShowType from decimal digits into bits: the k-th digit from the right, counted from
    /// 0, sets bit k when it is nonzero. For example, 101 gives 1 + 4 = 5, which is AutoSide and
    /// LeftSide; 11 gives 3; zero or negative values give 0.
    /// </summary>
    public void SetFeatureList(GameObject modelGo,GameObject go)
    {
        int t = 0;
        var a = mShowType;
        int c = 0;
        int o = 0;
        while (a>0)
        {
            o = a%10;
            if (o > 0)
            {
                t += 1 << c;
            }
            c++;
            a /= 10;
        }
        SetFeatureList(modelGo, go, t);
    }
    //添加特征数据
    public void SetFeatureList(GameObject modelGo,GameObject go,int showType)
    {
        // Rebuilds all labels. The old list and container children are removed first, so a null go
        // simply leaves no labels, while modelGo must not be null. Unity defers Destroy to the end
        // of the frame, so the old clones still exist until then.
        model = modelGo.transform;
        pointList.Clear();
        foreach (Transform item in runtime.container.transform)
        {
            Destroy(item.gameObject);
        }
        var featureListGo = go;
        if (featureListGo == null)
        {
            return;
        }
        string text;
        var containerTrans = featureListGo.transform;
        // Inactive children are included, so features hidden now still get a label, which
        // UpdataLable shows once they are activated.
        HotDataSet[] featureDataSets = featureListGo.GetComponentsInChildren<HotDataSet>(true);

        foreach (var featureData in featureDataSets)
        {
            text = featureData.GetStrReplaceEscape("Feature");
            if (text == null)
            {
                continue;
            }
            // Line points come from the first ListV3 on the same object whose name is
            // FeatureLinePoints; otherwise a new ListV3 carries linePointList.
            var lcs = featureData.gameObject.GetComponents<ListV3>();
            ListV3 lc = null;
            foreach (var l in lcs)
            {
                if (l.name.Equals("FeatureLinePoints"))
                {
                    lc = l;
                    break;
                }
            }
            if (lc == null)
            {
                lc = new ListV3();
                lc.v3List = linePointList;
            }
            // The side angle is measured around the object the Relation maps to Center, or around
            // the model itself if there is none.
            Transform center = null;
            var relation = featureData.gameObject.GetComponent<Relation>();
            if (relation != null)
            {
                var centerObj = relation.GetObjectByName("Center");
                if (centerObj != null)
                {
                    center = centerObj[0].transform;
                }
            }
            if (center == null)
            {
                center = modelGo.transform;
            }
            // Each clone of the template goes under the container and becomes the label's UI; its
            // FeatureTample draws the line later.
            var txtItem = Instantiate( runtime.sourceTample, runtime.container).GetComponent<RectTransform>();
            LableTample lableData = new LableTample(featureData.transform, txtItem, lc, text, center);
            lableData.showType = showType;
            // The text variable is reused for the optional FeatureSide value. An unknown value
            // leaves side Undef, to be chosen in UpdataLable.
            text = featureData.GetStr("FeatureSide");
            if (text != null)
            {
                switch (text)
                {
                    case "UpLeft":
                        lableData.side = LableTample.Side.UpLeft;
                        break;
                    case "UpRight":
                        lableData.side = LableTample.Side.UpRight;
                        break;
                    case "DownLeft":
                        lableData.side = LableTample.Side.DownLeft;
                        break;
                    case "DownRight":
                        lableData.side = LableTample.Side.DownRight;
                        break;
                    default:
                        break;
                }
            }
            // GetFloat leaves angle unchanged when the key is missing, so angleShow keeps its 75
            // default.
            var angle = 75f;
            if (featureData.GetFloat( "AngleShow", ref angle))
            {
                lableData.angleShow = angle;
            }
            pointList.Add(lableData);
            // Redraws every label added so far. The forced flag set after the loop makes
            // LateUpdate redraw once more with the full list.
            UpdataLable();
        }
        fourceUpdata = true;
    }
    public void SetCamera(GameObject cameraGo)
    {
        this.eye = cameraGo.GetComponent<Camera>();
    }
    /// <summary>
    /// Runs the whole per-label pipeline and returns at once without a camera. Side rules apply in
    /// order, each later one overriding: AutoSide, or a first-time choice, by the sign of the
    /// center angle; then LeftSide; then RightSide, so RightSide wins when both are set; then
    /// AutoUpDown, which turns an Up side into its Down form.
    /// </summary>
    public void UpdataLable()
    {
        if (eye == null)
        {
            return;
        }
        foreach (var lt in pointList)
        {
            // activeSelf of the marker itself, not of its parents, decides whether the label is
            // shown.
            if (!lt.point.gameObject.activeSelf)
            {
                lt.ui.gameObject.SetActive(false);
                continue;
            }
            lt.ui.gameObject.SetActive(true);
            var screenPosition = eye.WorldToViewportPoint(lt.point.position);
            // Viewport coordinates run from 0 to 1 and are scaled by this object's rect size. For
            // an 800 by 600 rect, viewport (0.5, 0.25) becomes (400, 150), measured from the
            // bottom-left anchor that FeatureTample.SetPovit gives the clone.
            var newPos = new Vector3(screenPosition.x * runtime.myRect.rect.width,
                                     screenPosition.y * runtime.myRect.rect.height,0);
            lt.ui.anchoredPosition = new Vector2(newPos.x, newPos.y);
            var angleFeatureCenterDir = CalcAngle(lt.center.position, lt.point.position, eye.transform.position, Vector3.up);
            if ((lt.showType & LableTample.ShowType.AutoSide) != 0)
            {
                if (angleFeatureCenterDir > 0)
                {
                    lt.side = LableTample.Side.UpRight;
                }
                else
                {
                    lt.side = LableTample.Side.UpLeft;
                }
            }
            else
            {
                // Without AutoSide, a side once set, whether from FeatureSide data or an earlier
                // frame, is kept; only Undef gets the angle-based choice.
                if (lt.side == LableTample.Side.Undef)
                {

                    if (angleFeatureCenterDir > 0)
                    {
                        lt.side = LableTample.Side.UpRight;
                    }
                    else
                    {
                        lt.side = LableTample.Side.UpLeft;
                    }
                }
            }
            if ((lt.showType & LableTample.ShowType.LeftSide) != 0)
            {
                lt.side = LableTample.Side.UpLeft;
            }
            if ((lt.showType & LableTample.ShowType.RightSide) != 0)
            {
                lt.side = LableTample.Side.UpRight;
            }
            if ((lt.showType & LableTample.ShowType.AutoUpDown) != 0)
            {
                // Measured around -eye.transform.right and from the model position rather than
                // lt.center. A negative angle turns only Up sides into Down ones, and without
                // AutoSide or a left/right flag that Down side stays on later frames.
                float angle = CalcAngle(model.position, lt.point.position, eye.transform.position, -eye.transform.right);
                if (angle<0)
                {
                    if (lt.side == LableTample.Side.UpLeft)
                    {
                        lt.side = LableTample.Side.DownLeft;
                    }
                    else if(lt.side == LableTample.Side.UpRight)
                    {
                        lt.side = LableTample.Side.DownRight;
                    }
                }
            }
            if ((lt.showType & LableTample.ShowType.AutoHide) != 0)
            {
                // Hides the label when the center angle exceeds angleShow in either direction.
                // With the default 75, an angle of -80 hides it and 60 shows it.
                if (Mathf.Abs(angleFeatureCenterDir) > lt.angleShow)
                {
                    lt.ui.gameObject.SetActive(false);
                }
                else
                {
                    lt.ui.gameObject.SetActive(true);
                }
            }
            // side is never Undef here, so exactly one drawing method runs.
            if (lt.side == LableTample.Side.UpRight)
            {
                MakeRightUpLable(lt, lt.text);
            }
            else if(lt.side == LableTample.Side.UpLeft)
            {
                MakeLeftUpLable(lt, lt.text);

            }
            else if (lt.side == LableTample.Side.DownRight)
            {
                MakeRightDownLable(lt, lt.text);
            }
            else if(lt.side == LableTample.Side.DownLeft)
            {
                MakeLeftDownLable(lt, lt.text);
            }
        }
    }
    /// <summary>
    /// Left-up uses pivot (1,0) and mirrors x, so a line point (30, 20) is drawn at (-30, 20). The
    /// order matters: Clean, then thickness and pivot, then the points, then Rebuild.
    /// </summary>
    void MakeLeftUpLable(LableTample lt, string text)
    {
        var tapmle = lt.ui.GetComponent<FeatureTample>();
        if (tapmle == null)
        {
            return;
        }
        tapmle.Clean();
        tapmle.SetLineThickness(Thickness);
        tapmle.SetPovit(1, 0);
        Vector3 newPos = Vector3.zero;
        // Each Vector3 is narrowed to a Vector2, dropping z, when passed to LinePositionLocal.
        foreach (var item in lt.linePoints.v3List)
        {
            newPos = LinePositionLocal(lt, item);
            newPos.x = -newPos.x;
            tapmle.AddLinePoint(newPos);
        }
        tapmle.Rebuild();
    }

    /// <summary>
    /// Right-up uses pivot (0,0) and takes the points as given.
    /// </summary>
    void MakeRightUpLable(LableTample lt, string text)
    {
        var tapmle = lt.ui.GetComponent<FeatureTample>();
        if (tapmle == null)
        {
            return;
        }
        tapmle.Clean();
        tapmle.SetLineThickness(Thickness);
        tapmle.SetPovit(0, 0);
        Vector3 newPos = Vector3.zero;
        foreach (var item in lt.linePoints.v3List)
        {
            newPos = LinePositionLocal(lt, item);
            tapmle.AddLinePoint(newPos);
        }
        tapmle.Rebuild();
    }

    /// <summary>
    /// Left-down uses pivot (1,1) and mirrors both axes, so (30, 20) becomes (-30, -20).
    /// </summary>
    void MakeLeftDownLable(LableTample lt, string text)
    {
        var tapmle = lt.ui.GetComponent<FeatureTample>();
        if (tapmle == null)
        {
            return;
        }
        tapmle.Clean();
        tapmle.SetLineThickness(Thickness);
        tapmle.SetPovit(1, 1);
        Vector3 newPos = Vector3.zero;
        foreach (var item in lt.linePoints.v3List)
        {
            newPos = LinePositionLocal(lt, item);
            newPos.x = -newPos.x;
            newPos.y = -newPos.y;
            tapmle.AddLinePoint(newPos);
        }
        tapmle.Rebuild();
    }

    /// <summary>
    /// Right-down uses pivot (0,1) and mirrors only y, so (30, 20) becomes (30, -20).
    /// </summary>
    void MakeRightDownLable(LableTample lt, string text)
    {
        var tapmle = lt.ui.GetComponent<FeatureTample>();
        if (tapmle == null)
        {
            return;
        }
        tapmle.Clean();
        tapmle.SetLineThickness(Thickness);
        tapmle.SetPovit(0, 1);
        Vector3 newPos = Vector3.zero;
        foreach (var item in lt.linePoints.v3List)
        {
            newPos = LinePositionLocal(lt, item);
            newPos.y = -newPos.y;
            tapmle.AddLinePoint(newPos);
        }
        tapmle.Rebuild();
    }


    /// <summary>
    /// With worldLinePos, the marker's parent is the origin. The offset is applied in world units
    /// along the camera's right and up axes, and the result is the screen-pixel difference between
    /// the two projections; for example, (0.1, 0) yields how many pixels 0.1 world units to the
    /// right span at that depth. The marker must then have a parent.
    /// </summary>
    Vector2 LinePositionLocal(LableTample lt, Vector2 linePos)
    {
        if (worldLinePos)
        {
            var screenPos = eye.WorldToScreenPoint(lt.point.parent.position);
            Vector3 nPos = lt.point.parent.position;
            nPos += eye.transform.right.normalized * linePos.x;
            nPos += eye.transform.up.normalized * linePos.y;
            var pos = eye.WorldToScreenPoint(nPos);
            var newPos2 = pos - screenPos;
            return new Vector2(newPos2.x, newPos2.y);
        }
        return linePos;
    }

    /// <summary>
    /// Walks a slash-separated path one level at a time through direct children, taking the first
    /// exact name match; any unmatched segment returns null. An empty path returns parent itself,
    /// and a trailing slash, as in a/, yields child a.
    /// </summary>
    static GameObject FindGO(GameObject parent, string findStr)
    {
        Transform child = parent.transform;
        int bIndex = 0;
        for (int i = 0; i < findStr.Length;)
        {
            // IndexOf from i finds the next separator; if there is none, the segment runs to the
            // end of the string.
            i = findStr.IndexOf('/',i);
            if (i == -1)
            {
                i = findStr.Length;
            }
            var str = findStr.Substring(bIndex, i-bIndex);
            i++;
            bIndex = i;
            bool find = false;
            foreach (Transform item in child)
            {
                if (item.name.Equals(str))
                {
                    child = item;
                    find = true;
                    break;
                }
            }
            if (!find)
            {
                child = null;
                break;
            }
        }
        if(child)
            return child.gameObject;
        else
            return null;
    }
    private bool isDynamicLabel = false;
    /// <summary>
    /// Makes LateUpdate redraw every frame until the next OnEnable clears the flag.
    /// </summary>
    public void SetDynamicLabel()
    {
        isDynamicLabel = true;
    }
}
