/*
 * A UI element that follows the pointer while dragged: OnPointerDown keeps the offset between the
 * pointer and the element, OnDrag moves the element to the pointer with that offset. PhyUIDrag,
 * PhyUIShowAndHint and SpecialSienceUIDrop derive from it and add what the drag starts and ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CUIDrag : MonoBehaviour, IPointerDownHandler, IDragHandler
{
    private Vector3 m_Offset;

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        Vector3 pointerPos;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(transform as RectTransform, eventData.position, eventData.pressEventCamera, out pointerPos))
        {
            m_Offset = transform.position - pointerPos;
        }
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
        Vector3 pointerPos;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(transform as RectTransform, eventData.position, eventData.pressEventCamera, out pointerPos))
        {
            transform.position = pointerPos + m_Offset;
        }
    }
}
