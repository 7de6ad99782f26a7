// Books, catalogue, search, learning records and collections from the start (PlayerHost against the server stand-in
// on loopback), then the rules they rest on.
using System;
using System.IO;
using System.Reflection;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test gets a new instance, so the constructor starts the player and listens for opened
/// points afresh, and Dispose undoes both in reverse order.
/// </summary>
public class HomeTests : EngineTest
{
    /// <summary>
    /// Kept so Dispose can put back whatever writer the console had before the constructor replaced
    /// it.
    /// </summary>
    readonly TextWriter oldOut = Console.Out;
    /// <summary>
    /// Holds the id last raised through event 3001; -1 means no point was opened, which the
    /// pay-prompt test asserts.
    /// </summary>
    int opened = -1;

    public HomeTests()
    {
        // Output is redirected before the player starts, so startup logging also goes into the
        // discarded StringWriter.
        Console.SetOut(new StringWriter());
        PlayerHost.Start(new PlayerHost.Options { DataFolder = DataRoot });
        // Lets the player finish starting before the listener is added and before any test taps
        // the screen.
        Do("wait 1");
        Singleton<EventMgr>.GetInst().AddEventListener<int>(3001, OnOpen);
    }

    public override void Dispose()
    {
        // Removes the same OnOpen handler added in the constructor, so a later test's instance is
        // not fed by this one.
        Singleton<EventMgr>.GetInst().RemoveEventListener<int>(3001, OnOpen);
        Console.SetOut(oldOut);
        base.Dispose();
    }

    void OnOpen(int kid) { opened = kid; }

    static PostMgr Post { get { return Singleton<PostMgr>.GetInst(); } }

    /// <summary>
    /// Sets the current book before the panel is pushed, so the panel finds that book when it
    /// builds; the one-second wait lets its requests come back before the caller reads the screen.
    /// </summary>
    static void Push(string panel, int bid)
    {
        CUserInfoManager.instance.m_CurrBID = bid;
        MonoSingleton<UIMgr>.GetInst().PushPanel(panel);
        Do("wait 1");
    }

    /// <summary>
    /// Calls a non-public instance method by name; a wrong name makes GetMethod return null and the
    /// call throw, and an overloaded name makes GetMethod throw an ambiguity error.
    /// </summary>
    static T Invoke<T>(object target, string method, params object[] args)
    {
        return (T)target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
    }

    [Fact]
    public void HomeBookOpensBookPanelWhoseLessonListsPointsAndAFreePointOpens()
    {
        Do("tap itemBooksContainer/itemBook(Clone)/button");
        Do("wait 1");
        string intro = Do("screen");
        Assert.Contains("m_BookName: Text \"地理 七年级上册\"", intro);
        // With no buy button on the intro tab, this book is treated as owned.
        Assert.DoesNotContain("m_btnBuyBook", intro);
        Do("tap BookPanel/Tabs/m_ContentTog");
        Do("wait 1");
        string catalogue = Do("screen");
        Assert.Contains("m_lbScetionName: Text \"第一章\"", catalogue);
        Assert.Contains("m_lbPointName: Text \"地球的形状\"", catalogue);
        // The first lesson's point is listed and another point is not, which pins down which part
        // of the catalogue starts expanded.
        Assert.DoesNotContain("m_lbPointName: Text \"地球的自转\"", catalogue);
        // The first tap on the lesson collapses it and hides its point; the next tap expands it
        // again, so the point button exists to be tapped.
        Do("tap BookPanel/m_Content/contentGo/m_Grid/ScetionItem/m_Grid/m_LessonItem(Clone)/m_btnLesson");
        Assert.DoesNotContain("地球的形状", Do("screen"));
        Do("tap BookPanel/m_Content/contentGo/m_Grid/ScetionItem/m_Grid/m_LessonItem(Clone)/m_btnLesson");
        Do("tap BookPanel/m_Content/contentGo/m_Grid/ScetionItem/m_Grid/m_PointItem(Clone)/m_btnPoint");
        // No wait precedes this check, so the tap raises event 3001 with the point id in the same
        // call.
        Assert.Equal(10001, opened);
        // The point's window takes its name, and the server records the point as read.
        Until(() => Do("screen").Contains("txKnowlegaeName: Text \"地球的形状\""));
        // The path data[0].Children[0].Children[0] goes section, then lesson, then point, the same
        // nesting the directory JSON uses in the book-panel test below.
        Until(() => (bool)Call(cb => Post.GetBookDir(1001, cb))["data"][0]["Children"][0]["Children"][0]["IsRead"]);
    }

