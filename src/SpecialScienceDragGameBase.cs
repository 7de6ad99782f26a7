/*
 * Base of the special science drag games (the rubber band and the tape on the test track): on
 * press it keeps where the pointer is relative to the piece (offsetPos); while dragging it keeps
 * the pointer's last move (touchDeltaPosition), from which the games tell a left from a right
 * slide; dragDistance is the pull length each game works out.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SpecialScienceDragGameBase : MonoBehaviour, IPointerDownHandler, IDragHandler, IEndDragHandler
{
    protected Vector2 offsetPos;
    protected Vector2 touchDeltaPosition;
    protected float dragDistance;

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        offsetPos = eventData.position - (Vector2)transform.position;
        touchDeltaPosition = Vector2.zero;
        dragDistance = 0;
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
        touchDeltaPosition = eventData.delta;
    }

    public virtual void OnEndDrag(PointerEventData eventData)
    {
        touchDeltaPosition = Vector2.zero;
    }
}
