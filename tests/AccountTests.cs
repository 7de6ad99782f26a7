// Account jobs from the start (PlayerHost against the server stand-in on loopback): registration, sign-out, password
// recovery and change, profile, user centre; then the checks they rest on.
using System;
using System.IO;
using System.Text.RegularExpressions;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the app's account screens from start to finish. Each test runs against a freshly started
/// PlayerHost and is written as type, tap, pick and wait commands on scene paths. It then checks
/// both what is on screen and what the server returns through PostMgr. Console output is captured
/// for the whole test because the SMS codes the tests enter are read back from it. The tests start
/// from a seeded account, 13800000000 with password 123456, which several checks log into or expect
/// to be refused. Registration tests use numbers that are not seeded, and two tests build bare
/// views from JSON to run the registration and recovery components outside their usual panels.
/// </summary>
public class AccountTests : EngineTest
{
    /// <summary>
    /// Path prefixes of the two registration pages; a field name is appended, so Reg1 + "phoneIF"
    /// names the phone field of the first page.
    /// </summary>
    const string Reg1 = "RegisterPanel/m_RegisterFirst/";
    const string Reg2 = "RegisterPanel/m_RegisterNext/";
    /// <summary>
    /// Collects everything written to the console during a test; SMS codes are read back from it,
    /// and one test checks that no SMS went to a given number.
    /// </summary>
    readonly StringWriter console = new StringWriter();
    /// <summary>
    /// Console.Out is process-wide, so the writer in place before the test is kept to be put back
    /// in Dispose.
    /// </summary>
    readonly TextWriter oldOut = Console.Out;

    public AccountTests()
    {
        // The synchronized wrapper serialises writes, so output from other threads cannot corrupt
        // the shared StringWriter.
        Console.SetOut(TextWriter.Synchronized(console));
        // xUnit builds a new instance for every test, so this start runs once per test with the
        // test's data folder.
        PlayerHost.Start(new PlayerHost.Options { DataFolder = DataRoot });
        Do("wait 1");
    }

    public override void Dispose()
    {
        // Restored before base.Dispose, so output written during teardown and by later tests goes
        // to the earlier writer again.
        Console.SetOut(oldOut);
        base.Dispose();
    }

    /// <summary>
    /// Looks up the code texted to the phone in the output captured so far, which is why each
    /// request for a code is followed by a wait before this is read.
    /// </summary>
    string SmsCode(string phone) { return SmsCode(console.ToString(), phone); }

    /// <summary>
    /// Fires the go-to-login event with 1 and then fills the first registration page: the phone,
    /// the code read from the console, the password twice, the agreement and the first job in the
    /// list, before submitting.
    /// </summary>
    void RegisterStepOne(string phone, string password)
    {
        Singleton<EventMgr>.GetInst().EventTrigger<int>(EventDefine.Event_APPGotoLogin, 1);
        Do("wait 0.5");
        Do("type " + Reg1 + "phoneIF " + phone);
        Do("tap " + Reg1 + "btnGetAuthCode");
        Do("wait 1");
        Do("type " + Reg1 + "authcodeIF " + SmsCode(phone));
        Do("type " + Reg1 + "passwordIF " + password);
        Do("type " + Reg1 + "confirmPassIF " + password);
        Do("tap " + Reg1 + "agreeToggle");
        Do("tap " + Reg1 + "m_JobDropdown/m_btnOpenJobList");
        Do("wait 1");
        Do("tap " + Reg1 + "m_JobDropdown/m_Dropdown/m_DropdownItemGrid/DropdownItem/m_Toggle");
        Do("tap " + Reg1 + "btnRigister");
        Do("wait 1");
    }

