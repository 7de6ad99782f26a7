/*
 * Shows one knowledge point row and handles its click. InitPointItem stores the point data,
 * highlights the row when it is the current point, and registers the click handler. A click
 * reports the end of reading to the server when a user id is present. It then either opens a
 * payment prompt for a locked point, or makes this point current, has sections re-toggle and
 * rebuild their layout, and opens the knowledge point window.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using UnityEngine.Events;

public class LPointItem : MonoBehaviour
{
    public Button m_btnPoint;
    public Text m_lbPointName;
    public Text m_ChangeColorText;  //用于变色的text
    public CKnowledgeInfo m_KnowledgeInfo = new CKnowledgeInfo();

    [SerializeField]
    private Color currKIDColor = new Color(0.0f, 0.4f, 0.89f);

    // Use this for initialization初始化端点信息和点击方法
    public void InitPointItem(CKnowledgeInfo info)
    {
        m_KnowledgeInfo = info;

        //如果知道端点的ID和目前正在播放的端点 Id相同则变色
        if (m_KnowledgeInfo.m_KID == CUserInfoManager.instance.m_CurrKID)
        {
            m_ChangeColorText.color = currKIDColor;
            // The current point's CChangeTextColor component is destroyed, so only the other rows
            // keep it.
            Destroy(m_ChangeColorText.GetComponent<CChangeTextColor>());
        }
        else
        {
            m_ChangeColorText.color = new Color(0.0f, 0.0f, 0.0f);
        }
        m_lbPointName.text = info.m_KName;
        // AddListener adds rather than replaces, so each call of InitPointItem on the same object
        // adds another handler.
        m_btnPoint.onClick.AddListener(() =>
        {
            if (CUserInfoManager.instance.m_UserInfo.m_guID.Length > 0)
            {
                //HttpStart 报告阅读结束
                Singleton<PostMgr>.GetInst().ReadNodeEnd(CUserInfoManager.instance.m_UserInfo.m_realID,
                    CUserInfoManager.instance.m_UserInfo.m_guID, CUserInfoManager.instance.m_CurrKID.ToString(), this.ResolveReadEnd);
                //HttpEnd
            }

            if (info.m_IsLOCK)
            {
                //判断是普通用户还是vip用户或体验用户
                if (!CUserInfoManager.instance.m_UserInfo.IsTeacher)
                {
                    //如果是普通用户的话则弹出支付窗口                    
                    MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("PayTipWindow", UILAYER.TOP);
                }
                else
                {
                    MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("PayTipForTeacher", UILAYER.TOP);
                }
            }
            else
            {
                // For a point in another lesson, that lesson is toggled and both layouts are
                // rebuilt first. The toggle below runs in every unlocked case, so for a new lesson
                // its points are toggled twice.
                if (CUserInfoManager.instance.m_CurrLID != m_KnowledgeInfo.m_LID)
                {
                    EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(LIN_LISTENCODE.NAVCONTENT_HIDEOROPEN, m_KnowledgeInfo.m_LID);
                    EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(LIN_LISTENCODE.NAVCONTENT_RESETLAYOUT, m_KnowledgeInfo.m_LID);
                    EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(LIN_LISTENCODE.NAVCONTENT_LSRESETLAYOUT);
                }
                CUserInfoManager.instance.m_CurrLID = m_KnowledgeInfo.m_LID;
                EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(LIN_LISTENCODE.NAVCONTENT_HIDEOROPEN, m_KnowledgeInfo.m_LID);
                CUserInfoManager.instance.m_CurrKID = m_KnowledgeInfo.m_KID;
                Singleton<EventMgr>.GetInst().EventTrigger(EventDefine.Event_OpenKnowledgePointWindow, m_KnowledgeInfo.m_KID);
                LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
            }
        });
    }

    void ResolveReadEnd(JsonData jsonData)
    {
        // A non-zero code means the server rejected the report; either way the result is only
        // logged.
        int nRetCode = int.Parse(jsonData["code"].ToString());
        if (nRetCode != 0)
        {

            CDebug.Log("阅读结束失败返回信息" + jsonData["msg"].ToString());
        }
        else
        {

            CDebug.Log("阅读结束成功返回信息" + jsonData["msg"].ToString());
        }
    }
}
