/*
 * While the text is pressed or dragged, the current CKnowledgeManager ckCameraActionType is saved
 * and set to 0. It is restored on pointer up or drag end, so that value is off during scrolling;
 * OnDrag zeroes it again on each drag event.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class TextScrollRect : MonoBehaviour, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler
{
    int ckCameraActionType = 0; 
    public void OnDrag(PointerEventData eventData)
    {
        CKnowledgeManager.instance.ckCameraActionType = 0;
    }


    public void OnEndDrag(PointerEventData eventData)
    {
        CKnowledgeManager.instance.ckCameraActionType = ckCameraActionType;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        ckCameraActionType = CKnowledgeManager.instance.ckCameraActionType;
        CKnowledgeManager.instance.ckCameraActionType = 0;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        CKnowledgeManager.instance.ckCameraActionType = ckCameraActionType;
    }
}
