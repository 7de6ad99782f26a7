/*
 * Account cancellation panel. Awake wires the buttons and hides both result dialogs. SendInfo asks
 * PostMgr.DeleteUser to delete the current user by phone number, and the reply opens either the
 * success dialog or the failure dialog. Each dialog's confirm button and the back arrow return to
 * the previous panel through BackToLastPanel.
 */
using UnityEngine.UI;
using LitJson;
using UnityEngine;

/// <summary>
/// 账户安全界面
/// </summary>
public class UserPanel_AccountSecurityPlanel_Logout : BasePanel
{
    public Button Btn_UnLogout;
    public Button Btn_Logout;
    public Button Btn_retrunArrow;
    public Button Btn_SendInfo;
    public Button Btn_SendInfo_confirm_sucee;
    public Button Btn_SendInfo_confirm_fail;


    public GameObject Confirm_sucee;
    public GameObject Confirm_fail;

    protected override void Awake()
    {
        base.Awake();
        Btn_UnLogout.onClick.AddListener(UnLogout);
        Btn_Logout.onClick.AddListener(Logout);
        Btn_SendInfo.onClick.AddListener(SendInfo);
        Btn_SendInfo_confirm_sucee.onClick.AddListener(confirm_sucee);
        Btn_SendInfo_confirm_fail.onClick.AddListener(confirm_fail);
        Btn_retrunArrow.onClick.AddListener(retrunArrow);
        // Both result dialogs start hidden; only ResolverUserInfoData opens one.
        Confirm_sucee.SetActive(false);
        Confirm_fail.SetActive(false);
    }

    public void UnLogout()
    {
        MonoSingleton<UIMgr>.GetInst().PushPanel("UserPanel_AccountSecurityPlanel");
    }

    public void Logout()
    {
        // Pushes this same panel again by name.
        MonoSingleton<UIMgr>.GetInst().PushPanel("UserPanel_AccountSecurityPlanel_Logout");

    }

    public void retrunArrow()
    {
        MonoSingleton<UIMgr>.GetInst().BackToLastPanel();
    }

    public void confirm_sucee()
    {
        MonoSingleton<UIMgr>.GetInst().BackToLastPanel();
    }
    public void confirm_fail()
    {
        MonoSingleton<UIMgr>.GetInst().BackToLastPanel();
    }


    void SendInfo() 
    {
        CUserInfo userInfo = CUserInfoManager.instance.m_UserInfo;
        // Sends the stored phone number with a fixed code string; the reply goes to
        // ResolverUserInfoData.
        Singleton<PostMgr>.GetInst().DeleteUser(userInfo.StrPhoneNumber, "000000", ResolverUserInfoData);
    }


    private void ResolverUserInfoData(JsonData json)
    {
        Debug.LogWarning(json.ToJson());
        int resultcode = int.Parse(json.TryParse("code"));
        Debug.Log("说说吧data是什么："+resultcode);
        // A non-zero code logs the server message and opens the failure dialog; zero opens the
        // success dialog. The stored user info is not changed here.
        if (resultcode != 0)
        {
            string strMessage = json.TryParse("message");
            Debug.Log("ResolverVersionInfoData Error!" + strMessage);
            Confirm_fail.SetActive(true);
            return;
        }
        JsonData jsonData = json["data"];
        CUserInfo userInfo = CUserInfoManager.instance.m_UserInfo;
        Confirm_sucee.SetActive(true);


    }

}
