// Settings, help, feedback, app update, form download and date range, from the start (PlayerHost against the
// server stand-in on loopback); screens that nothing in the program opens are opened by a host message to UIMgr.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : EngineTest
{
    /// <summary>
    /// Collects all Console output for the test; assertions search it for request lines such as
    /// POST /User/SetStyle, for the text of each submitted feedback, and for the printed SMS code.
    /// </summary>
    readonly StringWriter console = new StringWriter();
    /// <summary>
    /// Keeps the Console writer that was active before this test, so Dispose can put it back.
    /// </summary>
    readonly TextWriter oldOut = Console.Out;

    /// <summary>
    /// The base constructor runs first and resets the singletons, the engine loop and the data
    /// root. Console is then redirected before PlayerHost.Start, so requests made during start-up
    /// also land in the buffer. The one-second wait lets start-up finish before any test taps.
    /// </summary>
    public SettingsTests()
    {
        Console.SetOut(console);
        PlayerHost.Start(new PlayerHost.Options { DataFolder = DataRoot });
        Do("wait 1");
    }

    public override void Dispose()
    {
        // Console is restored before the base Dispose stops the server and deletes the data
        // folder, so later output no longer goes into this instance's buffer.
        Console.SetOut(oldOut);
        base.Dispose();
    }

    [Fact]
    public void SettingsTurnVoiceOffClearTheCacheAndSaveAStyle()
    {
        // Puts a file with the bundle extension in the persistent data folder, so the clean button
        // has something to delete; the test only checks that it is gone afterwards.
        string bundle = Path.Combine(Application.persistentDataPath, "kp10001.unity3d");
        File.WriteAllText(bundle, "bundle");
        Do("send UIMgr PushPanel SettingPanel");
        // The assertion expects a single tap on the voice toggle to leave IsOpenVoice false.
        Do("tap SettingPanel/click");
        Assert.False(CUserInfoManager.instance.IsOpenVoice);
        Do("tap SettingPanel/btnClean");
        Assert.False(File.Exists(bundle));
        Assert.Contains("缓存清除完成", Do("screen"));

        // SystemWidget shows the current style as a label, and the style dropdown only takes input
        // after btnModify switches the widget to edit mode.
        Do("send UIMgr PushPanel SystemWidget");
        Assert.Contains("UI风格：风格一", Do("screen"));
        Do("tap SystemWidget/btnModify");
        Do("tap SystemWidget/styleDropdown/m_btnOpenRPList");
        // Picks the dropdown item at this path, which the assertions expect to be 风格一. The label
        // therefore reads the same after saving, but the save must still post SetStyle and store
        // the style on the user's settings.
        Do("tap SystemWidget/styleDropdown/m_Dropdown/m_DropdownItemGrid/DropdownItem/m_Toggle");
        Do("tap SystemWidget/btnSave");
        Assert.Contains("UI风格：风格一", Do("screen"));
        Assert.Equal("风格一", CUserInfoManager.instance.m_Settinginfo.style);
        Assert.Contains("POST /User/SetStyle", console.ToString());
        CUserInfoManager.instance.m_Settinginfo.style = "0";
    }

    [Fact]
    public void HelpOpensOnTheRaisedQuestionAndItsTabsShowTheVersionNotes()
    {
        // As the registration and payment screens ask for help.
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(1104, HelpWidget.HelpWidgetQuestionInfo.WhatIsCode);
        string screen = Do("screen");
        Assert.Contains("什么是邀请码？", screen);
        Assert.Contains("m_helpCodeWidget", screen);
        Assert.DoesNotContain("m_MycodeGO", screen);
        // Switching to the version-update tab replaces the question content, so the version notes
        // appear and m_WhatIsCode must be gone.
        Do("tap HelpWidget/Tabs/m_tgVersionUpdate");
        screen = Do("screen");
        Assert.Contains("更新公告", screen);
        Assert.Contains("1.0.5 版本更新", screen);
        Assert.DoesNotContain("m_WhatIsCode", screen);
    }

    [Fact]
    public void UserHelpRecordsItsViewAndAboutUsUnderlinesThePrivacyLink()
    {
        Do("send UIMgr PushPanel UserHelpPanel");
        Do("tap UserHelpPanel/btnPay");
        // Half a second of frames lets the payment answer open before the screen is read.
        Do("wait 0.5");
        Assert.Contains("支付问题解答", Do("screen"));
        // Opening the answer starts a data record, so StartRecordId is above zero. Ending that
        // record through the server must reply with code 0.
        DataRecordPoint records = Singleton<DataRecordPoint>.GetInst();
        int id = records.StartRecordId;
        Assert.True(id > 0);
        Assert.Equal(0, (int)Call(cb => records.EndRecord(id, cb))["code"]);
        Do("tap UserHelpPanel/btnBack");
        Assert.DoesNotContain("支付问题解答", Do("screen"));

        Do("send UIMgr PushPanel UserAboutUSPanel");
        // The regex expects the underline node's text to be made of one or more underscores.
        Assert.Matches("URL_UderLine: Text \"_+\"", Do("screen"));
        Do("tap UserAboutUSPanel/btnPolicy");
        // The policy button shows policyGo by scaling it to one on every axis.
        Assert.Equal(Vector3.one, GameObject.Find("UserAboutUSPanel/policyGo").transform.localScale);
    }

    [Fact]
    public void FeedbackIsRefusedWhenEmptyAndKeptWhenWritten()
    {
        Do("send UIMgr PushPanel FeedBackWidget");
        // With nothing typed, submit gives the fill-in prompt.
        Do("tap FeedBackWidget/btnSubmit");
        Assert.Contains("请填写反馈内容", Do("screen"));
        // The type command writes into the input fields directly, with no keyboard involved.
        Do("type FeedBackWidget/contactWayIF 13800000000");
        Do("type FeedBackWidget/FeedbackIF 希望增加更多实验");
        Do("tap FeedBackWidget/btnSubmit");
        Assert.Contains("提交成功，感谢您的反馈", Do("screen"));

        // The trial's feedback screen sends what the keyboard entered; the server refuses an empty text.
        Do("send UIMgr PushPanel UserFeedBackPanel");
        Do("tap UserFeedBackPanel/btnSubmit");
        Assert.Contains("反馈内容不能为空", Do("screen"));
        // These fields take their text from CustomInput. Tapping a field's Text selects that
        // field, and Submit then delivers the string to it, so each tap must come right before its
        // own Submit.
        Do("tap UserFeedBackPanel/inputFieldContactWay/Text");
        CustomInput.Submit("13900000000");
        Do("tap UserFeedBackPanel/inputFieldFeedBack/Text");
        CustomInput.Submit("页面加载慢");
        Do("tap UserFeedBackPanel/btnSubmit");
        Assert.Contains("提交成功", Do("screen"));

        // FeedBackTipsWidget is opened through UIMgr on the mid layer. Sending its details closes
        // the widget.
        MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("FeedBackTipsWidget", UILAYER.MID);
        Do("type FeedBackTipsWidget/m_Widget/m_FeedbackDetails 很好用");
        Do("tap FeedBackTipsWidget/m_Widget/m_btnFeedBack");
        Assert.DoesNotContain("FeedBackTipsWidget", Do("screen"));
        // The server's echo tags each entry: both feedback panels post under (0) and the tips
        // widget under (trial). The line for the second panel must also carry the contact entered
        // through CustomInput.
        string log = console.ToString();
        Assert.Contains("(0): 希望增加更多实验", log);
        Assert.Contains("(0): 页面加载慢, contact 13900000000", log);
        Assert.Contains("(trial): 很好用", log);
    }

    [Fact]
    public void AppUpdateShowsTheVersionDownloadsThePackageAndAsksTheHostToInstall()
    {
        // The version reply is stored on CGameManager, where the update widget reads it.
        // VERSION_NEW comes from data.Version, and it becomes the heading the screen must show.
        JsonData version = Call(cb => Singleton<PostMgr>.GetInst().GetVersionInfo(cb));
        CGameManager.instance.versionInfoData = version;
        CGameManager.instance.VERSION_NEW = version["data"]["Version"].ToString();
        // The package URL is served under res/app. The download is expected under
        // persistentDataPath with the same file name, which is what the path check below reads.
        CUserInfoManager.instance.m_LoadAppPath = PlayerHost.ServerUrl + "res/app/textbook-1.0.5.apk";
        MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("CUpdateAppWidget", UILAYER.MID);
        Assert.Contains("1.0.5 版本更新", Do("screen"));
        Do("tap CUpdateAppWidget/m_btnUpdate");
        // One second of frames lets the download finish and the install request reach the host.
        Do("wait 1");
        string apk = Path.Combine(Application.persistentDataPath, "textbook-1.0.5.apk");
        Assert.StartsWith("APK stand-in", File.ReadAllText(apk));
        // AndroidHost.Calls records each call made to the Android host. An entry starting with
        // install( and naming the file shows that installation was requested for the saved
        // package.
        Assert.Contains(AndroidHost.Calls, c => c.StartsWith("install(") && c.Contains("textbook-1.0.5.apk"));

        // A package the server doesn't have is neither saved nor installed, and Update comes back.
        CUserInfoManager.instance.m_LoadAppPath = PlayerHost.ServerUrl + "res/app/textbook-9.9.9.apk";
        MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("CUpdateAppWidget", UILAYER.MID);
        // The short wait lets the reopened widget build before Update is tapped.
        Do("wait 0.1");
        Do("tap CUpdateAppWidget/m_btnUpdate");
        Do("wait 1");
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "textbook-9.9.9.apk")));
        Assert.DoesNotContain(AndroidHost.Calls, c => c.Contains("textbook-9.9.9.apk"));
        // After the failed download, the Update button must be on screen again.
        Assert.Contains("m_btnUpdate", Do("screen"));
    }

    [Fact]
    public void DownLoadTableNeedsTheWindowsSaveDialogAndDownloadsTheForm()
    {
        // DownLoadTable is built by hand and given a button. The short wait lets its start-up
        // attach the click handler.
        DownLoadTable table = new GameObject("DownLoadTable").AddComponent<DownLoadTable>();
        table.btndownLoad = new GameObject("btndownLoad").AddComponent<Button>();
        Do("wait 0.1");
        // The click needs the native Windows save-dialog library. Where that library cannot be
        // loaded, the DllNotFoundException comes out through Invoke.
        Assert.Throws<DllNotFoundException>(() => table.btndownLoad.onClick.Invoke());

        string saveAs = Path.Combine(DataRoot, "form");
        // The private DownLoad coroutine is reached by reflection, which skips the dialog. It
        // takes a URL and a save path, and the file is written at that path plus ".docx".
        MethodInfo download = typeof(DownLoadTable).GetMethod("DownLoad", BindingFlags.NonPublic | BindingFlags.Instance);
        table.StartCoroutine((IEnumerator)download.Invoke(table, new object[] { PlayerHost.ServerUrl + "res/template/application-form.docx", saveAs }));
        Do("wait 1");
        Assert.StartsWith("DOCX stand-in", File.ReadAllText(saveAs + ".docx"));
    }

    [Fact]
    public void DateRangeKeepsTheStartOnOrBeforeTheEnd()
    {
        Do("send UIMgr PushPanel ChooseTimeWidget");
        // The end date is picked first (day 10) and then the start as day 15, which lies after it.
        // The widget is expected to pull the start back, so both buttons read day 10.
        Do("tap ChooseTimeWidget/m_btnChooseEndTime");
        PickDay(10);
        Do("tap ChooseTimeWidget/m_btnChooseStartTime");
        PickDay(15);
        DateTime today = DateTime.Today;
        // Dates are written year-month-day without zero padding; for example, month 3 of year Y
        // gives "Y-3-10".
        string day10 = string.Format("{0}-{1}-10", today.Year, today.Month);
        Assert.Contains(day10, GameObject.Find("ChooseTimeWidget/m_btnChooseStartTime").GetComponent<Text>().text);
        Assert.Contains(day10, GameObject.Find("ChooseTimeWidget/m_btnChooseEndTime").GetComponent<Text>().text);

        // A month shows six weeks; a month starting on Sunday (February 2026) gets a whole week before it.
        var days = GameObject.Find("ChooseTimeWidget").GetComponentInChildren<CalendarWidget>(true).Days(new DateTime(2026, 2, 1));
        Assert.Equal(42, days.Count);
        Assert.Equal(new DateTime(2026, 1, 25), days[0]);
    }

    /// <summary>
    /// Finds the interactable DayItem whose label is the day number and taps it. It waits before
    /// the tap so the calendar is built and after the tap so the choice is applied. First throws if
    /// no enabled item matches.
    /// </summary>
    static void PickDay(int day)
    {
        Do("wait 0.1");
        DayItem item = GameObject.Find("ChooseTimeWidget/m_CalendarWidget/m_DayLayout").GetComponentsInChildren<DayItem>()
            .First(d => d.m_btnChoose.interactable && d.m_lbDayTips.text == day.ToString());
        Assert.True(UnityEngine.EventSystems.PointerInput.Tap(item.m_btnChoose.gameObject));
        Do("wait 0.1");
    }

    [Fact]
    public void ProfileSavesFieldsAndListChoicesAndGoesBackToTheUserPage()
    {
        // The locked history book's prompt sends a student with no school to the profile.
        Do("tap btnHistory");
        // Books load asynchronously, so the test waits for the history book's name before tapping
        // its button.
        Until(() => GameObject.Find("itemBooksContainer/ItemBook/bookName")?.GetComponent<Text>().text == "历史 七年级上册");
        Do("tap itemBooksContainer/ItemBook/button");
        // The locked book opens PayTipWindow, whose complete-info button leads to AccountPanel.
        Until(() => GameObject.Find("PayTipWindow/m_btnCompleteUInfo") != null);
        Do("tap PayTipWindow/m_btnCompleteUInfo");
        Do("tap AccountPanel/btnName");
        // Saving an empty name puts the error into msgTip, the same Text that reports every later
        // save.
        Do("tap AccountPanel/modifyPanel/btnSave");
        Text tip = GameObject.Find("AccountPanel/modifyPanel/msgTip/m_lbMsg").GetComponent<Text>();
        Assert.Equal("名字不能为空", tip.text);
        Type("UPDATE_NAME/inputName", "王小明");
        Do("tap AccountPanel/modifyPanel/btnSave");
        Assert.Equal("修改成功", tip.text);
        // A refused save keeps the user's info as it was, through the next edit too.
        string token = CUserInfoManager.instance.m_UserInfo.m_Token;
        CUserInfoManager.instance.m_UserInfo.m_Token = "";
        Type("UPDATE_NAME/inputName", "李四");
        Do("tap AccountPanel/modifyPanel/btnSave");
        Assert.Equal("保存失败", tip.text);
        Type("UPDATE_NAME/inputName", "张三");
        Do("tap AccountPanel/modifyPanel/btnSave");
        CUserInfoManager.instance.m_UserInfo.m_Token = token;
        Do("tap AccountPanel/modifyPanel/btnBack");
        Assert.Equal("王小明", GameObject.Find("AccountPanel/textName").GetComponent<Text>().text);

        Do("tap AccountPanel/btnPassward");
        // A wrong old password gives the error text. The same form with the correct old password
        // then succeeds and posts UpdateUserInfo.
        Type("UPDATE_PASS/inputOldPass", "654321");
        Type("UPDATE_PASS/inputNewPass", "abcdef");
        Type("UPDATE_PASS/inputNewConPass", "abcdef");
        Do("tap AccountPanel/modifyPanel/btnSave");
        Assert.Equal("原密码错误", tip.text);
        Type("UPDATE_PASS/inputOldPass", "123456");
        Do("tap AccountPanel/modifyPanel/btnSave");
        Assert.Equal("密码修改成功", tip.text);
        Assert.Contains("POST /User/UpdateUserInfo", console.ToString());

        // The new phone's code, typed in its own field, changes the phone.
        Do("tap AccountPanel/btnPhone");
        Type("UPDATE_PHONE/inputNewPhone", "13811112222");
        Do("tap UPDATE_PHONE/btnGetCode");
        // Waits until the server prints the SMS line for the new phone. SmsCode then takes the
        // last code printed for that phone from the log.
        Until(() => console.ToString().Contains("SMS to 13811112222"));
        Do("wait 0.2");
        Type("UPDATE_PHONE/inputNewPhoneCode", SmsCode(console.ToString(), "13811112222"));
        Do("tap AccountPanel/modifyPanel/btnSave");
        Assert.Equal("修改成功", tip.text);
        Assert.Equal("13811112222", CUserInfoManager.instance.m_UserInfo.StrPhoneNumber);
        Do("tap AccountPanel/modifyPanel/btnBack");

        // The lists open from their labels (the view's stored OnClick calls): a grade, then a province and its city.
        Do("tap AccountPanel/btnGrade");
        // Tapping the label opens the grade list. The test waits until cellObject1's label is
        // loaded before tapping that cell's button.
        Do("tap UPDATE_GRADE/textGrade");
        Until(() => GameObject.Find("gradeController/cellObject1/label")?.GetComponent<Text>().text == "八年级");
        Do("tap gradeController/cellObject1/button");
        Do("tap AccountPanel/modifyPanel/btnSave");
        Assert.Equal("修改成功", tip.text);
        Do("tap AccountPanel/modifyPanel/btnBack");
        Assert.Equal("八年级", GameObject.Find("AccountPanel/textGrade").GetComponent<Text>().text);
        Do("tap AccountPanel/btnSchool");
        Do("tap UPDATE_SCHOOL/textProvince");
        Until(() => GameObject.Find("provinceListGo/cellObject0/label")?.GetComponent<Text>().text == "浙江省");
        Do("tap provinceListGo/cellObject0/button");
        Do("tap UPDATE_SCHOOL/textCity");
        // Waiting on cellObject1 shows that the city list has loaded for the chosen province.
        // cellObject0 is then chosen, and both the city label and the stored city code reflect
        // that first entry.
        Until(() => GameObject.Find("cityController/cellObject1/label")?.GetComponent<Text>().text == "宁波市");
        Do("tap cityController/cellObject0/button");
        Assert.Equal("杭州市", GameObject.Find("UPDATE_SCHOOL/textCity").GetComponent<Text>().text);
        Do("tap AccountPanel/modifyPanel/btnSave");
        Assert.Equal("330100", CUserInfoManager.instance.m_UserInfo.m_strCityCdoe);

        // 返回 goes to the user page.
        Do("tap AccountPanel/modifyPanel/btnBack");
        // Back from the profile must make UserPanel active in PanelLayer.
        Do("tap AccountPanel/btnBack");
        Assert.True(GameObject.Find("PanelLayer/UserPanel").activeInHierarchy);
    }

    // Typing into a field of the profile's edit form (no frames needed).
    static void Type(string field, string text)
    {
        // PointerInput.Type returns whether the field accepted the text; the assertion fails the
        // test if it did not.
        Assert.True(UnityEngine.EventSystems.PointerInput.Type(GameObject.Find("AccountPanel/modifyPanel/" + field).GetComponent<InputField>(), text));
    }

    [Fact]
    public void MessagesBackOpensTheUserPage()
    {
        Do("send UIMgr PushPanel UserMsgPanel");
        Do("tap UserMsgPanel/btnBack");
        Assert.True(GameObject.Find("PanelLayer/UserPanel").activeInHierarchy);
    }

    [Fact]
    public void ChosenResolutionIsShownAndAppliedOnSave()
    {
        Do("send UIMgr PushPanel SystemWidget");
        Do("tap SystemWidget/btnModify");
        // A desktop monitor's modes, smallest first (the stand-in device reports only its own); all are offered, largest first.
        ScreenDropdown dropdown = GameObject.Find("SystemWidget/screenDropdown").GetComponent<ScreenDropdown>();
        // The private resolutions array is replaced by reflection with three modes given smallest
        // first. The dropdown lists them largest first, so items[1] is 1600X900.
        typeof(ScreenDropdown).GetField("resolutions", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(dropdown,
            new[] { new Resolution { width = 1280, height = 720 }, new Resolution { width = 1600, height = 900 }, new Resolution { width = 1920, height = 1017 } });
        Do("tap SystemWidget/screenDropdown/m_btnOpenRPList");
        DropdownItem[] items = dropdown.m_DropdownItemGrid.GetComponentsInChildren<DropdownItem>();
        Assert.Equal(new[] { "1920X1017", "1600X900", "1280X720" }, items.Select(i => i.m_lbText.text));
        // Choosing an item sets the label and closes the list. Save then applies the choice to
        // Screen and shows it in the widget text.
        Assert.True(UnityEngine.EventSystems.PointerInput.Tap(items[1].m_Toggle.gameObject));
        Assert.Equal("1600X900", dropdown.m_lbSchoolName.text);
        Assert.False(dropdown.m_Dropdown.activeSelf);
        Do("tap SystemWidget/btnSave");
        Assert.Equal(new[] { 1600, 900 }, new[] { Screen.width, Screen.height });
        Assert.Contains("当前分辨率：1600X900", Do("screen"));
    }

    [Fact]
    public void ServerRefusesEmptyFeedbackAndAStyleWithoutSignIn()
    {
        PostMgr post = Singleton<PostMgr>.GetInst();
        // A text of a single space is refused with a nonzero code. With the token cleared,
        // SetStyle replies with code 2.
        Assert.NotEqual(0, (int)Call(cb => post.GetSubmitComment("1", " ", cb))["code"]);
        CUserInfoManager.instance.m_UserInfo.m_Token = "";
        Assert.Equal(2, (int)Call(cb => post.SetStyle("风格二", cb))["code"]);
    }
}
