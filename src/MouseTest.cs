/*
 * Draws a selection rectangle while the pointer is dragged. The press point and the current drag
 * point, both converted to canvas-local coordinates, become opposite corners of the image, which
 * is hidden again when the drag ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MouseTest : MonoBehaviour,IPointerDownHandler ,IDragHandler, IEndDragHandler 
{
    //开始拖拽的第一个点
    Vector2 startPos;
    //开始拖拽的第二个点
    Vector2 endPos;
    //画框的框框UI
    public Image image;
    //图片的RectTransform
    RectTransform rect;
    //画布
    Canvas canvas;
    //UI摄像机
    Camera uiCamera;

    // Use this for initialization
    void Start()
    {
        //获取图片上的组件
        rect = image.GetComponent<RectTransform>();
        // Requires scene objects named Canvas and CameraUI; if either is missing, Find returns
        // null and GetComponent throws.
        canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
        uiCamera = GameObject.Find("CameraUI").GetComponent<Camera>();

        rect.anchoredPosition = Vector2.zero; 
    }
    
    //拖拽结束就隐藏图片
    public void OnEndDrag(PointerEventData eventData)
    {
        image.gameObject.SetActive(false);
    }

    //开始拖拽
    public void OnPointerDown(PointerEventData eventData)
    {
        Vector2 output = Vector3.one;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, eventData.position, eventData.pressEventCamera, out output);
        startPos = output;
    }

    //拖拽中
    public void OnDrag(PointerEventData eventData)
    {
        Vector2 output = Vector3.one;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, eventData.position,
            eventData.pressEventCamera, out output);
        endPos = output;
        // The centre is the midpoint of the two corners and the size is their absolute difference,
        // so dragging in any direction works; e.g. start (0, 0) and end (100, -40) give centre
        // (50, -20) and size (100, 40).
        rect.anchoredPosition = (endPos + startPos) / 2;
        rect.sizeDelta = new Vector2(Mathf.Abs(endPos.x - startPos.x), Mathf.Abs(endPos.y - startPos.y));

        image.gameObject.SetActive(true);
    }

    /// <summary>
    /// 获取鼠标坐标
    /// </summary>
    /// <param name="thisTrans"></param>
    /// <returns></returns>
    public Vector2 CurrMousePosition(Transform thisTrans)
    {
        Vector2 output;
        // thisTrans must be a RectTransform; the result is relative to it and uses uiCamera rather
        // than the event's camera.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(thisTrans.transform as RectTransform, Input.mousePosition,
        uiCamera, out output);
        return output;
    }
}
