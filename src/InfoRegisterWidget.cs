/*
 * Hosts a two-step registration flow. Enabling it shows only the first step and gives it a success
 * callback. That callback shows a success tip, and the tip's callback switches to the second step.
 * Finishing the second step opens the CompleteTip panel. While enabled, the widget answers the
 * close-register event by raising the user-module init event.
 */
using UnityEngine;

public class InfoRegisterWidget : MonoBehaviour
{
    public RegisterOne m_RegisterFirst;
    public RegisterTwo m_RegisterNext;
    public RegisterSucessTip SucessTip;
    public CompleteTip completeTip;
    CUserInfo m_UserInfo = new CUserInfo();

    void OnEnable()
    {
        // 关闭注册页面
        EventManager.instance.getSyncListenEventManager.AddListener((int)UserModuleListen.CloseRegisterWindow, CloseRegisterWidget);
        InitInfoRegisterWidget();
    }

    void OnDisable()
    {
        // This pairs with the AddListener in OnEnable, so the listener is registered only while
        // the widget is active.
        EventManager.instance.getSyncListenEventManager.RemoveListener((int)UserModuleListen.CloseRegisterWindow, CloseRegisterWidget);
    }

    void CloseRegisterWidget()
    {
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange((int)ConstValue.InitUserModule);
    }

    public void InitInfoRegisterWidget()
    {
        m_RegisterFirst.gameObject.SetActive(true);
        m_RegisterNext.gameObject.SetActive(false);
        SucessTip.gameObject.SetActive(false);
        m_RegisterFirst.InitRegisterOne(RegisterSucess);
    }

    void RegisterSucess()
    {
        SucessTip.gameObject.SetActive(true);
        // The callback is assigned on every success, replacing any earlier one.
        SucessTip.CallBACK = NextStepToSec;
    }

    //进入二级注册页面
    public void NextStepToSec()
    {
        m_RegisterFirst.gameObject.SetActive(false);
        m_RegisterNext.gameObject.SetActive(true);
        m_RegisterNext.InitRegisterTwo(FinishRegister);
    }
    
    void FinishRegister(bool isteacherCare)
    {
        m_RegisterFirst.gameObject.SetActive(false);

        // Only the first step is hidden here; the second step stays active underneath the opened
        // panel.
        MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("CompleteTip", UILAYER.MID);
    }
}
