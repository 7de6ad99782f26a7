/*
 * Starts the program through PlayerHost with a token and an online flag. It then drives the start
 * scene, the home page, the course page and the messages sent by the host and the page, stepping
 * EngineLoop until UI text or raised events show the expected state. StartAtHome has to run before
 * any tap on the home page, because it waits for the featured books to load. Texts returns an
 * empty array when the object does not exist, so a poll does not throw while a screen is still
 * loading. ServerLog reads the request lines the server prints during an action.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The program's start, through the Player's start scene against the server stand-in.
public class StartTests : EngineTest
{
    const string Panels = "Main_H5/UIRoot/PanelLayer/";

    /// <summary>
    /// By default the program signs in with demo-token and is online; one test passes a token the
    /// server does not know.
    /// </summary>
    protected void Start(string token = "demo-token", bool online = true)
    {
        PlayerHost.Start(new PlayerHost.Options { Token = token, DataFolder = DataRoot, Online = online });
    }

    /// <summary>
    /// This Until hides EngineTest.Until. It returns RunUntil's result instead of asserting, and it
    /// takes a time limit. Passing a condition that is never true simply runs frames for that many
    /// seconds.
    /// </summary>
    protected static bool Until(Func<bool> cond, float seconds = 15f)
    {
        return EngineLoop.RunUntil(cond, seconds);
    }

    protected void StartAtHome()
    {
        Start();
        Assert.True(Until(() => Texts(Panels + "HomePagePanel/itemBooksContainer").Contains("地理 七年级上册")));
    }

    protected static string[] Texts(string path)
    {
        GameObject go = GameObject.Find(path);
        return go == null ? new string[0] : go.GetComponentsInChildren<Text>().Select(t => t.text).ToArray();
    }

    protected static string[] ServerLog(Action act)
    {
        var was = Console.Out;
        var log = new StringWriter();
        // The writer is synchronized because the server prints from other threads while frames
        // run. The finally block restores Console even if the action throws.
        Console.SetOut(TextWriter.Synchronized(log));
        try { act(); }
        finally { Console.SetOut(was); }
        return log.ToString().Split('\n');
    }

    [Fact]
    public void ValidTokenOpensHomeWithFeaturedBooks()
    {
        Start();
        Assert.True(Until(() => Texts(Panels + "HomePagePanel/itemBooksContainer").Contains("地理 七年级上册")));
        Assert.Contains("GetToken", string.Join(" ", AndroidHost.Calls));
        Assert.Contains("SetPlatformType", string.Join(" ", AndroidHost.Calls));
        Assert.Equal("demo-token", CUserInfoManager.instance.m_UserInfo.m_Token);
        Assert.Equal("演示学生", CUserInfoManager.instance.m_UserInfo.StrUserName);
        Assert.False(string.IsNullOrEmpty(CUserInfoManager.instance.m_InitializeInfo.m_GradeId));
    }

    [Fact]
    public void UnknownTokenIsClearedAndTheLoadingImageCloses()
    {
        Start("no-such-token");
        // Saves "saved-token" to WBXml.xml after starting with a token the server does not know.
        // Once loading ends, the file must no longer hold it.
        CXMLInfoManager.instance.LoadWBXML(null);
        CXMLInfoManager.instance.UpdateTokenXMLInfo("saved-token");
        // Unity's object-to-bool conversion makes !GameObject.Find true once the loading image no
        // longer exists.
        Assert.True(Until(() => !GameObject.Find("Main_H5/UIRoot/LoadImag")));
        Assert.DoesNotContain("saved-token", File.ReadAllText(Path.Combine(Application.persistentDataPath, "WBXml.xml")));
        Assert.Null(GameObject.Find(Panels + "HomePagePanel"));
    }

    [Fact]
    public void SubjectShortcutOpensCoursePageWithTabsAndBooks()
    {
        StartAtHome();
        Assert.True(PointerInput.Tap(GameObject.Find(Panels + "HomePagePanel/btnGeography")));
        Assert.True(Until(() => Texts(Panels + "CorsePanel/midTabScrollContent").Contains("全部")));
        // Empty labels are dropped, so the first real tab must be 全部.
        string[] tabs = Texts(Panels + "CorsePanel/midTabScrollContent").Where(t => t != "").ToArray();
        Assert.Equal("全部", tabs[0]);
        Assert.Contains("地理", tabs);
        // Geography has two books: an even count, no placeholder cell.
        Assert.True(Until(() => Texts(Panels + "CorsePanel/scrollViewContent/itemBooksContainer").Contains("地理 八年级上册")));
        Assert.False(GameObject.Find(Panels + "CorsePanel/scrollViewContent/itemBooksContainer/itemPlaceholder"));
        // A subject with no books empties the grid.
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(1001, 99);
        Assert.True(Until(() => !Texts(Panels + "CorsePanel/scrollViewContent/itemBooksContainer").Contains("地理 八年级上册")));
        // A later visit through another shortcut selects that subject and lists its books.
        PointerInput.Tap(GameObject.Find(Panels + "CorsePanel/btnBack"));
        Assert.True(PointerInput.Tap(GameObject.Find(Panels + "HomePagePanel/btnScience")));
        Assert.True(Until(() => Texts(Panels + "CorsePanel/scrollViewContent/itemBooksContainer").Contains("科学 八年级上册")));
    }

    [Fact]
    public void OddBookCountAddsThePlaceholderCell()
    {
        StartAtHome();
        PointerInput.Tap(GameObject.Find(Panels + "HomePagePanel/btnSports"));
        // The found object converts to bool, so this waits until the placeholder cell exists.
        Assert.True(Until(() => GameObject.Find(Panels + "CorsePanel/scrollViewContent/itemBooksContainer/itemPlaceholder")));
    }

    [Fact]
    public void OpenKPointOnlineOpensThePointAndClosesTheLoadingImage()
    {
        StartAtHome();
        int opened = 0;
        // The listener records the point id passed with the open-window event. SendMessage
        // OpenKPoint with "10001" must raise it with 10001 and close the loading image.
        Singleton<EventMgr>.GetInst().AddEventListener<int>(EventDefine.Event_OpenKnowledgePointWindow, kid => opened = kid);
        GameObject.Find("StartLoading").SendMessage("OpenKPoint", "10001");
        Assert.True(Until(() => opened == 10001 && !GameObject.Find("Main_H5/UIRoot/LoadImag")));
        Assert.Equal(10001, CUserInfoManager.instance.m_CurrKID);
    }

    [Fact]
    public void OpenKPointOfflineShowsTheNetworkTip()
    {
        StartAtHome();
        // Reachability is cut before the message. Half a second of frames lets the tip appear, and
        // only a Text that is active in the hierarchy counts.
        Application.internetReachability = NetworkReachability.NotReachable;
        GameObject.Find("StartLoading").SendMessage("OpenKPoint", "10001");
        EngineLoop.RunFor(0.5f);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<Text>(), t => t.text == "请检查网络" && t.gameObject.activeInHierarchy);
    }

    [Fact]
    public void PauseAndResumePostOnlineTime()
    {
        StartAtHome();
        string[] log = ServerLog(() =>
        {
            // Pausing must post EndOnline and resuming must post StartOnline. The check needs
            // StartOnline to come after EndOnline in the log.
            EngineLoop.ApplicationPause(true);
            Until(() => false, 0.8f);
            EngineLoop.ApplicationPause(false);
            Until(() => false, 1.5f);
        });
        int end = Array.FindIndex(log, l => l.Contains("User/EndOnline"));
        int start = Array.FindIndex(log, l => l.Contains("User/StartOnline"));
        Assert.True(end >= 0 && start > end, string.Join("\n", log));
    }

    [Fact]
    public void HostAndPageMessagesSetTheTokenOpenPointsAndCleanTheCache()
    {
        StartAtHome();
        var opened = new System.Collections.Generic.List<int>();
        Singleton<EventMgr>.GetInst().AddEventListener<int>(EventDefine.Event_OpenKnowledgePointWindow, kid => opened.Add(kid));
        // SetToken and OpenKPoint go to Main_H5, and GetCurrBookID goes to StartLoading. The book
        // id is parsed from the string into m_CurrBID.
        GameObject.Find("Main_H5").SendMessage("SetToken", "h5-token");
        Assert.Equal("h5-token", CUserInfoManager.instance.m_UserInfo.m_Token);
        GameObject.Find("Main_H5").SendMessage("OpenKPoint", "10021");
        GameObject.Find("StartLoading").SendMessage("GetCurrBookID", "1002");
        Assert.True(Until(() => opened.Contains(10021)));
        Assert.Equal(1002, CUserInfoManager.instance.m_CurrBID);

        // The iOS page (UniWebView) sends its messages as uniwebview:// URLs.
        var page = EngineLoop.Roots.First(r => r.name == "OpenURL_H5").GetComponent<OpenURL_H5>();
        page.OpenUrl();
        var view = page.GetComponent<UniWebView>();
        view.MessageReceived("uniwebview://enterknowledgepoint?token=demo-token&client=c1&kid=10001&bookid=1001");
        Assert.True(Until(() => opened.Contains(10001)));
        Assert.Equal("demo-token", CUserInfoManager.instance.m_UserInfo.m_Token);
        Assert.Equal(1001, CUserInfoManager.instance.m_CurrBID);
        string bundle = Path.Combine(Application.persistentDataPath, "kp.unity3d");
        File.WriteAllBytes(bundle, new byte[10]);
        view.MessageReceived("uniwebview://cleancache");
        Assert.False(File.Exists(bundle));
    }

    [Fact]
    public void UITestStartOpensItsPanelsThroughPanelManage()
    {
        // This test does not go through PlayerHost. It installs the loop, instantiates PanelManage
        // from Resources and steps one frame after each action so the new objects start.
        EngineLoop.Install();
        UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/PanelManage"));
        EngineLoop.Step(0.02f);
        PanelManage.Instance.OpenPanel("UITestStart");
        EngineLoop.Step(0.02f);
        var start = UnityEngine.Object.FindObjectOfType<UITestStart>();
        PointerInput.Tap(start.btn_Tips.gameObject);
        Assert.NotNull(GameObject.Find("PayDefaetTipWindow(Clone)"));
        // The tips window must close by itself within the 3.2 seconds run here in 0.1 s steps.
        EngineLoop.RunFor(3.2f, 0.1f);
        Assert.Null(GameObject.Find("PayDefaetTipWindow(Clone)"));
        PointerInput.Tap(start.btn_Start.gameObject);
        EngineLoop.Step(0.02f);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<UserPanel>());
    }
}
