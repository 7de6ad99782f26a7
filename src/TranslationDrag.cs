/*
 * Pans the camera by dragging in a plane that passes through the watched target and faces the
 * camera. A press inside the viewport in action mode 2 records where the pointer meets that plane.
 * Each DoUpdata frame, the camera shifts by the difference between that point and the current one,
 * and on release that difference is added to dragOffset. DoReset clears the stored offset, and
 * DoFinish records the camera position that DoUpdata compares against.
 */
using UnityEngine;
using System;

//  平移拖拽相机 
public class TranslationDrag : MonoBehaviour, ICcModel, IWatchTaget
{
    private Vector2 catchPoint;
    [HideInInspector] new public Camera camera;
    public int updataOrder = 1;
    private bool mouseDownInside;
    public Transform watchTaget;
    private Vector3 finalCamPos;
    [HideInInspector] private bool isCatching;
    private Vector3 oldTagetPos, oldCamPos, oldCamForward;
    private Quaternion oldRotation;
    private FovControl zoomCtrl_;

    public System.Func<bool> beginCondition;
    public System.Func<bool> endCondition;
    public System.Func<float> mouseX;
    public System.Func<float> mouseY;
    /// <summary>
    /// Accumulated pan from finished drags, in the plane's local units; x is applied at double
    /// scale.
    /// </summary>
    public Vector2 dragOffset = Vector2.zero;
    public Vector3 targetBia_ = Vector3.zero;

    void Awake()
    {
        CheckInit();
    }

    void Start()
    {
        // Sets mode 1, so beginCondition stays false until another component switches the mode to
        // 2.
        CKnowledgeManager.instance.ckCameraActionType = 1;
    }

    void CheckInit()
    {
        if (camera == null)
        {
            camera = gameObject.GetComponent<Camera>();
        }

        if (zoomCtrl_ == null)
        {
            zoomCtrl_ = gameObject.GetComponent<FovControl>();
        }

        if (beginCondition == null)
        {
            beginCondition = () =>
            {
                if (CKnowledgeManager.instance.ckCameraActionType != 2)
                {
                    return false;
                }
                if (Input.touchCount > 1)
                {
                    return false;
                }
                if (Input.GetMouseButtonDown(0))
                {
                    Vector3 p = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0.0f);
                    //判断鼠标是否在视口坐标范围内，不在范围的直接跳过
                    Vector3 vp = camera.ScreenToViewportPoint(p);
                    bool flag = false;
                    // Viewport coordinates run 0..1 across the camera rect, and a press exactly on
                    // an edge still counts as inside.
                    if (!(vp.x > 1) && !(vp.x < 0) && !(vp.y > 1) && !(vp.y < 0))
                    {
                        flag = true;
                    }
                    if (flag)
                    {
                        return true;
                    }
                    return false;
                }
                return false;
            };
        }

        if (endCondition == null)
        {
            // Ends a drag when the mode leaves 2, when a second finger touches, or when the left
            // button is released.
            endCondition = () =>
            {
                if (CKnowledgeManager.instance.ckCameraActionType != 2)
                {
                    return true;
                }
                if (Input.touchCount > 1)
                {
                    return true;
                }
                if (Input.GetMouseButtonUp(0))
                {
                    return true;
                }
                return false;
            };
        }

        if (mouseX == null)
        {
            mouseX = () => { return Input.mousePosition.x; };
        }

