/*
 * Moves a UI element to follow the pointer while it is dragged, projecting the screen point
 * through cameraUI onto the element's plane.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TestCameraDrag : MonoBehaviour, IDragHandler
{
    private RectTransform rectTransform;

    public Camera cameraUI;

    // Use this for initialization
    void Start()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector3 localPos;
        RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTransform, eventData.position, cameraUI,out localPos);
        rectTransform.position = localPos;
    }
}