    [Fact]
    public void RegisterWithProfileThenTheNewTokenStartsTheProgram()
    {
        // A token other than the demo one and a set login status show that registering also signed
        // the new user in.
        RegisterStepOne("13811112222", "abc12345");
        string token = CUserInfoManager.instance.m_UserInfo.m_Token;
        Assert.NotEqual("demo-token", token);
        Assert.True(CUserInfoManager.instance.m_LoginStatus);

        Do("tap RegisterPanel/SucessTip/m_btnGouserInfo");
        Do("type " + Reg2 + "userAccountIF student01");
        Do("type " + Reg2 + "userNameIF 小明");
        Do("type " + Reg2 + "classIF 3班");
        // Each picker is opened and its first entry chosen: for
        // "m_ProvinceDropdown/m_btnOpenSchoolList" the part before the slash gives Reg2 +
        // "m_ProvinceDropdown/m_Dropdown/m_DropdownItemGrid/DropdownItem/m_Toggle".
        foreach (string picker in new[] { "m_ProvinceDropdown/m_btnOpenSchoolList", "m_CityDropdown/m_btnOpenSchoolList", "m_JobDropdown/m_btnOpenJobList", "m_GradeDropdown/m_btnOpenSchoolList" })
        {
            Do("tap " + Reg2 + picker);
            Do("wait 1");
            Do("tap " + Reg2 + picker.Split('/')[0] + "/m_Dropdown/m_DropdownItemGrid/DropdownItem/m_Toggle");
        }
        // The school list is filtered by the search text before its first result is chosen; that
        // result is the school the user info is expected to carry.
        Do("type " + Reg2 + "m_SearchSchool/searchIF 杭州");
        Do("wait 1");
        Do("tap " + Reg2 + "m_SearchSchool/m_Dropdown/m_DropdownItemGrid/DropdownItem/m_Toggle");
        Do("tap " + Reg2 + "btnSaveInfo");
        Do("wait 1");
        Assert.Contains("CompleteTip", Do("screen"));
        // The completion tip stays up for a while; after 3.5 seconds the registration panel must
        // have given way to the home page.
        Do("wait 3.5");

        string screen = Do("screen");
        Assert.DoesNotContain("RegisterPanel", screen);
        Assert.Contains("HomePagePanel", screen);
        // The saved profile is read back from the server, so these checks prove the values were
        // sent and not only shown; the first province and city in the pickers are the ones
        // expected.
        JsonData info = Call(cb => Singleton<PostMgr>.GetInst().GetUserInfo(cb))["data"];
        Assert.Equal("13811112222", info["Phone"].ToString());
        Assert.Equal("student01", info["UserAccount"].ToString());
        Assert.Equal("小明", info["Name"].ToString());
        Assert.Equal("浙江省", info["PName"].ToString());
        Assert.Equal("杭州市", info["CityName"].ToString());
        Assert.Equal("杭州第二中学", info["SchoolName"].ToString());
    }

    /// <summary>
    /// Sends a login request for the pair and returns its result code; the tests read 0 as accepted
    /// and anything else as refused.
    /// </summary>
    static int Login(string phone, string password)
    {
        return Code(Call(cb => Singleton<PostMgr>.GetInst().GetUserLogin(phone, password, cb)));
    }

    [Fact]
    public void RecoveredPasswordLogsInAndTheOldOneDoesNot()
    {
        MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("RecoverPanel", UILAYER.MID);
        Do("wait 0.5");
        Do("type RecoverPanel/firstGO/inputfieldphone 13800000000");
        Do("tap RecoverPanel/firstGO/btnGetAuth");
        Do("wait 1");
        Do("type RecoverPanel/firstGO/inputfieldauthCode " + SmsCode("13800000000"));
        Do("tap RecoverPanel/firstGO/btnFnext");
        Do("type RecoverPanel/secondGO/inputfieldpassword new12345");
        Do("type RecoverPanel/secondGO/inputfieldpasswordAgain new12345");
        Do("tap RecoverPanel/secondGO/btnSNext");
        Do("wait 1");

        Assert.Contains("sucessGO", Do("screen"));
        // Both logins together show the password was replaced: the new one works and the seeded
        // one no longer does.
        Assert.Equal(0, Login("13800000000", "new12345"));
        Assert.NotEqual(0, Login("13800000000", "123456"));
    }

