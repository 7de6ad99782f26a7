/*
 * Shows scene models beside UI list slots and lets the user drag one with the left mouse button.
 * SetRelationList reads each model's size, depth, rotation, offset and label, spawns a slot from a
 * template and places the model over it. Update holds at most one model from press to release and
 * moves it with the cursor. On release it returns the model to its slot and fires the end or fail
 * callback. Each frame every model also turns toward the camera of the parent canvas.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XLua;

[LuaCallCSharp(GenFlag.No)]
[CSharpCallLua]
public class CompareView : MonoBehaviour
{
    [SerializeField]
    private GameObject listGo;

    private List<DragModel> listModel = new List<DragModel>();

    /// <summary>
    /// Optional mapping from the collider object hit by the pointer to the object stored in a
    /// DragModel, so a hit on a child part still selects its model.
    /// </summary>
    [CSharpCallLua]
    public Func<GameObject, GameObject> getRelationGo;

    private Action<GameObject> actionDragBegin;
    private Action<GameObject> actionDragEnd;
    private Action<GameObject> actionDragFail;
    private Action<GameObject, Vector2> actionInDraging;

    private DragModel inDragModle;

    public Runtime _runtime;

    private Camera myCamera
    {
        get
        {
            return runtime.canvas.worldCamera;
        }
    }

    /// <summary>
    /// Looked up once on first use. The slot container is the child named Container, the slot
    /// template comes from the PrefabLoader on the Tample object, and the canvas is the first one
    /// found among the parents, including inactive ones.
    /// </summary>
    private Runtime runtime
    {
        get
        {
            if (_runtime == null)
            {
                _runtime = new Runtime();
                _runtime.container = transform.Find("Container").GetComponent<RectTransform>();
                GameObject tample = LuaAdapter.Find(gameObject, "Tample").GetComponent<PrefabLoader>().GetTample();
                _runtime.sourceTample = tample.GetComponent<RectTransform>();
                _runtime.canvas = GetComponentsInParent<Canvas>(true)[0];
            }
            return _runtime;
        }
    }

    void Awake()
    {
        if (listGo != null)
        {
            SetRelationList(listGo);
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            if (inDragModle != null)
            {
                Vector3 outVewort = myCamera.WorldToScreenPoint(inDragModle.listUi.position);
                // Compares the cursor with the slot's screen centre in pixels. A slot 200 wide on
                // a canvas with scaleFactor 1.5 has a half-width of 150, so a release 160 pixels
                // to the side counts as outside the slot and fires the end callback. A release
                // inside fires the fail callback, and in both cases the model goes back to its
                // slot.
                if (Mathf.Abs(outVewort.x - Input.mousePosition.x) > inDragModle.listUi.rect.width * runtime.canvas.scaleFactor * 0.5f || Mathf.Abs(outVewort.y - Input.mousePosition.y) > inDragModle.listUi.rect.height * runtime.canvas.scaleFactor * 0.5f)
                {
                    SetBeginModlePos(inDragModle);
                    actionDragEnd?.Invoke(inDragModle.go.gameObject);
                }
                else
                {
                    SetBeginModlePos(inDragModle);
                    actionDragFail?.Invoke(inDragModle.go.gameObject);
                }
                inDragModle = null;
            }
        }

        if (Input.GetMouseButtonDown(0))
        {
            if (listModel.Count >= 1)
            {
                // The hit model is held even when the begin callback below is skipped because the
                // cursor lies outside the camera viewport.
                inDragModle = TestCursorOnTaget();
                if (inDragModle == null)
                {
                    return;
                }
                Vector3 vp = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
                Vector3 raw = myCamera.ScreenToViewportPoint(vp);
                if (!(raw.x > 1 || raw.x < 0 || raw.y > 1 || raw.y < 0))
                {
                    actionDragBegin?.Invoke(inDragModle.go.gameObject);
                }
            }
        }

        if (inDragModle != null)
        {
            // The model keeps its own depth while following the cursor. Frames where the cursor is
            // outside the viewport leave it at the last point inside.
            Vector3 vp = new Vector3(Input.mousePosition.x, Input.mousePosition.y, inDragModle.distance);
            Vector3 raw = myCamera.ScreenToViewportPoint(vp);
            if (raw.x > 0 && raw.x < 1 && raw.y > 0 && raw.y < 1)
            {
                Vector3 worldPostion = myCamera.ViewportToWorldPoint(raw);
                inDragModle.go.position = worldPostion;
            }

        }

        foreach (var item in listModel)
        {
            // Aiming at a point one unit toward the camera side turns the model's forward axis
            // against the camera's view direction. The stored Euler angles are then added as a
            // local rotation, and this replaces the rotation set in AddModel every frame.
            item.go.LookAt(item.go.transform.position - myCamera.transform.forward);
            item.go.Rotate(item.eulerAngles);
        }
    }

    public Vector3 GetScreenPos(GameObject go)
    {
        return myCamera.WorldToScreenPoint(go.transform.position);
    }

    /// <summary>
    /// Replaces all shown models with the entries of the Relation component on the given object.
    /// Without that component the view is left empty.
    /// </summary>
    public void SetRelationList(GameObject go)
    {
        listGo = go;
        RemoveAllList();
        GameObject relation = go;
        Relation rel = relation.GetComponent<Relation>();
        if (rel == null)
        {
            return;
        }
        foreach (var item in rel.list)
        {
            HotDataSet dataSet = item.v.GetComponent<HotDataSet>();
            Vector3 size = Vector3.one;
            Vector3 euler = Vector3.zero;
            Vector3 offset = Vector3.zero;
            float z = 0f;

            // Each lookup fills its value by ref, starting from the defaults above; the returned
            // flag is not acted on.
            if (!dataSet.GetVector3("SizeInCompareView", ref size))
            {

            }
            if (!dataSet.GetFloat("DistanceInCompareView", ref z))
            {

            }
            if (!dataSet.GetVector3("RotationInCompareView", ref euler))
            {

            }
            if (!dataSet.GetVector3("OffsetInCompareView", ref offset))
            {

            }
            string compareText = dataSet.GetStrReplaceEscape("TextInCompareView");
            int layerIndex = LayerMask.NameToLayer("Compare");
            Transform[] trans = item.v.GetComponentsInChildren<Transform>();
            foreach (var tran in trans)
            {
                tran.gameObject.layer = layerIndex;
            } 
            AddModel(item.v, z, size, euler, offset, compareText);
            item.v.SetActive(true);
        }
    }

    /// <summary>
    /// The new slot is laid out at once so its position is valid. The model is then scaled,
    /// rotated, labelled and placed over it, and a coroutine repeats the placement for a few frames
    /// in case the layout still moves.
    /// </summary>
    void AddModel(GameObject go, float distance, Vector3 scale, Vector3 eulerAngles, Vector3 offset, string compareText)
    {
        RectTransform trans = Instantiate(runtime.sourceTample, runtime.container).GetComponent<RectTransform>();
        LayoutRebuilder.ForceRebuildLayoutImmediate(runtime.container);
        DragModel dm = new DragModel(go.transform, trans, distance, scale, eulerAngles, offset, compareText);
        listModel.Add(dm);
        go.transform.localScale = scale;
        go.transform.rotation = Quaternion.Euler(eulerAngles);
        dm.listUi.GetComponent<CompareImgTample>().SetText(dm.compareText);
        SetBeginModlePos(dm);
        StartCoroutine(MakeSureModelInRightPosition(dm));
    }

    /// <summary>
    /// Only the first matching entry is removed: the model is hidden rather than destroyed, and its
    /// slot is destroyed. The break after Remove stops the loop before the changed list is
    /// enumerated again.
    /// </summary>
    public void RemoveModel(GameObject go)
    {
        foreach (var item in listModel)
        {
            if (item.go.gameObject == go)
            {
                go.SetActive(false);
                Destroy(item.listUi.gameObject);
                listModel.Remove(item);
                break;
            }
        }
    }

    /// <summary>
    /// Models are only deactivated, so a later SetRelationList can show them again; their slots are
    /// destroyed.
    /// </summary>
    public void RemoveAllList()
    {
        foreach (var item in listModel)
        {
            item.go.gameObject.SetActive(false);
            Destroy(item.listUi.gameObject);
        }
        listModel.Clear();
    }

    public void AddDragBeginListener(Action<GameObject> call)
    {
        actionDragBegin += call;
    }
    public void SetDragBeginListener(Action<GameObject> call)
    {
        actionDragBegin = call;
    }

    public void RemoveDragBeginListener(Action<GameObject> call)
    {
        actionDragBegin -= call;
    }

    public void AddDragEndListener(Action<GameObject> call)
    {
        actionDragEnd += call;
    }
    public void SetDragEndListener(Action<GameObject> call)
    {
        actionDragEnd = call;
    }

    public void RemoveDragEndListener(Action<GameObject> call)
    {
        actionDragEnd -= call;
    }

    public void AddDragFailListener(Action<GameObject> call)
    {
        actionDragFail += call;
    }
    public void SetDragFailListener(Action<GameObject> call)
    {
        actionDragFail = call;
    }

    public void RemoveDragFailListener(Action<GameObject> call)
    {
        actionDragFail -= call;
    }

    private DragModel CalcInListRect(float x, float y)
    {
        Vector3[] listConnerPos = new Vector3[4];
        foreach (var item in listModel)
        {
            item.listUi.GetWorldCorners(listConnerPos);
            listConnerPos[0] = myCamera.WorldToViewportPoint(listConnerPos[0]);
            listConnerPos[1] = myCamera.WorldToViewportPoint(listConnerPos[1]);
            listConnerPos[2] = myCamera.WorldToViewportPoint(listConnerPos[2]);
            listConnerPos[3] = myCamera.WorldToViewportPoint(listConnerPos[3]);
            break;
        }
        return null;
    }

    /// <summary>
    /// Selection is a physics raycast from the cursor through the canvas camera, so the model or
    /// one of its parts needs a collider. A miss, or a hit matching no entry, yields null.
    /// </summary>
    private DragModel TestCursorOnTaget()
    {
        Ray ray = myCamera.ScreenPointToRay(Input.mousePosition);

        if (Physics.Raycast(ray, out RaycastHit hitInfo))
        {
            Transform model = hitInfo.transform;
            if (ReferenceEquals(model, null))
            {
                return null;
            }
            if (getRelationGo != null)
            {
                model = getRelationGo(model.gameObject).transform;
            }
            foreach (var item in listModel)
            {
                if (item.go == model)
                {
                    return item;
                }
            }
        }
        return null;
    }

    void SetBeginModlePos(DragModel dm)
    {
        // The slot centre's pixel position is given the model's depth as z and shifted by the
        // offset, in pixels for x and y and in depth for z. The result is then converted back to a
        // world point.
        Vector3 modelInScreen = myCamera.WorldToScreenPoint(dm.listUi.position);
        modelInScreen.z = dm.distance;
        modelInScreen += dm.offset;
        Vector3 worldPos = myCamera.ScreenToWorldPoint(modelInScreen);
        dm.go.position = worldPos;
    }

    IEnumerator MakeSureModelInRightPosition(DragModel dm)
    {
        // Runs for five frames after AddModel, placing the model again each frame and logging when
        // the layout had moved its slot since the last placement.
        int checkTime = 5;
        for (int i = 0; i < checkTime; i++)
        {
            yield return null;
            Vector3 vp = myCamera.WorldToScreenPoint(dm.listUi.position);
            vp.z = dm.distance;
            vp += dm.offset;
            Vector3 wp = myCamera.ScreenToWorldPoint(vp);
            if (dm.go.position != wp)
            {
                Debug.Log("rubbish layout force me check " + i + " times");
            }
            dm.go.position = wp;

        }
    }

    public void OnListUiClick()
    {
        Debug.Log("OnListUiClick");
    }

    public class Runtime
    {
        public Canvas canvas;
        public RectTransform sourceTample;
        public RectTransform container;
    }

    private class DragModel
    {
        public Transform go;
        public Vector3 scale;
        public Vector3 eulerAngles;
        public Vector3 offset;
        public float distance;
        public RectTransform listUi;
        public string compareText;

        public DragModel(Transform go, RectTransform listUi, float distance, Vector3 scale, Vector3 eulerAngles, Vector3 offset, string compareText)
        {
            this.go = go;
            this.scale = scale;
            this.eulerAngles = eulerAngles;
            this.distance = distance;
            this.listUi = listUi;
            this.offset = offset;
            this.compareText = compareText;
        }
    }
}