        if (mouseY == null)
        {
            mouseY = () => { return Input.mousePosition.y; };
        }
    }
    public int UpdataOrder()
    {
        return updataOrder;
    }

    public void DoUpdata()
    {
        if (watchTaget == null)
        {
            return;
        }

        // Begin is tested first, so a new press restarts the drag from a fresh catch point.
        if (beginCondition())
        {
            Begin();
            isCatching = true;
        }
        else if (isCatching && endCondition())
        {
            End();
            isCatching = false;
        }

        // Once the camera differs from the position DoFinish recorded, the stored dragOffset plus
        // any live drag difference is added to the position each frame. Otherwise only the live
        // difference is applied.
        if (finalCamPos != camera.transform.position)
        {
            Vector2 offset = dragOffset;
            if (isCatching)
            {
                Vector2 mPos = Vector2.zero;
                bool isInPlane = MousePlanePos(out mPos);
                if (isInPlane)
                {
                    offset += (catchPoint - mPos);
                }
            }
            // Horizontal offset is doubled and vertical offset is used as is. For example, an
            // offset of (0.5, 0.25) moves the camera 1 along right and 0.25 along up.
            transform.position += transform.right * offset.x * 2;
            transform.position += transform.up * offset.y;
        }
        else
        {
            if (isCatching)
            {
                Vector2 mPos = Vector2.zero;
                bool isInPlane = MousePlanePos(out mPos);
                if (isInPlane)
                {
                    var offset = (catchPoint - mPos);
                    transform.position += transform.right * offset.x * 2;
                    transform.position += transform.up * offset.y;
                }
            }
        }
    }

    public void DoReset()
    {
        dragOffset = Vector2.zero;
    }

    public void DoFinish()
    {
        finalCamPos = camera.transform.position;
    }

    public void SetWatchTagetObject(Vector3 targetBia, params GameObject[] gos)
    {
        // Null or empty arrays are ignored, and only the first object is watched.
        if (gos == null)
        {
            return;
        }

        if (gos.Length < 1)
        {
            return;
        }

        watchTaget = gos[0].transform;
        targetBia_ = targetBia;
    }

    void Begin()
    {
        oldTagetPos = watchTaget.transform.position;
        oldCamPos = camera.transform.position;
        oldCamForward = camera.transform.forward;
        oldRotation = camera.transform.rotation;
        Vector2 mPos = Vector2.zero;
        bool isInPlane = MousePlanePos(out mPos);
        // If the ray misses the plane, catchPoint keeps its previous value.
        if (!isInPlane)
        {
            return;
        }
        catchPoint = mPos;
    }

    bool MousePlanePos(out Vector2 pos)
    {
        pos = Vector2.zero;
        float mx = mouseX();
        float my = mouseY();
        // A screen point at depth 10 gives a second point on the pointer's ray, and together with
        // the camera position it gives the ray direction.
        var nowMp3 = new Vector3(mx, my, 10f);
        Vector3 temp4 = camera.ScreenToWorldPoint(nowMp3);
        Vector3 origin = camera.transform.position;
        Vector3 dir = (temp4 - camera.transform.position);
        Vector3 intersection;
        // The plane passes through the target and is perpendicular to the camera's forward axis,
        // so drags are measured at the target's depth.
        bool isHit = LinePlaneIntersection(out intersection, origin, dir, watchTaget.transform.position, camera.transform.forward);
        if (!isHit)
        {
            return false;
        }
        // The hit is taken relative to the target in the camera's rotation frame. The Vector2
        // keeps the camera-right and camera-up parts and drops z, which is near zero on this
        // plane.
        pos = World2Local(intersection, watchTaget.transform.position, camera.transform.rotation);
        return true;
    }

    public void End()
    {
        Vector2 offset = dragOffset;
        Vector2 mPos = Vector2.zero;
        bool isInPlane = MousePlanePos(out mPos);
        if (isInPlane)
        {
            // The finished drag's difference is folded into dragOffset so later frames keep it.
            offset += (catchPoint - mPos);
        }
        dragOffset = offset;
    }

    public void StopDrag()
    {
        // Banks the offset, clears the drag flag and records the current position through
        // DoFinish.
        End();
        isCatching = false;
        DoFinish();
    }

    static Vector3 World2Local(Vector3 pos, Vector3 posLoc, Quaternion rotationLoc)
    {
        var posOffset = pos - posLoc;
        return Quaternion.Inverse(rotationLoc) * posOffset;
    }

    static bool LinePlaneIntersection(out Vector3 intersection, Vector3 linePoint, Vector3 lineVec, Vector3 planePoint, Vector3 planeNormal)
    {
        intersection = Vector3.zero;
        var p0 = linePoint;
        var l = lineVec;
        var p = planePoint;
        var n = planeNormal;
        // up is the dot product of the plane normal with the line direction; zero means the line
        // is parallel, and the method returns false.
        double up = n.x * l.x + n.y * l.y + n.z * l.z;
        if (up != 0)
        {
            // d = n·(p − p0) / (n·l). Example: p0 (0,0,0), l (0,0,2), p (0,0,5), n (0,0,1) gives
            // up 2, d 2.5, and intersection (0,0,5).
            double d = -((n.x * p0.x + n.y * p0.y + n.z * p0.z - n.x * p.x - n.y * p.y - n.z * p.z)) / up;
            double x = p0.x + l.x * d;
            double y = p0.y + l.y * d;
            double z = p0.z + l.z * d;
            intersection = new Vector3((float)x, (float)y, (float)z);
            return true;
        }
        return false;
    }

}
