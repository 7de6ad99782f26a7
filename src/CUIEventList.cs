using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A knowledge point's event list: when the knowledge point raises one of its trigger events, the
/// list shows one button per event id mapped to it (copied from the template); a tap raises that
/// event on the knowledge point's bus.
/// </summary>
public class CUIEventList : MonoBehaviour
{
    public Button m_btnTarget;

    private CUIEventListInfo m_CUIEventListInfo = new CUIEventListInfo();
    private List<GameObject> m_Buttons = new List<GameObject>();

    public void CreatEventMap(CUIEventListInfo info)
    {
        m_CUIEventListInfo = info;
        if (m_btnTarget != null)
        {
            m_btnTarget.gameObject.SetActive(false);
        }
        CKEventManager.instance.AddKEvent(OnKEvent);
    }

    private void OnKEvent(int eventID)
    {
        if (this == null || !m_CUIEventListInfo.m_EventIDMap.ContainsKey(eventID))
        {
            return;
        }
        for (int i = 0; i < m_Buttons.Count; i++)
        {
            Destroy(m_Buttons[i]);
        }
        m_Buttons.Clear();
        List<int> events = m_CUIEventListInfo.m_EventIDMap[eventID];
        for (int i = 0; i < events.Count; i++)
        {
            int id = events[i];
            GameObject btn = UIHelper.AddUIChild(m_btnTarget.gameObject, m_btnTarget.transform.parent.gameObject);
            btn.name = id.ToString();
            btn.SetActive(true);
            btn.GetComponent<Button>().onClick.AddListener(delegate
            {
                CKEventManager.instance.NotifyKListener(id);
            });
            m_Buttons.Add(btn);
        }
    }
}
