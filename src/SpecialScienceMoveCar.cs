/*
 * Lets the player pull back on the car and shows the pull as an arrow whose width follows the drag
 * distance. On release it tweens the car back to local x -357 over one second, the position the
 * tape script needs before it will launch.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class SpecialScienceMoveCar : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IDragHandler, IEndDragHandler
{
    private Vector2 offsetPos;
    private float dragDistance;
    public Transform m_Car;
    public RectTransform m_TranArrow;
    public void OnDrag(PointerEventData eventData)
    {
        Vector2 fingerpos = Vector2.zero;
        // The drag direction comes from the first touch's movement this frame, not from eventData.
        fingerpos = Input.GetTouch(0).deltaPosition;
        Vector3 pos = eventData.position - (Vector2)transform.position;
        // offsetPos keeps its default of zero here, so this is the pointer's distance from the
        // object's position, capped at 300.
        dragDistance = Vector2.Distance(offsetPos, pos) > 300 ? 300 : Vector2.Distance(offsetPos, pos);

        //移动范围 下-可负可正，上大于0 

        if (fingerpos.x < 0)
        {
            // Leftward finger movement always sets the arrow width; rightward movement does so
            // only while the pointer is at or left of offsetPos.
            m_TranArrow.sizeDelta = new Vector2(dragDistance, 20);
        }
        else if (fingerpos.x > 0 && offsetPos.x >= pos.x)
        {
            if (offsetPos.x == pos.x)
            {
                dragDistance = 0;
            }
            m_TranArrow.sizeDelta = new Vector2(dragDistance, 20);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        VLog.LogError("transform.localPosition.x:"+ transform.localPosition.x);
        VLog.LogError("dragDistance:" + dragDistance);
        // The car is not moved here: OnPointerUp already returns it to -357, where the tape launches it.
        m_TranArrow.sizeDelta = new Vector2(0, 20);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        VLog.LogError("按下:" + dragDistance );
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        VLog.LogError("抬起:" + dragDistance);
        m_Car.DOLocalMoveX(-357, 1).SetEase(Ease.InOutSine);
    }
}
