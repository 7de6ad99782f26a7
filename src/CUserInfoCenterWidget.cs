/*
 * Switches the user center between five sub-panels, one per toggle. Each handler acts only when
 * its toggle turns on. It shows its own panel, hides the other four, initialises panels that need
 * fresh data and sends 0 as the home page scroll value. InitUserInfoCenterWidget fills the user
 * info and head icon, then selects a tab through OpenWidget, which relies on the toggle listeners
 * added in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using LitJson;

public class CUserInfoCenterWidget : MonoBehaviour
{
    public Toggle m_btnUserInfo;
    public Toggle m_btnLearnInfo;
    public Toggle m_btnOrder;
    public Toggle m_btnCoupons;
    public Toggle m_btnSystemSet;
    
    public CUserInfoWidget m_UserInfoWidget;
    public CLearnInfoWidget m_LearnInfoWidget;
    public MyOrderWidget m_MyOrderWidget;
    public HeadIcon m_HeadIcon;
    public CouponsWidget m_CouponsWidget;
    public SystemWidget m_SystemsWidget;

    /// <summary>
    /// Values follow the toggle order, from UserInfo = 0 to SystemSetting = 4.
    /// </summary>
    public enum UserInfoCenterWidgetInfo
    {
        UserInfo = 0,
        LearnInfo,
        Order,
        Coupons,
        SystemSetting,
    }

    void Start()
    {
        // Listeners are added in Start, so a toggle changed before Start runs switches no panel.
        m_btnUserInfo.onValueChanged.AddListener((bool value) => {
            OnToggleClickUserInfo(value);
        });
        m_btnLearnInfo.onValueChanged.AddListener((bool value) => {
            OnToggleClickLearnInfo(value);
        });
        m_btnOrder.onValueChanged.AddListener((bool value) => {
            OnToggleClickOrder(value);
        });
        m_btnCoupons.onValueChanged.AddListener((bool value) => {
            OnToggleClickCoupons(value);
        });
        m_btnSystemSet.onValueChanged.AddListener((bool value) => {
            OnToggleClickSystem(value);
        });
    }

    public void InitUserInfoCenterWidget(UserInfoCenterWidgetInfo target)
    {
        m_UserInfoWidget.InitUserInfoWidget(CUserInfoManager.instance.m_UserInfo);
        m_HeadIcon.InitHeadIcon(CUserInfoManager.instance.m_UserInfo);

        OpenWidget(target);
    }

    public void OpenWidget(UserInfoCenterWidgetInfo target)
    {
        // Setting isOn raises onValueChanged only when the value changes, so LearnInfo, Order and
        // Coupons switch panels only if their toggle was off. UserInfo and SystemSetting also call
        // their handler directly, so they switch even when the toggle is already on.
        switch (target)
        {
            case UserInfoCenterWidgetInfo.UserInfo:
                m_btnUserInfo.isOn = true;
                OnToggleClickUserInfo(m_btnUserInfo.isOn);
                break;
            case UserInfoCenterWidgetInfo.LearnInfo:
                m_btnLearnInfo.isOn = true;
                break;
            case UserInfoCenterWidgetInfo.Order:
                m_btnOrder.isOn = true;
                break;
            case UserInfoCenterWidgetInfo.Coupons:
                m_btnCoupons.isOn = true;
                break;
            case UserInfoCenterWidgetInfo.SystemSetting:
                m_btnSystemSet.isOn = true;
                OnToggleClickSystem(m_btnSystemSet.isOn);
                break;
            // Any other value selects nothing.
            default:
                break;
        }
    }

    public void OnToggleClickUserInfo(bool value)
    {

        // A toggle turning off does nothing; the handler of the toggle turning on hides this
        // panel.
        if (value)
        {
            m_UserInfoWidget.gameObject.SetActive(true);
            // User info is read again from CUserInfoManager each time this tab is selected.
            m_UserInfoWidget.InitUserInfoWidget(CUserInfoManager.instance.m_UserInfo);

            m_LearnInfoWidget.gameObject.SetActive(false);
            m_MyOrderWidget.gameObject.SetActive(false);
            m_CouponsWidget.gameObject.SetActive(false);
            m_SystemsWidget.gameObject.SetActive(false);
            EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(UpdateEvent.HOMEPAGE_SCROLLHORIZONTAL_BYVALUE, 0f);
        }
    }

    public void OnToggleClickLearnInfo(bool value)
    {
        if (value)
        {
            m_UserInfoWidget.gameObject.SetActive(false);
            m_LearnInfoWidget.gameObject.SetActive(true);
            // The panel is activated before InitLearnInfoWidget, which clears and refetches both
            // lists each time the tab is chosen.
            m_LearnInfoWidget.InitLearnInfoWidget();

            m_MyOrderWidget.gameObject.SetActive(false);
            m_CouponsWidget.gameObject.SetActive(false);
            m_SystemsWidget.gameObject.SetActive(false);
            // This resets the scroll to 0; CLearnInfoWidget may later send a larger value once its
            // panel heights are known.
            EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(UpdateEvent.HOMEPAGE_SCROLLHORIZONTAL_BYVALUE, 0f);
        }
    }

    public void OnToggleClickOrder(bool value)
    {
        if (value)
        {
            m_UserInfoWidget.gameObject.SetActive(false);
            m_LearnInfoWidget.gameObject.SetActive(false);
            m_MyOrderWidget.gameObject.SetActive(true);
            m_CouponsWidget.gameObject.SetActive(false);
            m_SystemsWidget.gameObject.SetActive(false);

            // Order data is initialised after the panel becomes active.
            m_MyOrderWidget.InitMyOrderWidget();

            EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(UpdateEvent.HOMEPAGE_SCROLLHORIZONTAL_BYVALUE, 0f);
        }
    }

    public void OnToggleClickCoupons(bool value)
    {
        if (value)
        {
            m_UserInfoWidget.gameObject.SetActive(false);
            m_LearnInfoWidget.gameObject.SetActive(false);
            m_MyOrderWidget.gameObject.SetActive(false);
            m_CouponsWidget.gameObject.SetActive(true);
            m_SystemsWidget.gameObject.SetActive(false);
            EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(UpdateEvent.HOMEPAGE_SCROLLHORIZONTAL_BYVALUE, 0f);
        }
    }

    public void OnToggleClickSystem(bool value)
    {
        if (value)
        {
            m_UserInfoWidget.gameObject.SetActive(false);
            m_LearnInfoWidget.gameObject.SetActive(false);
            m_MyOrderWidget.gameObject.SetActive(false);
            m_CouponsWidget.gameObject.SetActive(false);
            m_SystemsWidget.gameObject.SetActive(true);
            EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(UpdateEvent.HOMEPAGE_SCROLLHORIZONTAL_BYVALUE, 0f);
        }
    }
}
