using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A list of experiment items: one entry per picture, copied from the template with its name and its
/// image downloaded from its address, each handed to the caller with its id. The list is shown (at
/// full scale) when the knowledge point raises its event.
/// </summary>
public class ExpItemList : MonoBehaviour
{
    private ExpItemListInfo m_ExpItemListInfo = new ExpItemListInfo();
    public GameObject m_ItemTarget;

    public void InitExpItemList(ExpItemListInfo info, Action<int, GameObject> objectcallback)
    {
        m_ExpItemListInfo = info;
        CKEventManager.instance.AddKEvent(OnKEvent);
        m_ItemTarget.SetActive(false);
        int count = m_ExpItemListInfo.m_ListItemInfos.Count;
        for (int i = 0; i < count; i++)
        {
            ListItemInfo item = m_ExpItemListInfo.m_ListItemInfos[i];
            GameObject itemdemo = UIHelper.AddUIChild(m_ItemTarget, m_ItemTarget.transform.parent.gameObject);
            itemdemo.name = item.m_strItemName;
            Text text = itemdemo.GetComponentInChildren<Text>(true);
            if (text != null)
            {
                text.text = item.m_strItemName;
            }
            Image image = itemdemo.GetComponentInChildren<Image>(true);
            if (image != null && item.m_strImageURL.Length > 0)
            {
                Singleton<NetworkMgr>.GetInst().GetSprite(item.m_strImageURL, (isSuccess, msg, sprite) =>
                {
                    if (isSuccess && image != null)
                    {
                        image.sprite = sprite;
                    }
                });
            }
            itemdemo.SetActive(true);
            objectcallback(item.m_ID, itemdemo);
        }
    }

    private void OnKEvent(int eventID)
    {
        if (this != null && eventID == m_ExpItemListInfo.m_eventid)
        {
            transform.localScale = Vector3.one;
        }
    }
}