    [Fact]
    public void PasswordChangedFromTheProfileLogsIn()
    {
        // The seeded password fails the app's rule (letters and digits), so it is changed first.
        Assert.Equal(0, Code(Call(cb => Singleton<PostMgr>.GetInst().UserChangePassword("123456", "abc12345", cb))));
        MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("CResetPasswordWindow", UILAYER.TOP);
        Do("wait 0.5");
        Do("type CResetPasswordWindow/m_InputFieldPrePassword abc12345");
        Do("wait 1");
        Do("type CResetPasswordWindow/m_InputFieldNewPassword abc67890");
        Do("type CResetPasswordWindow/m_InputFieldComfirmPassword abc67890");
        // A new password changed after it was confirmed is not sent until it is confirmed again.
        Do("type CResetPasswordWindow/m_InputFieldNewPassword abc11111");
        Do("tap CResetPasswordWindow/m_btnSave");
        Do("wait 1");
        // Refused, so the unconfirmed abc11111 never reached the server.
        Assert.NotEqual(0, Login("13800000000", "abc11111"));
        Do("type CResetPasswordWindow/m_InputFieldNewPassword abc67890");
        Do("type CResetPasswordWindow/m_InputFieldComfirmPassword abc67890");
        Do("tap CResetPasswordWindow/m_btnSave");
        Do("wait 1");

        // The confirmed password now logs in and the one before it is refused.
        Assert.Equal(0, Login("13800000000", "abc67890"));
        Assert.NotEqual(0, Login("13800000000", "abc12345"));
    }

    [Fact]
    public void UserCentreChangesTypeRefusesDeletionWithoutCodeAndExits()
    {
        MonoSingleton<UIMgr>.GetInst().PushPanel("UserPanel");
        Do("wait 0.5");
        // Picking entry 1 and then 0 is checked against the server each time, so the change is
        // sent on every pick and not only on the first.
        Do("pick UserPanel/Drop_ChangeUserType 1");
        Do("wait 1");
        Assert.Equal("1", Call(cb => Singleton<PostMgr>.GetInst().GetUserInfo(cb))["data"]["UserType"].ToString());
        Do("pick UserPanel/Drop_ChangeUserType 0");
        Do("wait 1");
        Assert.Equal("0", Call(cb => Singleton<PostMgr>.GetInst().GetUserInfo(cb))["data"]["UserType"].ToString());
        // A refused change (signed out) shows the server's message and keeps the user page.
        string token = CUserInfoManager.instance.m_UserInfo.m_Token;
        // With the token blanked the server refuses the change; the token is put back before the
        // server is asked again, so the later requests go out with it.
        CUserInfoManager.instance.m_UserInfo.m_Token = "";
        Do("pick UserPanel/Drop_ChangeUserType 1");
        Do("wait 1");
        CUserInfoManager.instance.m_UserInfo.m_Token = token;
        Assert.True(GameObject.Find("PanelLayer/UserPanel").activeInHierarchy);
        // Still 0: the refused pick changed nothing on the server.
        Assert.Equal("0", Call(cb => Singleton<PostMgr>.GetInst().GetUserInfo(cb))["data"]["UserType"].ToString());

        // 钱包 and 任务 open the account security panel, whose arrow returns to the user page.
        foreach (string button in new[] { "Btn_wallet", "Btn_task" })
        {
            Do("tap UserPanel/" + button);
            Do("tap UserPanel_AccountSecurityPlanel/Btn_retrunArrow");
            Assert.True(GameObject.Find("PanelLayer/UserPanel").activeInHierarchy);
        }

        Do("tap UserPanel/Btn_AccountSecurity");
        Do("tap UserPanel_AccountSecurityPlanel/Btn_Logout");
        // Asking to delete the account with no code entered must fail on screen, and the seeded
        // login must still work, showing the account was not removed.
        Do("tap UserPanel_AccountSecurityPlanel_Logout/Btn_SendInfo");
        Do("wait 1");
        Assert.Contains("Confirm_fail", Do("screen"));
        Assert.Equal(0, Login("13800000000", "123456"));

        Do("tap UserPanel_AccountSecurityPlanel_Logout/Btn_retrunArrow");
        Do("tap UserPanel_AccountSecurityPlanel/Btn_retrunArrow");
        // Exit is revealed first and then confirmed; afterwards the session token is empty, the
        // login status cleared and the user page gone.
        Do("tap UserPanel/Show_Exit");
        Do("tap UserPanel/Btn_Exit");
        Do("wait 0.5");
        Assert.Equal("", CUserInfoManager.instance.m_UserInfo.m_Token);
        Assert.False(CUserInfoManager.instance.m_LoginStatus);
        Assert.DoesNotContain("UserPanel", Do("screen"));
    }

