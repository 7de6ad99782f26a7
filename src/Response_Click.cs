/*
 * Sends its notice when the object it sits on is clicked (its collider under the pointer, or a UI
 * element); Action_Click sends it as if clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Response_Click : SourecResponse, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        SendNotice();
    }

    void OnMouseUpAsButton()
    {
        SendNotice();
    }
}
