/*
 * Passes pointer and drag events from the UI element this component sits on to the
 * CKnowledgePointWindowSports set in the inspector. Press, release, drag start, each drag step and
 * drag end each go to the matching slider method on that window, so the window handles both taps
 * and scrubbing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AnimSlider : MonoBehaviour,IDragHandler,IBeginDragHandler,IEndDragHandler,IPointerDownHandler,IPointerUpHandler
{
    [SerializeField]
    private CKnowledgePointWindowSports cknowledgePointWindowSports;
    public void OnDrag(PointerEventData eventData)
    {
        cknowledgePointWindowSports.SliderDrag();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        cknowledgePointWindowSports.SliderStartDrag();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        cknowledgePointWindowSports.SliderDragEnd();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        cknowledgePointWindowSports.SliderClick();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        cknowledgePointWindowSports.SliderClickUp();
    }

}