    [Fact]
    public void PhoneNameCodeAndPasswordChecks()
    {
        // Seven digits are not a complete phone number, so the completeness message comes back.
        Assert.Equal("请输入完整的手机号码！", Utils.ChecckPhone("1380000"));
        // A password of letters only fails the rule; letters with digits pass.
        Assert.False(Utils.IsTruePassword("abcdef"));
        Assert.True(Utils.IsTruePassword("abc123"));
        PostMgr post = Singleton<PostMgr>.GetInst();
        // The seeded number is refused while an unused one is accepted.
        Assert.NotEqual(0, Code(Call(cb => post.GetCheckPhone("13800000000", cb))));
        Assert.Equal(0, Code(Call(cb => post.GetCheckPhone("13811113333", cb))));

        // The code the request returns must match the one written to the console for that number.
        string sent = Call(cb => post.GetValidatePhoneAsync("13811113333", "0", cb))["data"].ToString();
        Assert.Equal(SmsCode("13811113333"), sent);
        // Picks a code that surely differs from the sent one: if sent is 111111, wrong is 222222,
        // otherwise it is 111111.
        string wrong = sent == "111111" ? "222222" : "111111";
        Assert.NotEqual(0, Code(Call(cb => post.CheckSmsCode("13811113333", wrong, "0", cb))));
        // A registration with the wrong code is refused; only after the right code is checked and
        // used does it go through.
        Assert.NotEqual(0, Code(Call(cb => post.GetRegister("newname", "", "13811113333", "abc12345", "abc12345", wrong, "1", "", "", "", "", "", cb))));
        Assert.Equal(0, Code(Call(cb => post.CheckSmsCode("13811113333", sent, "0", cb))));
        Assert.Equal(0, Code(Call(cb => post.GetRegister("newname", "", "13811113333", "abc12345", "abc12345", sent, "1", "", "", "", "", "", cb))));

        // NewName is refused after newname was registered, so the name check ignores letter case;
        // an unused name passes.
        Assert.NotEqual(0, Code(Call(cb => post.CheckUserName("NewName", cb))));
        Assert.Equal(0, Code(Call(cb => post.CheckUserName("othername", cb))));
    }

    [Fact]
    public void ProfileNameSavedFromTheUserCentreComesBackInUserInfo()
    {
        // Switches the home page to the user information centre, where the name is edited.
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<CHomePageWindow.HomePageWidget>(
            (int)CHomePageWindow.UpdatePage.SwitchPage, CHomePageWindow.HomePageWidget.CUserInfoCenterWidget);
        Do("wait 0.5");
        Do("tap CUserInfoCenterWidget/m_HeadIcon/btnModifyName");
        Do("wait 0.5");
        Do("type ModifyUserName/userNameIF 小红");
        Do("tap ModifyUserName/btnSave");
        Do("wait 1");

        // The new name must be both stored on the server and shown on the page.
        Assert.Equal("小红", Call(cb => Singleton<PostMgr>.GetInst().GetUserInfo(cb))["data"]["Name"].ToString());
        Assert.Contains("nameText: Text \"小红\"", Do("screen"));
    }

