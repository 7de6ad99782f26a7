/*
 * Account security panel. Awake wires four buttons, and each one pushes a named panel through
 * UIMgr, including the back arrow, which pushes UserPanel by name.
 */
using UnityEngine.UI;
using LitJson;

/// <summary>
/// 账户安全界面
/// </summary>
public class UserPanel_AccountSecurityPlanel : BasePanel
{
    public Button Btn_PersonalInformationAuthentication;
    public Button Btn_MobilePhoneSecurityCertification;
    public Button Btn_Logout;
    public Button Btn_retrunArrow;

    int currentIndex = -1;
    /// <summary>
    /// Listeners are added once, after the base panel's own Awake setup.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        Btn_PersonalInformationAuthentication.onClick.AddListener(PersonalInformationAuthentication);
        Btn_MobilePhoneSecurityCertification.onClick.AddListener(MobilePhoneSecurityCertification);
        Btn_Logout.onClick.AddListener(Logout);
        Btn_retrunArrow.onClick.AddListener(retrunArrow);
    }

    public void PersonalInformationAuthentication()
    {
        MonoSingleton<UIMgr>.GetInst().PushPanel("UserPanel_AccountSecurityPlanel_PersonalInformationAuthentication");
    }

    public void MobilePhoneSecurityCertification()
    {
        MonoSingleton<UIMgr>.GetInst().PushPanel("UserPanel_AccountSecurityPlanel_SecurityCertification");
    }

    public void Logout()
    {
        MonoSingleton<UIMgr>.GetInst().PushPanel("UserPanel_AccountSecurityPlanel_Logout");

    }

    public void retrunArrow()
    {
        // Returns by pushing UserPanel as a new panel rather than calling BackToLastPanel.
        MonoSingleton<UIMgr>.GetInst().PushPanel("UserPanel");
    }

}
