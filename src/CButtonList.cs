/*
 * Builds a button list from a CKListButtonInfo. For each entry, one copy of the template button is
 * added under this object at zero scale, initialised with the shared path and that entry, and then
 * passed with the entry's ID to the caller's callback.
 */
using UnityEngine;
using System;

public class CButtonList : MonoBehaviour
{
    private CKListButtonInfo m_CKListButtonInfo = new CKListButtonInfo();
    public CKListButton m_btnTarget;

    public void InitButtonList(CKListButtonInfo info,Action<int,GameObject> objectcallback)
    {
        m_CKListButtonInfo = info;
        int count = m_CKListButtonInfo.m_ListButtonInfos.Count;
        for (int i = 0; i < count; i++)
        {
            GameObject btndemo = UIHelper.AddUIChild(m_btnTarget.gameObject, gameObject);
            CKListButton temp = btndemo.GetComponent<CKListButton>();
            btndemo.transform.localScale = Vector3.zero;
            temp.InitButton(info.path, m_CKListButtonInfo.m_ListButtonInfos[i]);
            objectcallback(m_CKListButtonInfo.m_ListButtonInfos[i].m_ID, btndemo);
        }
    }

}