    [Fact]
    public void LogoutClearsTheSessionAndLoginPromptOpensTheLoginPanel()
    {
        MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("LogoutTipsWidget", UILAYER.MID);
        Do("wait 0.5");
        // The login button closes the logout tip in the mid layer and opens the login panel in its
        // place.
        Assert.Contains("tapped", Do("tap Main_H5/UIRoot/MidLayer/LogoutTipsWidget/m_btnLogin"));
        Assert.Null(GameObject.Find("Main_H5/UIRoot/MidLayer/LogoutTipsWidget"));
        Assert.NotNull(GameObject.Find("Main_H5/UIRoot/MidLayer/loginpanel"));

        MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("LogoutWidget", UILAYER.MID);
        Do("wait 0.5");
        // A name is set first so that clearing it on close can be observed.
        CUserInfoManager.instance.m_UserInfo.StrUserName = "演示学生";
        Assert.Contains("tapped", Do("tap Main_H5/UIRoot/MidLayer/LogoutWidget/m_btnClose"));
        Assert.True(string.IsNullOrEmpty(CUserInfoManager.instance.m_UserInfo.StrUserName));
        // Closing the logout widget also asks the program to quit.
        Assert.True(EngineLoop.QuitRequested);
    }

    /// <summary>A view (prefab) built from JSON, its parts made as the engine fills them, put in the scene as "View".</summary>
    GameObject View(string json)
    {
        GameObject view = UnityEngine.Object.Instantiate(LoadView("View", json));
        // Renamed so the View/... paths used by the tests resolve to this copy, whatever name
        // instantiation gave it.
        view.name = "View";
        Do("wait 0.1");
        return view;
    }

    [Fact]
    public void RegisterFirstChecksPhoneAndCodeThenRegisterNextRegistersWithSchoolAndJob()
    {
        GameObject view = View("{'children':[{'name':'First','components':['RegisterFirst']},{'name':'Next','active':false,'components':['RegisterNext'],'children':[" +
            "{'name':'m_JobDropdown','components':['JobDropdown'],'children':[{'name':'m_Dropdown','active':false}]}," +
            "{'name':'m_SchoolDropdown','components':['SchoolDropdown'],'children':[{'name':'m_Dropdown','active':false},{'name':'m_InputField','active':false,'components':['InputField']},{'name':'m_NavLettersItem','components':['NavToggle']}]}]}]}");
        RegisterNext next = view.GetComponentInChildren<RegisterNext>(true);
        // Null until step two's callback runs, which lets Until wait for it; the callback's value
        // is what the assertion reads.
        bool? teacherCard = null;
        // Step one hands on to step two, as InfoRegisterWidget joins RegisterOne and RegisterTwo.
        view.GetComponentInChildren<RegisterFirst>().InitRegisterFirstWidget(() =>
        {
            next.gameObject.SetActive(true);
            next.InitRegisterNextWidget(card => teacherCard = card);
        });
        Do("type View/First/phoneIF 13811114444");
        Do("tap View/First/btnGetAuthCode");
        Do("wait 0.5");
        Do("type View/First/captchaIF " + SmsCode("13811114444"));
        Do("tap View/First/btnGetNextStep");
        Do("tap View/Next/m_JobDropdown/m_btnOpenJobList");
        Do("tap View/Next/m_SchoolDropdown/m_btnOpenSchoolList");
        Do("wait 0.3");
        Do("tap View/Next/m_JobDropdown/m_DropdownItemGrid/DropdownItem/m_Toggle");
        Do("tap View/Next/m_SchoolDropdown/m_DropdownItemGrid/DropdownItem/m_Toggle");
        Do("type View/Next/m_SchoolDropdown/m_InputField 杭州第二中学");
        Do("type View/Next/passwordIF abc12345");
        Do("type View/Next/confirmPassIF abc12345");
        Do("tap View/Next/agreeTog");
        Do("tap View/Next/btnNextStep");
        // The end of registration is awaited through the callback instead of a fixed wait.
        Until(() => teacherCard != null);

        // The callback got false, and the server's record carries the phone, role and school
        // chosen on the two pages.
        Assert.False(teacherCard.Value);
        Assert.True(CUserInfoManager.instance.m_LoginStatus);
        JsonData info = Call(cb => Singleton<PostMgr>.GetInst().GetUserInfo(cb))["data"];
        Assert.Equal("13811114444", info["Phone"].ToString());
        Assert.Equal("学生", info["Role"].ToString());
        Assert.Equal("杭州第二中学", info["SchoolName"].ToString());
        Assert.Equal(0, Login("13811114444", "abc12345"));
    }

