/*
 * Accepts a weight stack dropped onto it when that stack sits on a lever side, recycles it through
 * MDestroy, then half a second later raises event 6007 and hides itself.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LeverRecyle : MonoBehaviour,IDropHandler
{
    public void OnDrop(PointerEventData eventData)
    {
        GameObject dropped = eventData.pointerDrag;
        if (dropped != null)
        {
            if (dropped.GetComponent<PhyUIDrag>().isLeft || dropped.GetComponent<PhyUIDrag>().isRight)
            {
                dropped.GetComponent<PhyUIDrag>().MDestroy();
                // Lock is called by name through Invoke, so renaming the method stops it from
                // running without any compile error.
                Invoke("Lock",0.5f);
            }
           
        }
    }
    void Lock()
    {
        Singleton<EventMgr>.GetInst().EventTrigger(6007);
        Debug.LogError("锁住钩码");
        this.gameObject.SetActive(false);
    }
}