    [Fact]
    public void LockedPointOfAnUnboughtBookOpensThePayPromptAndBuyerSeesNoBuyBar()
    {
        // Book 1002 is not bought, so its catalogue shows the buy button.
        Push("BookPanel", 1002);
        Do("tap BookPanel/Tabs/m_ContentTog");
        Do("wait 1");
        Assert.Contains("m_btnBuyBook", Do("screen"));
        // The third child of the first section's grid is the locked point; the next assert checks
        // its name before tapping it.
        GameObject point = GameObject.Find("m_Grid/ScetionItem/m_Grid").transform.GetChild(2).gameObject;
        Assert.Equal("行政区划", point.GetComponent<LPointItem>().m_lbPointName.text);
        PointerInput.Tap(point.GetComponent<LPointItem>().m_btnPoint.gameObject);
        Do("wait 0.5");
        // The locked point shows the pay prompt on the top layer, and opened stays -1 because
        // event 3001 is never raised.
        Assert.NotNull(GameObject.Find("TopLayer/PayTipWindow"));
        Assert.Equal(-1, opened);

        // An activation (event 1201) reloads the shown book's catalogue, so its locked point opens.
        Push("BookPanel", 1003);
        Do("tap BookPanel/Tabs/m_ContentTog");
        Do("wait 1");
        // Before activation, the third child of book 1003 is still locked.
        Assert.True(GameObject.Find("m_Grid/ScetionItem/m_Grid").transform.GetChild(2).GetComponent<LPointItem>().m_KnowledgeInfo.m_IsLOCK);
        // Activating on the server returns code 0 here; the panel does not see that until told.
        Assert.Equal(0, int.Parse(Call(cb => Post.BookActivate("1003", "ACT-1003-0001", cb))["code"].ToString()));
        // Raising sync event 1201 makes the shown panel reload the book's catalogue.
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(1201);
        Do("wait 1");
        // The item is looked up again because the reload rebuilds the grid, and the earlier
        // reference may belong to a destroyed item.
        point = GameObject.Find("m_Grid/ScetionItem/m_Grid").transform.GetChild(2).gameObject;
        Assert.Equal("北京人", point.GetComponent<LPointItem>().m_lbPointName.text);
        Assert.False(point.GetComponent<LPointItem>().m_KnowledgeInfo.m_IsLOCK);
    }

    [Fact]
    public void DirectoryWrapsPreviousAndNextAndTimesTheReadingSession()
    {
        // Book, point and style are set before the window is created, so it loads point 10001 of
        // book 1001.
        CUserInfoManager.instance.m_CurrBID = 1001;
        CUserInfoManager.instance.m_CurrKID = 10001;
        CUserInfoManager.instance.m_Settinginfo.style = "1";
        var window = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/CKnowledgePointWindow")).GetComponent<CKnowledgePointWindow>();
        Do("wait 1");
        NavWidget nav = window.BottomNavWidget;
        Assert.NotEmpty(CUserInfoManager.instance.m_UserInfo.m_guID);
        // 10001 is the first point, so "previous" wraps round to the last point, while "next" is
        // the second point.
        Assert.Equal("上一篇： 地球的公转", nav.m_btnPrePoint.GetComponent<Text>().text);
        Assert.Equal("下一篇： 经纬网", nav.m_btnNextPoint.GetComponent<Text>().text);
        // Opening the window started a reading session, so the learning progress already names
        // 10001 as its last node.
        JsonData progress = Call(cb => Post.GetLearnProgress(cb));
        Assert.Equal("10001", progress["data"][0]["LastNode"]["Id"].ToString());
        PointerInput.Tap(nav.m_btnNextPoint.gameObject);
        Assert.Equal(10002, opened);
        PointerInput.Tap(nav.m_btnPrePoint.gameObject);
        // Next opens 10002, and previous wraps to 10004, the book's last point.
        Assert.Equal(10004, opened);

        // The favourite button: 10001 is a seeded favourite, so a tap cancels it and a second adds it back.
        PointerInput.Tap(nav.shareWidget.btnCollect.gameObject);
        Do("wait 0.5");
        // The tip label reports the cancelled favourite; after the second tap it reports the
        // favourite added again.
        Assert.Equal("已取消收藏", nav.shareWidget.loadError.m_lbTips.text);
        PointerInput.Tap(nav.shareWidget.btnCollect.gameObject);
        Do("wait 0.5");
        Assert.Equal("已收藏", nav.shareWidget.loadError.m_lbTips.text);
    }

