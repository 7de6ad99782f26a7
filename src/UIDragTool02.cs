/*
 * Drags a UI element by the pointer's movement, keeping the grab offset, and brings it to the
 * front on press.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIDragTool02 : MonoBehaviour , IDragHandler, IPointerDownHandler
{
    [SerializeField]
    RectTransform dragTarget;
    [SerializeField]
    Canvas canvas;

    // Use this for initialization
    void Start()
    {
        if (dragTarget == null)
        {
            dragTarget = transform.GetComponent<RectTransform>();
        }
        if (canvas == null)
        {
            // The fallback finds a GameObject named UICanvas and takes its Canvas.
            canvas = GameObject.Find("UICanvas").GetComponent<Canvas>();
        }

    }

    public void OnDrag(PointerEventData eventData)
    {
        // Delta is in screen pixels and anchoredPosition in canvas units; e.g. with scaleFactor 2,
        // a 10 px move shifts the element 5 units.
        dragTarget.anchoredPosition += eventData.delta / canvas.scaleFactor;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        dragTarget.SetAsLastSibling();
    }
}
