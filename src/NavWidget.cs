/*
 * Runs the previous, next and back navigation for one knowledge point inside a book. InitNavWidget
 * stores the book's ordered point list and computes wrapping neighbour indexes. It also labels the
 * buttons and starts a server reading session under a fresh GUID. NextPoint and PrePoint end that
 * session, record the direction in isNorB and publish the target point through m_CurrLID and
 * events; a locked target opens a payment prompt instead. When EVENT_UIEVENT_KNOW_LEAGE fires,
 * IsNextORbefore reuses the stored indexes and direction to either retry the neighbouring point or
 * clear the list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class NavWidget : MonoBehaviour
{
    public Button m_btnBook;
    public Text m_btnReturnBookText;
    public Button m_btnReturnBook;
    public Button m_btnPrePoint;
    public Button m_btnNextPoint;
    public Text m_Knowlege;
    /// <summary>
    /// KID passed to the last InitNavWidget call; back, next and previous end the reading session
    /// under this id.
    /// </summary>
    private int nowKid;
    /// <summary>
    /// Positions in knowleagelist of the next and previous points, wrapping at both ends; they stay
    /// 0 when the list has fewer than two points or the KID is not in it.
    /// </summary>
    private int nextIndex = 0;
    private int preIndex = 0;
    private string BookName;
    public LoadError loadError;
    public ShareWidget shareWidget;

    /// <summary>
    /// Holds the caller's list object itself, not a copy, so Wait's Clear empties the caller's list
    /// as well.
    /// </summary>
    private List<CKnowledgeInfo> knowleagelist = new List<CKnowledgeInfo>();
    /// <summary>
    /// Set by NextPoint or PrePoint and later read by IsNextORbefore and waitForTips to pick the
    /// retry direction.
    /// </summary>
    private bool isNorB = true; //是否是下一节
    private string nowGUid = string.Empty;

    private void Start()
    {
        // Paired with the RemoveEventListener call in OnDestroy, which passes the same method
        // group so the delegate matches.
        Singleton<EventMgr>.GetInst().AddEventListener((int)eEvent.EVENT_UIEVENT_KNOW_LEAGE, IsNextORbefore);
        m_btnBook.onClick.AddListener(() =>
        {
            backBook();
        });

        if (m_btnReturnBook != null)
        {
            m_btnReturnBook.onClick.AddListener(() =>
            {
                backBook();
            });
        }

        //默认隐藏错误提示
        loadError.gameObject.SetActive(false);
    }

    private void OnApplicationQuit()
    {
        // Ends the session only if a GUID was ever issued, and reports m_CurrKID rather than
        // nowKid.
        if (CUserInfoManager.instance.m_UserInfo.m_guID.Length > 0)
        {
            Singleton<PostMgr>.GetInst().ReadNodeEnd(CUserInfoManager.instance.m_UserInfo.m_realID,
                CUserInfoManager.instance.m_UserInfo.m_guID, CUserInfoManager.instance.m_CurrKID.ToString(),
                  ResolveReadEnd);
        }
    }

    //传进知识点ID和当前知识点列表，用来判断当前和上一节知识点
    public void InitNavWidget(int kid, string bookname, List<CKnowledgeInfo> listknow)
    {
        //初始化分享收藏状态
        for (int i = 0; i < listknow.Count; i++)
        {
            // Only the first matching point sets the share state; if kid is absent, shareWidget is
            // left untouched.
            if (listknow[i].m_KID == kid)
            {
                shareWidget.InitShareWidget(listknow[i].m_isFocus);
                break;
            }
        }

             //开始计时-阅读
        CUserInfoManager.instance.m_UserInfo.m_guID = System.Guid.NewGuid().ToString("N");

        // The GUID just stored in m_UserInfo (32 hex digits, "N" format) is the one every later
        // ReadNodeEnd sends, which pairs each end with this start.
        Singleton<PostMgr>.GetInst().ReadNodeStart(CUserInfoManager.instance.m_UserInfo.m_realID,
            CUserInfoManager.instance.m_UserInfo.m_guID, kid.ToString(),
          ResolveReadStart);

        BookName = bookname;
        knowleagelist = listknow;


        // Clearing first keeps handlers from piling up when InitNavWidget runs again (for example
        // from waitForTips), so one click moves exactly once.
        m_btnNextPoint.onClick.RemoveAllListeners();
        m_btnPrePoint.onClick.RemoveAllListeners();

        if (m_btnPrePoint.GetComponent<Text>() != null)
        {
            m_btnPrePoint.GetComponent<Text>().text = string.Empty;
        }

        if (m_btnNextPoint.GetComponent<Text>() != null)
        {
            m_btnNextPoint.GetComponent<Text>().text = string.Empty;
        }

        // The indexes are reset before InitOtherButton so that values from the previous point
        // cannot survive when the new kid is missing or the list is short.
        nowKid = kid;
        nextIndex = 0;
        preIndex = 0;

        //如果当前知识点数为0
        InitOtherButton(kid);
        m_btnNextPoint.onClick.AddListener(() =>
        {
          NextPoint();
        });

        m_btnPrePoint.onClick.AddListener(() =>
        {
         PrePoint();
        });
        CDebug.Log(BookName);

        if (m_btnBook.GetComponent<Text>() != null)
        {
            m_btnBook.GetComponent<Text>().text = bookname;
        }

        if (m_btnReturnBookText != null)
        {
            m_btnReturnBookText.text = bookname;
        }

        // GetKnowledgeNameById looks up m_CurrKID, not the kid argument, so these labels follow
        // that shared value.
        if (gameObject.GetComponent<NavWidgetSports>() != null)
        {
            gameObject.GetComponent<NavWidgetSports>().SetblackBoardLabel(GetKnowledgeNameById());
        }

        if (gameObject.GetComponent<NavWidgetPhysics>() != null)
        {
            gameObject.GetComponent<NavWidgetPhysics>().SetblackBoardLabel(GetKnowledgeNameById());
        }
    }

    private void ResolveReadStart(JsonData jsonData)
    {

        // Expects "code" and "msg" keys; code 0 means success, and either way the result is only
        // logged.
        int code = int.Parse(jsonData["code"].ToString());
        if (code != 0)
        {
            CDebug.Log("阅读开始失败：" + jsonData["msg"].ToString());
        }
        else
        {
            CDebug.Log("阅读开始成功：" + jsonData["msg"].ToString());
        }
    }

    private void ResolveReadEnd(JsonData jsonData)
    {
        int code = int.Parse(jsonData["code"].ToString());
        if (code != 0)
        {
            CDebug.Log("阅读结束失败：" + jsonData["msg"].ToString());
        }
        else
        {
            CDebug.Log("阅读结束成功：" + jsonData["msg"].ToString());
        }
    }

    //退出《书名》按钮
    private void backBook()
    {

        // Closes the session opened for nowKid before the back events are raised.
        Singleton<PostMgr>.GetInst().ReadNodeEnd(CUserInfoManager.instance.m_UserInfo.m_realID,
            CUserInfoManager.instance.m_UserInfo.m_guID, nowKid.ToString(),
          ResolveReadEnd);
        Singleton<EventMgr>.GetInst().EventTrigger((int)eEvent.EVENT_UIEVENT_JUGADRAW_PLACE);
        Singleton<EventMgr>.GetInst().EventTrigger((int)eEvent.EVENT_UIEVENT_BACK);

        // The feedback tip applies while m_FreeDay is positive, unless the comma-separated
        // StrJobID contains the entry "9".
        bool isHadFeedBack = CUserInfoManager.instance.m_UserInfo.m_FreeDay > 0 ? true : false;

        if (CUserInfoManager.instance.m_UserInfo.StrJobID.Length > 0)
        {
            var columns = CUserInfoManager.instance.m_UserInfo.StrJobID.Split(',');
            var list = columns.ToList<string>();
            if (list.Contains("9"))
            {
                isHadFeedBack = false;
            }
        }

        if (isHadFeedBack == true)
        {
            // Example: with m_FreeDay 5 and a stored value of 8, the value becomes 5, then 5 >= 5
            // saves 4 and opens the tip. The tip opens again only once m_FreeDay drops to 4 or
            // less. The stored value must be an integer string or int.Parse throws.
            if (int.Parse(CUserInfoManager.instance.m_Settinginfo.isTipFeedback.ToString()) == 8)
            {
                CUserInfoManager.instance.m_Settinginfo.isTipFeedback = CUserInfoManager.instance.m_UserInfo.m_FreeDay.ToString();
            }

            if (int.Parse(CUserInfoManager.instance.m_Settinginfo.isTipFeedback.ToString()) >= CUserInfoManager.instance.m_UserInfo.m_FreeDay)
            {
                CUserInfoManager.instance.m_Settinginfo.isTipFeedback = (CUserInfoManager.instance.m_UserInfo.m_FreeDay - 1).ObjToString();
                SettingXML.inst.UpdateXml(CUserInfoManager.instance.m_Settinginfo);

                MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("FeedBackTipsWidget", UILAYER.MID);
            }
        }
    }

    private void NextPoint()
    {
        // A locked target shows the student or teacher payment window and returns before the
        // reading session is ended, so the current session continues.
        if (knowleagelist[nextIndex].m_IsLOCK)
        {
            if (!CUserInfoManager.instance.m_UserInfo.IsTeacher)
            {
                MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("PayTipWindow", UILAYER.TOP);
            }
            else
            {
                MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("PayTipForTeacher", UILAYER.TOP);
            }
            return;
        }

             //回调 下一个知识点
        Singleton<PostMgr>.GetInst().ReadNodeEnd(CUserInfoManager.instance.m_UserInfo.m_realID,
            CUserInfoManager.instance.m_UserInfo.m_guID, nowKid.ToString(),
          ResolveReadEnd);

        // Recorded before the events fire, so that a load failure reported through
        // EVENT_UIEVENT_KNOW_LEAGE sees the direction.
        isNorB = true;

        // The target's LID goes into the shared user state first; NotifyKPointChange then
        // broadcasts that same value.
        CUserInfoManager.instance.m_CurrLID = knowleagelist[nextIndex].m_LID;
        NotifyKPointChange(CUserInfoManager.instance.m_CurrLID);
        Singleton<EventMgr>.GetInst().EventTrigger<int>((int)eEvent.EVENT_UIEVENT_KMARK_READ, knowleagelist[nextIndex].m_KID);
    }

    private void PrePoint()
    {
        if (knowleagelist[preIndex].m_IsLOCK)
        {
            if (!CUserInfoManager.instance.m_UserInfo.IsTeacher)
            {
                MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("PayTipWindow", UILAYER.TOP);
            }
            else
            {
                MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("PayTipForTeacher", UILAYER.TOP);
            }
            return;
        }

        Singleton<PostMgr>.GetInst().ReadNodeEnd(CUserInfoManager.instance.m_UserInfo.m_realID,
            CUserInfoManager.instance.m_UserInfo.m_guID, nowKid.ToString(),
          ResolveReadEnd);

        isNorB = false;

        CUserInfoManager.instance.m_CurrLID = knowleagelist[preIndex].m_LID;
        NotifyKPointChange(CUserInfoManager.instance.m_CurrLID);
        Singleton<EventMgr>.GetInst().EventTrigger<int>((int)eEvent.EVENT_UIEVENT_KMARK_READ, knowleagelist[preIndex].m_KID);
    }
    //初始化 上一节和下一节
    private void InitOtherButton(int kid)
    {
        // With fewer than two points there is nothing to move to, so both buttons are hidden and
        // the indexes stay 0.
        if (knowleagelist.Count == 0 || knowleagelist.Count == 1)
        {
            m_btnPrePoint.gameObject.SetActive(false);
            m_btnNextPoint.gameObject.SetActive(false);
            Debug.Log("无多余知识点");
        }
        else
        {
            for (int i = 0; i < knowleagelist.Count; i++)
            {
                if (knowleagelist[i].m_KID == kid)
                {
                    // Inside the loop i is always below Count, so this branch always runs; the two
                    // checks below then override it at the ends.
                    if (i != 0 || i < knowleagelist.Count)
                    {
                        preIndex = i - 1;
                        nextIndex = i + 1;
                    }

                    // Example with 5 points: kid at index 0 gives preIndex 4 and nextIndex 1,
                    // index 4 gives 3 and 0, and index 2 gives 1 and 3. With 2 points, index 1
                    // gives 0 and 0.
                    if (i == 0)
                    {
                        preIndex = knowleagelist.Count - 1;
                        nextIndex = i + 1;
                    }

                    if (i == knowleagelist.Count - 1)
                    {
                        preIndex = i - 1;
                        nextIndex = 0;
                    }
                    m_Knowlege.text = knowleagelist[i].m_KName;
                    break;
                }
            }
            if (m_btnPrePoint.GetComponent<Text>() != null)
            {
                m_btnPrePoint.GetComponent<Text>().text = "上一篇： " + knowleagelist[preIndex].m_KName;
            }

            if (m_btnNextPoint.GetComponent<Text>() != null)
            {
                m_btnNextPoint.GetComponent<Text>().text = "下一篇： " + knowleagelist[nextIndex].m_KName;
            }
        }
    }

    ///是否前后节变化-> 道具板
    private void IsNextORbefore()
    {
        // This is decided from the click direction and the indexes of the last InitNavWidget call. A preIndex of 0
        // means the current point is second in the list, or the list has fewer than two points.
        if (preIndex == 0 && (!isNorB || knowleagelist.Count < 2))
        {
            // The list is cleared at once, and EVENT_UIEVENT_JUGADRAW_PLACE is raised after 1.5
            // seconds.
            loadError.Init("前面没有更多的知识点了，为您返回首页~");
            loadError.gameObject.SetActive(true);
            StartCoroutine(Wait());
        }
        else
        {
            // Example: with 5 points and the current point at index 2, nextIndex is 3, which is
            // Count - 1, so this branch is taken whatever the direction.
            if (nextIndex == knowleagelist.Count - 1)
            {
                loadError.Init("最后的知识点加载错误，为您返回首页~");
                loadError.gameObject.SetActive(true);
                StartCoroutine(Wait());
            }
            else
            {
                // Otherwise the neighbour in the recorded direction is reopened after a one-second
                // delay.
                string text = isNorB ? "加载失败，为您跳转下一个知识点~" : "加载失败，为您跳转上一个知识点~";
                loadError.Init(text);
                loadError.gameObject.SetActive(true);
                StartCoroutine(waitForTips());
            }
        }
    }


    IEnumerator waitForTips()
    {
        // Uses the indexes from the last InitNavWidget. The open-window event fires first;
        // InitNavWidget then recomputes the neighbours and starts a new reading session for the
        // reopened point.
        yield return new WaitForSeconds(1f);
        if (isNorB)
        {
            Singleton<EventMgr>.GetInst().EventTrigger<int>(EventDefine.Event_OpenKnowledgePointWindow,knowleagelist[nextIndex].m_KID);
            InitNavWidget(knowleagelist[nextIndex].m_KID, BookName, knowleagelist);
        }
        else
        {
          Singleton<EventMgr>.GetInst().EventTrigger<int>(EventDefine.Event_OpenKnowledgePointWindow,knowleagelist[preIndex].m_KID);
            InitNavWidget(knowleagelist[preIndex].m_KID, BookName, knowleagelist);

        }
    }

    IEnumerator Wait()
    {
        // Runs before the delay, so during the 1.5 seconds Count is 0 and GetKnowledgeNameById
        // returns an empty string.
        knowleagelist.Clear();
        yield return new WaitForSeconds(1.5f);
        Singleton<EventMgr>.GetInst().EventTrigger((int)eEvent.EVENT_UIEVENT_JUGADRAW_PLACE);
    }

    private void OnDestroy()
    {
        // Must match Start's registration, or the event manager would keep calling into this
        // destroyed widget.
        Singleton<EventMgr>.GetInst().RemoveEventListener((int)eEvent.EVENT_UIEVENT_KNOW_LEAGE, IsNextORbefore);
    }

    ///知识点变化通知
    private void NotifyKPointChange(int lid)
    {
        // Raises three notifications in order: the new point's LID, a change event with no
        // argument, then the LID again for read marking.
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<int>((int)eEvent.EVENT_UIEVENT_NEW_KPOINT_CHANGE, lid);
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange((int)eEvent.EVENT_UIEVENT_KPOINT_CHANGE);
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<int>((int)eEvent.EVENT_UIEVENT_CMARK_READ, lid);
    }

    //--------体育通用--------//
    public void BackBtnClick()
    {
        // These public methods run the same logic as the button handlers, so callers outside this
        // class can drive navigation.
        backBook();

    }

    public void PreSportsBtnClick()
    {
        PrePoint();
    }

    public void NextSportsBtnClick()
    {
        NextPoint();
    }

    public string GetKnowledgeNameById()
    {
        // Looks up the shared m_CurrKID rather than taking a parameter; this is a linear search
        // that returns the first match, or an empty string when nothing matches.
        int kid = CUserInfoManager.instance.m_CurrKID;

        foreach (CKnowledgeInfo info in knowleagelist)
        {
            if (info.m_KID == kid)
            {
                return info.m_KName;
            }
        }
        return string.Empty;
    }


}
