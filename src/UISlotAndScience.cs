/*
 * Implements a slot overlay that follows a 3D world point on the UI canvas every frame. It stays
 * hidden until event 6003 carries its ID. When an item is dropped on it, it writes its ID into the
 * dragged UIDropAndScience, which then decides the match in its own OnEndDrag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UISlotAndScience : MonoBehaviour, IDropHandler
{
    public int ID;//插板的ID
    private UIDropAndScience uIDropAndScience;
    private CanvasGroup slotImgCG;
    public Vector3 uiSpacePos;   //UI标签空间位置 为插槽的位置
    private RectTransform rectImg;
    public GameObject ui_gameCanvas;//UI的Canvas
    public Camera UI_Camera;
    /// <summary>
    /// Set by GetAboutId but not read here.
    /// </summary>
    private int ui_CameraId;

    // Use this for initialization
    void Start()
    {
        slotImgCG = GetComponent<CanvasGroup>();
        rectImg = GetComponent<RectTransform>();
        // The slot starts invisible and non-blocking, so it cannot receive drops until it is
        // hinted.
        slotImgCG.alpha = 0;
        slotImgCG.blocksRaycasts = false;
        // The matching removal in OnDestroy keeps the event manager from calling a destroyed slot.
        Singleton<EventMgr>.GetInst().AddEventListener<int>(6003, HintImg);
        // This replaces any camera assigned in the Inspector.
        UI_Camera = GameObject.Find("CKUICamera").GetComponent<Camera>();
    }
    private void OnDestroy()
    {
        Singleton<EventMgr>.GetInst().RemoveEventListener<int>(6003, HintImg);
    }
    /// <summary>
    /// 获取插槽信息和位置信息
    /// </summary>
    public void GetAboutId(int id, Vector3 _uiSpacePos, int _cameraid)
    {
        this.ID = id;
        uiSpacePos = _uiSpacePos;
        ui_CameraId = _cameraid;
    }

    private void Update()
    {
        UpdateNamePosition();
    }

    /// <summary>
    /// 放置成功后
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrop(PointerEventData eventData)
    {
        // Assumes the dragged object has a UIDropAndScience.
        uIDropAndScience = eventData.pointerDrag.GetComponent<UIDropAndScience>();
        // The ID is written even when it does not match, and the item clears it after a successful
        // match.
        uIDropAndScience.targetId = ID;
        if (uIDropAndScience.imageId == ID)
        {
            slotImgCG.alpha = 0;
            slotImgCG.blocksRaycasts = false;
        }
       
     }
    /// <summary>
    /// 播放一个提示动画
    /// </summary>
    /// <param name="i"></param>
    private void HintImg(int i)
    {
        if (i == ID)
        {
            // Only the hinted slot blocks raycasts, so only it can receive the drop.
            slotImgCG.alpha = 1;
            slotImgCG.blocksRaycasts = true;
        }
        else
        {
            slotImgCG.alpha = 0;
            slotImgCG.blocksRaycasts = false;
        }
    }
    /// <summary>
    /// 更新UI位置
    /// </summary>
    private void UpdateNamePosition()
    {
        // With no main camera the slot keeps its last position.
        if (Camera.main == null)
        {
            return;
        }
        if (ui_gameCanvas == null)
        {
            // If the canvas was not assigned, it is found by its full scene path.
            ui_gameCanvas = GameObject.Find("GameManager/CKnowledgeManager/CKUIManager");//UI界面的画布
        }
        Vector2 screenPosition = Camera.main.WorldToScreenPoint(uiSpacePos); //世界坐标 转 屏幕坐标
        Vector2 ui_localPosition; //UI的位置
        //这个方法用于屏幕坐标转换到UI的坐标参数1：rectTransform参数2：screenpoint参数3:UI相机camera4：
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(ui_gameCanvas.transform as RectTransform, screenPosition, UI_Camera, out ui_localPosition))
        {

            // The position is updated only when the screen point converts to the canvas's local
            // space.
            rectImg.anchoredPosition = ui_localPosition; //UI所对应给的坐标             
        }
    }
}