    [Fact]
    public void SearchSuggestsOpensAPickAndShowsNotFoundWithoutHits()
    {
        Do("tap HomePagePanel/btnSearch");
        // A keyword with no match shows the not-found tip once the search button is pressed.
        Do("type Search/m_SearchInputField 没有这个词");
        Do("tap Search/m_btnSearch");
        Do("wait 0.5");
        Assert.Contains("m_lbNullTips: Text \"没有匹配到结果哦~请试试其他关键词~\"", Do("screen"));
        // Typing alone, with no button press, brings up suggestions after half a second.
        Do("type Search/m_SearchInputField 经");
        Do("wait 0.5");
        string screen = Do("screen");
        Assert.Contains("m_lbKeyName: Text \"经纬网\"", screen);
        Do("tap m_SearchPointGrid/m_searchItem(Clone)/m_btnItem");
        Assert.Equal(10002, opened);
        // Opening a suggestion also makes that point's book (1001) the current one.
        Assert.Equal(1001, CUserInfoManager.instance.m_CurrBID);
    }

    [Fact]
    public void LearningRecordsListProgressAndLastPointAndOpenIt()
    {
        // Starts a reading session on 10002, so the record shows it as the last point read.
        Call(cb => Post.ReadNodeStart("", "g", "10002", cb));
        // No book id is needed here; tapping the record sets book 1001 itself, as the last assert
        // checks.
        Push("StudyCenterPanel", 0);
        string screen = Do("screen");
        Assert.Contains("m_lbBookName: Text \"地理 七年级上册\"", screen);
        Assert.Contains("m_lbProgress: Text \"25%\"", screen);
        Assert.Contains("m_KPName: Text \"经纬网\"", screen);
        Do("tap m_LearnBookItemGrid/LearnItem/m_btnBook");
        Assert.Equal(10002, opened);
        Assert.Equal(1001, CUserInfoManager.instance.m_CurrBID);
    }

    [Fact]
    public void UserCentreTabListsRecordsAndFavouritesAndRemovesOne()
    {
        Call(cb => Post.ReadNodeStart("", "g", "10001", cb));
        // The widget is created on its own and initialised by hand, then given a second for its
        // requests to return.
        var widget = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/CLearnInfoWidget")).GetComponent<CLearnInfoWidget>();
        widget.InitLearnInfoWidget();
        Do("wait 1");
        string screen = Do("screen");
        Assert.Contains("m_lbProgress: Text \"25%\"", screen);
        // This widget shows the last point with its section and lesson names in front, unlike the
        // study centre's bare point name.
        Assert.Contains("m_KPName: Text \"第一章 第一节 地球的形状\"", screen);
        Do("tap m_LearnBookItemGrid/LearnBookItem/m_btnBook");
        Assert.Equal(10001, opened);
        // Reset so the next assert proves the favourite row raised the event, not the record row.
        opened = -1;
        Do("tap m_KPItemGrid/m_CollectionKPItem(Clone)/m_btnChooseKP");
        Assert.Equal(10001, opened);
        Do("tap m_KPItemGrid/m_CollectionKPItem(Clone)/m_btnCancelFavorList");
        Do("wait 0.5");
        Assert.DoesNotContain("第一章 第一节 地球的形状", Do("screen"));
    }

    [Fact]
    public void CollectionsListFavouritesOpenAndRemoveOne()
    {
        Push("CollectPanel", 0);
        Assert.Contains("textknowleageName: Text \"第一章 第一节 地球的形状\"", Do("screen"));
        // The item is fetched before the tap so its text button can be clicked directly
        // afterwards.
        CollectItem item = GameObject.Find("m_CollectionItemGrid/CollectionBookItem").GetComponent<CollectItem>();
        Do("tap CollectPanel/m_CollectionWidget/m_CollectionItemGrid/CollectionBookItem/btnItem");
        Assert.Equal(10001, opened);
        // Invoking onClick runs the button's listeners without any pointer input.
        item.btnText.onClick.Invoke();
        Do("wait 0.5");
        Assert.Equal(0, Call(cb => Post.GetLearnCollection(cb))["data"].Count);
        // A second cancel of the same point answers code 1, not the 0 of a successful call.
        Assert.Equal(1, int.Parse(Call(cb => Post.CancelFavorList("10001", cb))["code"].ToString()));
    }

