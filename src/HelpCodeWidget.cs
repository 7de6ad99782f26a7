/*
 * Shows the user's invite code only when the user is a teacher with a non-empty VIP code,
 * refreshing that each time the panel is enabled, and sends back-navigation events from its back
 * button.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class HelpCodeWidget : MonoBehaviour {

    public Button btnBack;
    public GameObject m_MycodeGO;
    public Text inviteText;
    // Use this for initialization
    void Start () {
        btnBack.onClick.AddListener(BackBefore);
    }
    public void InitHelpCodeWidget() {
        // Same check as OnEnable, so callers can refresh the panel without toggling it off and on.
        if(CUserInfoManager.instance.m_UserInfo.IsTeacher && CUserInfoManager.instance.m_UserInfo.m_strVipCode.Length >0) {
            m_MycodeGO.SetActive(true);
            inviteText.text = CUserInfoManager.instance.m_UserInfo.m_strVipCode;
        }
        else {
            m_MycodeGO.SetActive(false);
        }
    }
    private void OnEnable() {
        if (CUserInfoManager.instance.m_UserInfo.IsTeacher && CUserInfoManager.instance.m_UserInfo.m_strVipCode.Length >0) {
            m_MycodeGO.SetActive(true);
            inviteText.text = CUserInfoManager.instance.m_UserInfo.m_strVipCode;
        } else {
            m_MycodeGO.SetActive(false);
        }
    }
    void BackBefore() {
        // Coming back to the user info center first posts TOINDEX_RELEASEWORDS, before the scroll
        // and page events.
        if (CHomePageWindow.instance.m_PreHomePageWidget == CHomePageWindow.HomePageWidget.CUserInfoCenterWidget) {
                EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange((int)EventManagerIndex.ToIndex.TOINDEX_RELEASEWORDS);
        }
        // Restores the previous page's y size as the scroll position, then switches to the
        // previous home page widget.
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<float>((int)EventManagerIndex.ToIndex.TOINDEX_POINTVIEWCONTENTPOSY, CHomePageWindow.instance.m_PrePageWindowSize.y);
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<CHomePageWindow.HomePageWidget>((int)EventManagerIndex.ToIndex.TOINDEX_TOWIDGET, CHomePageWindow.instance.m_PreHomePageWidget);
    }
}
