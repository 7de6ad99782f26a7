/*
 * Draws a rubber-band rectangle. Pointer down records a start point in canvas-local coordinates,
 * each drag frame sizes and centres img_Rect between that point and the current one, and the end
 * of the drag hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DrawRect : MonoBehaviour , IPointerDownHandler , IEndDragHandler , IDragHandler
{
    public Canvas canvas;

    private Vector2 m_StartPos;
    private Vector2 m_EndPos;

    public RectTransform img_Rect;

    // Use this for initialization
    void Start()
    {
        img_Rect.gameObject.SetActive(false);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        img_Rect.gameObject.SetActive(false);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Debug.LogError("OnPointerDown");

        Vector2 _pos = Vector2.zero;

        // Overlay canvases need a null camera for the conversion and ScreenSpaceCamera needs the
        // press camera; on a world space canvas neither branch runs and _pos keeps its default.
        if (canvas.renderMode == RenderMode.ScreenSpaceOverlay)
        {
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, eventData.position, null, out _pos);
        }
        else if (canvas.renderMode == RenderMode.ScreenSpaceCamera)
        {
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, eventData.position, eventData.pressEventCamera, out _pos);
        }
        //把画布下的本地坐标赋给m_StartPos
        m_StartPos = _pos;

        
    }



    /// <summary>
    /// OnDrag must exist for the event system to send OnEndDrag to this object.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        Vector2 _pos = Vector3.one;

        if (canvas.renderMode == RenderMode.ScreenSpaceOverlay)
        {
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, eventData.position, null, out _pos);
        }
        else if (canvas.renderMode == RenderMode.ScreenSpaceCamera)
        {
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, eventData.position, eventData.pressEventCamera, out _pos);
        }

        //赋值
        m_EndPos = _pos;
        
        // Example: start (-100, 50) and end (60, -30) give centre (-20, 10) and size (160, 80);
        // Abs makes a drag in any direction work. The centre lines up with the canvas-local points
        // when img_Rect's anchors and pivot sit at the canvas centre.
        img_Rect.anchoredPosition = (m_EndPos + m_StartPos) / 2;
        img_Rect.sizeDelta = new Vector2(Mathf.Abs(m_EndPos.x - m_StartPos.x) , Mathf.Abs(m_EndPos.y - m_StartPos.y));

        img_Rect.gameObject.SetActive(true);
    }
}
