/*
 * Shows one book's name and cover and handles taps on it. Its data can arrive through InitBookInfo
 * before Start has run, as with fresh clones or pooled items, so UI updates wait for Start, which
 * then replays them. A tap records the book in CUserInfoManager and then does one of three things:
 * opens a knowledge-point window for a search hit, opens a pay prompt for a locked book, or raises
 * event 1102.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemBook : MonoBehaviour
{
    [SerializeField]
    private Image bookImg;
    [SerializeField]
    private Text bookName;
    [SerializeField]
    private Button button;

    private bool isStarted;
    private CBookInfo m_BookInfo;
    void Start()
    {
        isStarted = true;
        button.onClick.AddListener(() =>
        {
            if (m_BookInfo != null)
            {
                CUserInfoManager.instance.m_CurrBID = m_BookInfo.m_nBookID;
                if (m_BookInfo.m_isSearchTarget)
                {
                    CUserInfoManager.instance.m_CurrBookName = m_BookInfo.m_strSearchKidBookName;
                    Singleton<EventMgr>.GetInst().EventTrigger(EventDefine.Event_OpenKnowledgePointWindow, m_BookInfo.m_nSearchKid);
                }
                else
                {
                    CUserInfoManager.instance.m_CurrBookName = m_BookInfo.m_strBookName;
                    // Locked books open a pay prompt on the top layer, with a separate window for
                    // teachers.
                    if (m_BookInfo.m_isLock)
                    {
                        if (!CUserInfoManager.instance.m_UserInfo.IsTeacher)
                        {
                            MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("PayTipWindow", UILAYER.TOP);
                        }
                        else
                        {
                            MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("PayTipForTeacher", UILAYER.TOP);
                        }                           
                    }
                    else
                    {
                        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(1102);
                    }
                }
            }
        });
        if (m_BookInfo != null)
        {
            InitBookItem();
        }
    }

    public void InitBookInfo(CBookInfo bInfo)
    {
        m_BookInfo = bInfo;
        InitBookItem();
    }
    private void InitBookItem()
    {
        if (!isStarted)
        {
            return;
        }
        bookName.text = m_BookInfo.m_strBookName;
        SetBookImage();
    }

    private void SetBookImage()
    {
        // With an empty URL no request is made, and bookImg keeps whatever it showed before.
        if (m_BookInfo.m_strImageUrl.Length > 0)
        {
            int target = m_BookInfo.m_nBookID;
            // The book ID is captured so that a late reply for an earlier book is dropped. For
            // example, if this item is reassigned from book 5 to book 9 before the image arrives,
            // 5 ≠ 9 and the sprite is ignored.
            Singleton<PostMgr>.GetInst().LoadImage(m_BookInfo.m_strImageUrl, (Sprite sprite) =>
            {
                int current = m_BookInfo.m_nBookID;
                if (target == current)
                {
                    m_BookInfo.m_Image = sprite;
                    if(bookImg != null)
                    {
                        bookImg.sprite = sprite;
                        bookImg.gameObject.SetActive(true);
                    }                        
                }
            });
        }
    }

}
