using System;
using UnityEngine;

/// <summary>
/// A knowledge point's option list: one CKListToggle per entry, copied from the template, each
/// handed to the caller with its id.
/// </summary>
public class ToggleList : MonoBehaviour
{
    private CKListToggleInfo m_CKListToggleInfo = new CKListToggleInfo();
    public CKListToggle m_toggleTarget;

    public void InitToggleList(CKListToggleInfo info, Action<int, GameObject> objectcallback)
    {
        m_CKListToggleInfo = info;
        m_toggleTarget.gameObject.SetActive(false);
        int count = m_CKListToggleInfo.m_ListToggleInfos.Count;
        for (int i = 0; i < count; i++)
        {
            GameObject toggledemo = UIHelper.AddUIChild(m_toggleTarget.gameObject, m_toggleTarget.transform.parent.gameObject);
            CKListToggle temp = toggledemo.GetComponent<CKListToggle>();
            temp.InitToggle(m_CKListToggleInfo.m_ListToggleInfos[i]);
            objectcallback(m_CKListToggleInfo.m_ListToggleInfos[i].m_ID, toggledemo);
        }
    }
}
