/*
 * One suggestion under the search bar: the knowledge point's name and its book. A tap makes that
 * book the current one and opens the point (event 3001 with its id), then runs the bar's callback,
 * which empties and closes the list.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SearchItem : MonoBehaviour
{
    public Text m_lbKeyName;
    public Text m_lbBookName;
    public Button m_btnItem;

    private SearchKey m_SearchKey;

    public void InitSearchItem(SearchKey key, Action callback)
    {
        m_SearchKey = key;
        m_lbKeyName.text = key.m_strKey;
        m_lbBookName.text = key.m_strBookName;
        m_btnItem.onClick.RemoveAllListeners();
        m_btnItem.onClick.AddListener(() =>
        {
            CUserInfoManager.instance.m_CurrBID = m_SearchKey.m_nBookId;
            CUserInfoManager.instance.m_CurrBookName = m_SearchKey.m_strBookName;
            Singleton<EventMgr>.GetInst().EventTrigger(EventDefine.Event_OpenKnowledgePointWindow, m_SearchKey.m_Kid);
            if (callback != null)
            {
                callback();
            }
        });
    }
}