    [Fact]
    public void BookPanelSkipsListedLessonsAndSectionsAndCountsFreeTeacherAndRole9AsBought()
    {
        Push("BookPanel", 1001);
        Do("tap BookPanel/Tabs/m_ContentTog");
        Do("wait 0.5");
        BookPanel panel = GameObject.Find("PanelLayer/BookPanel").GetComponent<BookPanel>();
        // A minimal point object with every field the resolver reads; it is reused in every lesson
        // that has points.
        string point = "{\"Id\":5,\"Name\":\"p\",\"IsLock\":false,\"IsRead\":false,\"BookNodeUrl\":\"\",\"PriceRanges\":0,\"ComplexLevel\":0}";
        Func<int, string, string> lesson = (id, kids) => "{\"Id\":" + id + ",\"Name\":\"l" + id + "\",\"Description\":\"\",\"IsRead\":false,\"IsLock\":false,\"PriceRanges\":0,\"Children\":[" + kids + "]}";
        Func<int, string, string> section = (id, lessons) => "{\"Id\":" + id + ",\"Name\":\"s" + id + "\",\"Description\":\"\",\"ImgUrl\":\"\",\"IsLock\":false,\"Children\":[" + lessons + "]}";
        // Sections: s1 holds lessons l45, l2 and the empty l3; s1421 holds l4; s6 holds l1198.
        string dir = "{\"code\":0,\"data\":[" + section(1, lesson(45, point) + "," + lesson(2, point) + "," + lesson(3, "")) + "," + section(1421, lesson(4, point)) + "," + section(6, lesson(1198, point)) + "]}";
        // The directory is fed straight into the panel's private resolver, without a server
        // request.
        Invoke<object>(panel, "ResolverBookDir", JsonMapper.ToObject(dir));
        string screen = Do("screen");
        Assert.Contains("l2", screen);
        Assert.DoesNotContain("l45", screen);
        // The closing quote makes the check match the whole name l3 rather than any text starting
        // with it.
        Assert.DoesNotContain("l3\"", screen);
        Assert.DoesNotContain("s1421", screen);
        Assert.DoesNotContain("s6", screen);

        // Feeds one book record to the private info resolver and counts the book as bought when
        // the bottom buy bar is hidden.
        Func<string, bool> bought = book =>
        {
            Invoke<object>(panel, "ResolverBookInfo", JsonMapper.ToObject("{\"code\":0,\"data\":[" + book + "]}"));
            return !panel.m_Bot.activeSelf;
        };
        // A paid, unbought, locked book at 9.9; its cover URL points at the running server.
        string paid = "{\"Id\":1,\"Name\":\"b\",\"Imgurl\":\"" + PlayerHost.ServerUrl + "img/b.png\",\"IsBuy\":false,\"Price\":9.9,\"IsLock\":true}";
        Assert.False(bought(paid));
        // The same book at price 0 counts as bought.
        Assert.True(bought(paid.Replace("9.9", "0")));
        // A job list containing 9 counts as bought; "19" does not, so 9 must appear as its own
        // item, not as a digit.
        CUserInfoManager.instance.m_UserInfo.StrJobID = "3,9";
        Assert.True(bought(paid));
        CUserInfoManager.instance.m_UserInfo.StrJobID = "19";
        Assert.False(bought(paid));
        // The private isTeacher flag alone makes the book count as bought, even with the job list
        // still "19".
        typeof(CUserInfo).GetField("isTeacher", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(CUserInfoManager.instance.m_UserInfo, true);
        Assert.True(bought(paid));
    }

    [Fact]
    public void BookGridPagesBy16AndHomePageAddsAPlaceholderForAnOddCount()
    {
        // Page 0 of size 16 holds all six books and page 1 is empty, so pages are counted from
        // zero.
        JsonData first = Call(cb => Post.GetHomePageBook(0, 0, 16, cb));
        Assert.Equal(6, first["data"].Count);
        Assert.Equal(0, Call(cb => Post.GetHomePageBook(0, 1, 16, cb))["data"].Count);
        // The search for 地 has 7 hits; page 1 with size 5 holds the remaining 2 (7 - 5).
        Assert.Equal(7, Call(cb => Post.GetKnowledgeKeyName("地", 0, 16, cb))["data"].Count);
        Assert.Equal(2, Call(cb => Post.GetKnowledgeKeyName("地", 1, 5, cb))["data"].Count);

        HomePagePanel home = GameObject.Find("PanelLayer/HomePagePanel").GetComponent<HomePagePanel>();
        first["data"].SetJsonType(JsonType.Array);
        JsonData odd = JsonMapper.ToObject("{\"code\":0,\"data\":[]}");
        // Three books, an odd count, are copied into a fresh response.
        for (int i = 0; i < 3; i++)
            odd["data"].Add(first["data"][i]);
        Invoke<object>(home, "ResolverBooks", odd);
        // With three books, the home grid adds its placeholder item.
        Assert.True(GameObject.Find("itemBooksContainer/itemPlaceholder").activeSelf);
    }
}