    [Fact]
    public void RecoverPassWidgetStepsThroughCodeAndNewPasswordToTheTip()
    {
        GameObject view = View("{'components':['RecoverPassWidget'],'children':[{'name':'recoverfirtStep','components':['RecoverFirst'],'children':[{'name':'btnGetAuthCode','components':['Button'],'children':[{'name':'Text','components':['Text']}]}]}]}");
        Do("type View/recoverfirtStep/inputPhone 13800000000");
        Do("tap View/recoverfirtStep/btnGetAuthCode");
        Do("wait 0.5");
        Do("type View/recoverfirtStep/inputAuthCode " + SmsCode("13800000000"));
        Do("tap View/recoverfirtStep/btnGetNextStep");
        Do("type View/recovernextStep/inputPassIF new12345");
        Do("type View/recovernextStep/inputconfirmPassIF new12345");
        Do("tap View/recovernextStep/btnNextStep");
        // The modify tip becoming active marks the end of the recovery flow.
        Until(() => view.transform.Find("modifyTip").gameObject.activeSelf);

        Assert.Equal(0, Login("13800000000", "new12345"));
        Assert.NotEqual(0, Login("13800000000", "123456"));
        // The back-home button hides the whole widget.
        Do("tap View/btnBackHome");
        Assert.False(view.activeSelf);
    }

    [Fact]
    public void InviteCodeIsCheckedThenSavedWithTheProfile()
    {
        // A user who has entered no code yet.
        CUserInfoManager.instance.m_UserInfo.m_strInvitation = "";
        MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("ACodeWindow", UILAYER.MID);
        Do("wait 0.1");
        // An unknown code is refused with a tip and the window stays open.
        Do("type ACodeWindow/inputcode NOSUCH");
        Do("tap ACodeWindow/btnSure");
        Assert.Contains("tip: Text \"激活码不存在\"", Do("screen"));

        Do("type ACodeWindow/inputcode TEACH2026");
        Do("wait 0.3");
        Do("tap ACodeWindow/btnSure");
        // A code the server accepts closes the window, shows the activation tip and is kept both
        // locally and on the server.
        Until(() => GameObject.Find("ACodeWindow") == null);
        Assert.NotNull(GameObject.Find("MidLayer/ActivateTip"));
        Assert.Equal("TEACH2026", CUserInfoManager.instance.m_UserInfo.m_teacherInviteCode);
        Assert.Equal("TEACH2026", Call(cb => Singleton<PostMgr>.GetInst().GetUserInfo(cb))["data"]["TeacherInviteCode"].ToString());
    }

    /// <summary>
    /// Switches the home page to the user information centre and waits for it to be built; the
    /// tests that start there call this first.
    /// </summary>
    void OpenUserCentre()
    {
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<CHomePageWindow.HomePageWidget>(
            (int)CHomePageWindow.UpdatePage.SwitchPage, CHomePageWindow.HomePageWidget.CUserInfoCenterWidget);
        Do("wait 0.3");
    }

