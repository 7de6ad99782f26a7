/*
 * Lets the mouse drag objects across a surface by casting a ray each frame from the camera through
 * the cursor against the Default layer. On a left press, the first object in the hit array that
 * has an ITargetMove becomes the target, is highlighted and named on an optional test label, and
 * RayEventObjects met before it in the array fire their events. While the button is held, the
 * target is moved to the hit point on any collider named "Cube", and the test image follows it in
 * screen space. On release the highlight is switched off, EndMove runs and the target is cleared.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
//射线检测
public class CKRayMoveTarget : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to start; later instances leave it unchanged.
    /// </summary>
    public static CKRayMoveTarget instance;
    private Vector3 PrePos = Vector3.zero;
    private Vector3 pos = Vector3.zero;


    private Vector3 targetPos = Vector3.zero;
    private bool ismove = false;
    private bool isfirstPoint = false;
    public ITargetMove target = null;
    private GameObject plane = null;

    public  Camera targetCamera;
    public CanvasScaler targetCanvasScaler;
    public RectTransform m_TestImage;
    public Text m_TestText;

    /// <summary>
    /// One-shot hook that runs during a drag on the first frame the cursor is off the UI; it is
    /// then cleared, so it has to be set again for another run.
    /// </summary>
    public System.Action m_UICreatCallback;
    // Start is called before the first frame update
    void Start()
    {
        if (instance==null)
        {
            instance = this;
        }
        // Update needs a camera, so an object with no assigned camera must carry a Camera
        // component itself.
        if(!targetCamera)
                targetCamera=this.gameObject.GetComponent<Camera>();
        if (!targetCanvasScaler)
            targetCanvasScaler = CKnowledgeManager.instance.m_CKUICanvasScaler;
    }

    // Update is called once per frame
    void Update()
    {
        // Rays are cast every frame before the button checks, so press and drag use the same hit
        // array. Default is layer 0, so the mask works out to 1 << 0 = 1.
        Ray ray = targetCamera.ScreenPointToRay(Input.mousePosition);
        Debug.DrawRay(ray.origin, ray.direction, Color.red);
        //碰撞mask
        LayerMask mask = 1 << LayerMask.NameToLayer("Default");
        //碰撞检测
        RaycastHit[] hits;
        //射线检测
        hits = Physics.RaycastAll(ray, Mathf.Infinity, mask);
        if (Input.GetMouseButtonDown(0))
        {
            ismove = true;
            // The target is cleared on every press, so a press that hits no ITargetMove still sets
            // ismove but leaves nothing to drag.
            target = null;
            if (hits.Length > 0)
            {
                for (int i = 0; i < hits.Length; i++)
                {
                    // Only hits examined before the loop breaks get RayEvent. Hits after the first
                    // ITargetMove in array order are never checked, and RaycastAll does not sort
                    // its array by distance.
                    if (hits[i].collider.gameObject.GetComponent<RayEventObject>() != null)
                    {
                        hits[i].collider.gameObject.GetComponent<RayEventObject>().RayEvent();                       
                    }

                    if (hits[i].collider.gameObject.GetComponent<ITargetMove>() != null)
                    {
                        target = hits[i].collider.gameObject.GetComponent<ITargetMove>();
                        // StartMove runs before InitTarget. The highlight is switched on directly
                        // through the target's own Highlighter when it has one.
                        target.StartMove();
                        target.InitTarget();
                        if (target.Target().GetComponent<HighlightingSystem.Highlighter>() != null) {
                            target.Target().GetComponent<HighlightingSystem.Highlighter>().enabled = true;
                        }
                        if (m_TestImage!=null)
                        {
                            m_TestImage.gameObject.SetActive(true);
                        }
                        if (m_TestText != null)
                        {
                            m_TestText.text = target.GetName();
                        }

                        // Only one target is taken per press.
                        break;
                    }
                }
            }
        }
        // Release is handled after press in the same frame, so a press and release that land in
        // one frame start and end a move with no drag in between.
        if (Input.GetMouseButtonUp(0))
        {
            ismove = false;
            if (target !=null)
            {
                Debug.Log("GetMouseButtonUp:"+target.Target().name);
                if (target.Target().GetComponent<HighlightingSystem.Highlighter>()!= null)
                {
                    target.Target().GetComponent<HighlightingSystem.Highlighter>().enabled = false;
                }
                if (m_TestImage != null)
                {
                    m_TestImage.gameObject.SetActive(false);
                }
                target.EndMove();
            }
           
            isfirstPoint = true;
            target = null;
        }
        // The drag branch runs whenever ismove is set, even without a target. In that case only
        // the UI callback can run.
        if (ismove)
        {
            //进行拖拽的时候第一次没有碰撞UI时创建UI
            if (m_UICreatCallback!=null)
            {
                // This needs an active EventSystem, because IsCursorOnUI reads
                // EventSystem.current.
                if (!CKRayMoveTarget.IsCursorOnUI())
                {
                    m_UICreatCallback();
                    m_UICreatCallback = null;
                }
            }
           

            if (hits.Length > 0)
            {
                for (int i = 0; i < hits.Length; i++)
                {
                    //选择碰撞的是平台
                    string name = hits[i].collider.name;
                    // Only colliders named exactly "Cube" serve as the drag surface. If several
                    // hits match, the last one in the array sets the final position for the frame.
                    if (name == "Cube"  && target != null)
                    {
                        // The target's pivot is placed on the hit point itself, with no offset.
                        pos = (hits[i].point);
                        target.Target().transform.position = pos;
                        if (m_TestImage != null)
                        {
                            //空间位置
                            Vector3 PointPos = targetCamera.WorldToScreenPoint(pos);
                            if (m_TestImage != null)
                            {
                                // The screen point's x and y become the anchored position as they
                                // are; for example, a point projecting to (640, 360) puts the
                                // image at (640, 360).
                                m_TestImage.anchoredPosition = new Vector2(PointPos.x, PointPos.y);
                            }
                        }

                    }
                }
            }
        }
    }

    public static bool IsCursorOnUI(int inputID = -1)
    {
        // With the default -1 this checks the mouse pointer and returns true when the pointer is
        // over an object that the EventSystem's raycasters report.
        return EventSystem.current.IsPointerOverGameObject(inputID);
    }
}
