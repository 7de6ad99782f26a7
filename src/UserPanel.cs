/*
 * User center panel. Start wires each button and the user-type dropdown to a handler. Most buttons
 * push a named panel through UIMgr. The dropdown sends its selected index to
 * PostMgr.ChangeUserType and reports the reply as a tip. The exit button opens a confirmation
 * dialog that closes the shared TabPanel; Exit then ends the online session, clears the stored
 * user and token and returns to login.
 */
using UnityEngine.UI;
using LitJson;
using UnityEngine;

/// <summary>
/// 用户中心
/// </summary>
public class UserPanel : BasePanel
{
    public Button Btn_AccountSecurity;
    public Button Btn_order;
    public Button Btn_wallet;
    public Button Btn_task;
    public Button Btn_message;
    public Button Btn_Exit;
    public Button Btn_Card;

    public Dropdown Drop_ChangeUserType;
    public GameObject SureMessage;
    public Button Show_Exit;
    public Button Hidden_Exit;
    public GameObject Backege;

    int currentIndex = -1;
    protected override void Start()
    {
        base.Start();
        Btn_AccountSecurity.onClick.AddListener(AccountSecurity);
        Btn_order.onClick.AddListener(order);
        Btn_wallet.onClick.AddListener(wallet);
        Btn_task.onClick.AddListener(task);
        Btn_message.onClick.AddListener(message);
        Btn_Exit.onClick.AddListener(Exit);
        Btn_Card.onClick.AddListener(Card);
        Show_Exit.onClick.AddListener(ShowSureMessage);
        Hidden_Exit.onClick.AddListener(HiddenSureMessage);
        Drop_ChangeUserType.onValueChanged.AddListener(ChangeUserType);
    }

    /// <summary>
    /// The dropdown's option index is sent unchanged as the user type id.
    /// </summary>
    public void ChangeUserType(int id)
    {
        Singleton<PostMgr>.GetInst().ChangeUserType(id, ResolverUserInfoData);
    }

    public void ShowSureMessage()
    {
        SureMessage.SetActive(true);
        Backege.SetActive(true);
        // The tab bar stays closed while the dialog is open; HiddenSureMessage reopens it.
        MonoSingleton<UIMgr>.GetInst().CloseDontDestroyPanel("TabPanel");
    }

    public void HiddenSureMessage()
    {
        SureMessage.SetActive(false);
        Backege.SetActive(false);
        MonoSingleton<UIMgr>.GetInst().OpenDontDestroyPanel("TabPanel");
    }

    private void ResolverUserInfoData(JsonData json)
    {

        int resultcode = int.Parse(json.TryParse("code"));
        if (resultcode != 0)
        {
            string strMessage = json.TryParse("message");
            // A failed type change shows the server message.
            MonoSingleton<CommonTips>.GetInst().ShowTips(strMessage);
            return;
        }
        // On success only a tip is shown; the panel itself does not change.
        MonoSingleton<CommonTips>.GetInst().ShowTips("修改成功！");
        JsonData jsonData = json["data"];
        CUserInfo userInfo = CUserInfoManager.instance.m_UserInfo;
    }

    public void AccountSecurity()
    {
        MonoSingleton<UIMgr>.GetInst().PushPanel("UserPanel_AccountSecurityPlanel");
    }

    public void order()
    {
        MonoSingleton<UIMgr>.GetInst().PushPanel("OrderPanel", true);
        Singleton<EventMgr>.GetInst().EventTrigger<int>(606, 0);


    }

    public void wallet()
    {
        MonoSingleton<UIMgr>.GetInst().PushPanel("UserPanel_AccountSecurityPlanel");
    }

    public void task()
    {
        MonoSingleton<UIMgr>.GetInst().PushPanel("UserPanel_AccountSecurityPlanel");
    }

    public void Card()
    {
        MonoSingleton<UIMgr>.GetInst().PushPanel("CardPanel");
    }

    public void message()
    {
        // Hands the login token to the current Android activity's Switch method through the Unity
        // player class, so this handler depends on the Android player.
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("Switch", CUserInfoManager.instance.m_UserInfo.m_Token);
    }

    public void Exit()
    {
        
        // The end-online event fires while the user info is still set. The dialog is hidden,
        // reopening TabPanel, before ReleaseAllPanel runs. The go-to-login event fires last, after
        // the token stored in XML is cleared.
        Singleton<EventMgr>.GetInst().EventTrigger(EventDefine.APP_EndOnline);
        HiddenSureMessage();
        CUserInfoManager.instance.m_UserInfo = new CUserInfo();
        CUserInfoManager.instance.m_LoginStatus = false;
        CXMLInfoManager.instance.UpdateTokenXMLInfo("");
        MonoSingleton<UIMgr>.GetInst().ReleaseAllPanel();
        Singleton<EventMgr>.GetInst().EventTrigger<int>(EventDefine.Event_APPGotoLogin, 0);
    }
}