    [Fact]
    public void PhoneNumberChangedWithTheNewPhonesCodeLogsInAndShows()
    {
        OpenUserCentre();
        Do("tap CUserInfoCenterWidget/m_UserInfoWidget/m_btnChangePhoneNum");
        // A get-code click that waits on a phone check that fails frees its button and sends nothing.
        Assert.True(UnityEngine.EventSystems.PointerInput.Type(GameObject.Find("CChangePhoneNumberWindow/m_InputFieldPhoneNumber").GetComponent<InputField>(), "13800000000"));
        Assert.True(UnityEngine.EventSystems.PointerInput.Tap(GameObject.Find("CChangePhoneNumberWindow/m_GetCode")));
        Do("wait 0.3");
        // The button is usable again after the failed check, and the closing check that no SMS
        // went to 13800000000 confirms nothing was sent.
        Assert.True(GameObject.Find("CChangePhoneNumberWindow/m_GetCode").GetComponent<Button>().interactable);
        Do("type CChangePhoneNumberWindow/m_InputFieldPhoneNumber 13811115555");
        Do("tap CChangePhoneNumberWindow/m_GetCode");
        Do("wait 0.3");
        // Saving without a code shows the empty-code message.
        Do("tap CChangePhoneNumberWindow/m_btnSave");
        Assert.Contains("验证码不能为空！", Do("screen"));
        Do("type CChangePhoneNumberWindow/m_InputFieldCode " + SmsCode("13811115555"));
        Do("tap CChangePhoneNumberWindow/m_btnSave");
        Until(() => GameObject.Find("CChangePhoneNumberWindow/m_SucceedWidget") != null);

        // The page shows the new number masked, keeping the first three and last two digits of
        // 13811115555.
        Assert.Contains("m_lbPhoneNumber: Text \"138******55\"", Do("screen"));
        Assert.Equal("13811115555", Call(cb => Singleton<PostMgr>.GetInst().GetUserInfo(cb))["data"]["Phone"].ToString());
        // The changed number logs in with the unchanged seeded password.
        Assert.Equal(0, Login("13811115555", "123456"));
        Assert.DoesNotContain("SMS to 13800000000", console.ToString());
    }

    [Fact]
    public void SavedProfileShowsTheSuccessTipThatClosesOnItsButton()
    {
        OpenUserCentre();
        Do("tap CUserInfoCenterWidget/m_UserInfoWidget/m_btnResetInfo");
        // Reset and then saved unchanged; the success tip opens in the top layer and its close
        // button removes it.
        Do("tap CUserInfoCenterWidget/m_UserInfoWidget/m_btnSave");
        Until(() => GameObject.Find("TopLayer/ChangeUserInfoTipsWidget") != null);
        Assert.Contains("m_lbTips: Text \"修改成功！\"", Do("screen"));
        Do("tap ChangeUserInfoTipsWidget/m_btnClose");
        Assert.Null(GameObject.Find("ChangeUserInfoTipsWidget"));
    }

    [Fact]
    public void LoginTipReturnsOrOpensTheLoginPanel()
    {
        MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("LoginTipsWidget", UILAYER.MID);
        Do("wait 0.1");
        // Return closes the tip without opening the login panel; the login button below closes it
        // and opens the panel.
        Do("tap LoginTipsWidget/m_btnReturn");
        Assert.Null(GameObject.Find("LoginTipsWidget"));
        Assert.Null(GameObject.Find("MidLayer/loginpanel"));

        MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("LoginTipsWidget", UILAYER.MID);
        Do("wait 0.1");
        Do("tap LoginTipsWidget/m_btnLogin");
        Assert.Null(GameObject.Find("LoginTipsWidget"));
        Assert.NotNull(GameObject.Find("MidLayer/loginpanel"));
    }
}
