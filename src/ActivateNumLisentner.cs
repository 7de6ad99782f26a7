/*
 * Receives select and deselect events for the activation-code field; a select is only logged and a
 * deselect does nothing.
 */
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class ActivateNumLisentner : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    public InputField ActivateNum;
    public Text inputActivateNum;
    public void OnDeselect(BaseEventData data)
    {
    }
    public void OnSelect(BaseEventData eventData)
    {
        Debug.Log("OnSelect");
    }

    private void ActivateCodeGet(JsonData jsonData)
    {
    }
}
