/*
 * Forwards pointer-down and drag on the seek bar to VideoPlayCtrl, so the video seeks to the
 * slider value while the user presses and drags.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class VideoSlider : MonoBehaviour, IDragHandler,IPointerDownHandler,IPointerUpHandler
{
    [SerializeField]
    private VideoPlayCtrl vidCtrl;
   
    public void OnDrag(PointerEventData eventData)
    {
        vidCtrl.ChangeVideoProcess();
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        vidCtrl.ChangeVideoProcess();
    }
    public void OnPointerUp(PointerEventData eventData)
    {
    }
}
