/*
 * Drives the left navigation panel. The open and close buttons play the same animation forward or
 * backward and swap which button is shown. The all-lessons button closes the knowledge point
 * window, broadcasts code 1102, and may show a feedback prompt to users with free days.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using EasyAR;
using DG.Tweening;

public class LeftNavWidget : MonoBehaviour
{
    public Animation m_LeftNavAnim;
    public Button btnAllLessons;
    public Button m_btnOpen;
    public Button m_btnClose;

    // Use this for initialization
    void Start()
    {
        btnAllLessons.onClick.AddListener(() =>
        {
            Singleton<EventMgr>.GetInst().EventTrigger(EventDefine.Event_ExitKnowledgePointWindow);
            EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(1102);
            //左侧导航条出现，变为全书目录。
            if (CUserInfoManager.instance.m_UserInfo.m_FreeDay > 0)
            {
                // isTipFeedback acts as a countdown string. A value of 8 is reset to the free-day
                // count. When it equals the free-day count it is stepped down by one and saved,
                // and the prompt opens. Example: m_FreeDay 5 and isTipFeedback 8 becomes 5, then
                // 4, and the prompt is shown. int.Parse throws if the value is not a number.
                if (int.Parse(CUserInfoManager.instance.m_Settinginfo.isTipFeedback.ToString()) == 8)
                {
                    CUserInfoManager.instance.m_Settinginfo.isTipFeedback = CUserInfoManager.instance.m_UserInfo.m_FreeDay.ToString();
                }
                if (int.Parse(CUserInfoManager.instance.m_Settinginfo.isTipFeedback.ToString()) == CUserInfoManager.instance.m_UserInfo.m_FreeDay)
                {
                    CUserInfoManager.instance.m_Settinginfo.isTipFeedback = (CUserInfoManager.instance.m_UserInfo.m_FreeDay - 1).ObjToString();
                    SettingXML.inst.UpdateXml(CUserInfoManager.instance.m_Settinginfo);
                    MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("FeedBackTipsWidget", UILAYER.MID);
                }
            }


            // Users whose comma-separated job ids include exactly "9" skip the repeated check
            // below.
            bool isFreeLive = CUserInfoManager.instance.m_UserInfo.m_FreeDay > 0 ? true : false;
            if (CUserInfoManager.instance.m_UserInfo.StrJobID.Length > 0)
            {
                List<string> ids = CUserInfoManager.instance.m_UserInfo.StrJobID.Split(',').ToList();
                if (ids.Contains("9"))
                {
                    isFreeLive = false;
                }
            }
            // After the block above fires, the value is m_FreeDay - 1. This block then fires again
            // only when that equals 8, for example with m_FreeDay 9.
            if (isFreeLive)
            {
                if (int.Parse(CUserInfoManager.instance.m_Settinginfo.isTipFeedback.ToString()) == 8)
                {
                    CUserInfoManager.instance.m_Settinginfo.isTipFeedback = CUserInfoManager.instance.m_UserInfo.m_FreeDay.ToString();
                }
                if (int.Parse(CUserInfoManager.instance.m_Settinginfo.isTipFeedback.ToString()) == CUserInfoManager.instance.m_UserInfo.m_FreeDay)
                {
                    CUserInfoManager.instance.m_Settinginfo.isTipFeedback = (CUserInfoManager.instance.m_UserInfo.m_FreeDay - 1).ObjToString();
                    SettingXML.inst.UpdateXml(CUserInfoManager.instance.m_Settinginfo);
                    MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("FeedBackTipsWidget", UILAYER.MID);
                }
            }
        });

        m_btnOpen.onClick.AddListener(() =>
        {
            LeftNavOpen();
        });
        m_btnClose.onClick.AddListener(() =>
        {
            LeftNavClose();
        });
    }

	/// <summary>
	/// 打开左侧栏
	/// </summary>
	void LeftNavOpen()
	{
		// Resetting time to 0 makes opening start from the first frame even after a reverse play.
		m_LeftNavAnim[m_LeftNavAnim.clip.name].speed = 1.0f;
		m_LeftNavAnim[m_LeftNavAnim.clip.name].time = 0.0f;
		m_LeftNavAnim.Play();
		m_btnOpen.gameObject.SetActive(false);
		m_btnClose.gameObject.SetActive(true);
	}
	/// <summary>
	/// 关闭左侧栏
	/// </summary>
	void LeftNavClose()
	{
		// Closing plays the same clip backwards, starting at 0.25 seconds and running toward the
		// start.
		m_LeftNavAnim[m_LeftNavAnim.clip.name].speed = -1.0f;
		m_LeftNavAnim[m_LeftNavAnim.clip.name].time = 0.25f;
		m_LeftNavAnim.Play();
		m_btnOpen.gameObject.SetActive(true);
		m_btnClose.gameObject.SetActive(false);
	}


}
