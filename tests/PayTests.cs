// Payment, order, coupon, activation, trial and Apple purchase jobs from the start (PlayerHost against the server
// stand-in on loopback), then the rules they rest on. Billing stays unpaid; only these tests make a payment "paid".
using System;
using System.IO;
using System.Reflection;
using LitJson;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the purchase flows through the running player and then checks the server's side of them
/// directly. Each test instance swallows console output, starts PlayerHost over DataRoot and waits
/// for startup. Tests then tap, type and wait through screens with Do and read the scene hierarchy
/// or a "screen" dump. They confirm results with PostMgr requests wrapped in Call. Screens pass the
/// current order id, the user info and the current book through CUserInfoManager.instance, so tests
/// set or read it between steps. Private members are reached by reflection, such as PayPanel's
/// order-state handler or CUserInfo.isTeacher.
/// </summary>
public class PayTests : EngineTest
{
    /// <summary>
    /// Captured before the constructor redirects the console, so Dispose can restore the real
    /// writer; otherwise later output would keep going into the discarded StringWriter.
    /// </summary>
    readonly TextWriter oldOut = Console.Out;

    public PayTests()
    {
        Console.SetOut(new StringWriter());
        PlayerHost.Start(new PlayerHost.Options { DataFolder = DataRoot });
        // Two seconds lets the startup screens build before any test looks up objects by path.
        Do("wait 2");
    }

    public override void Dispose()
    {
        // The console is restored before base teardown, so output written during teardown is not
        // swallowed.
        Console.SetOut(oldOut);
        base.Dispose();
    }

    /// <summary>
    /// Lets a test query the server directly, bypassing the UI, to confirm what a screen did.
    /// </summary>
    static PostMgr Post { get { return Singleton<PostMgr>.GetInst(); } }

    // The history course page's first book (1003, 9.9) is locked for the demo student.
    static void TapLockedBook()
    {
        Do("tap btnHistory");
        Do("wait 1");
        // Each wait lets the panel opened by the previous tap finish loading before the next path
        // lookup.
        Do("tap itemBooksContainer/ItemBook/button");
        Do("wait 1");
    }

    static T Open<T>(string view) where T : Component
    {
        // Loads the prefab from Resources under "UI/", instantiates it and returns T from its root
        // object; if the root has no T, GetComponent gives null and the caller fails on first use.
        return UnityEngine.Object.Instantiate(Resources.Load<GameObject>("UI/" + view)).GetComponent<T>();
    }

    [Fact]
    public void BuyLockedBookEndsUnpaidAndOnlyAPaidReplyShowsSuccess()
    {
        TapLockedBook();
        Assert.Contains("m_lbPriceTips: Text \"¥ 9.90元\"", Do("screen"));
        // Read right after the tip opens: this id is used below both to ask the server for the
        // order's status and to build the paid reply.
        string orderId = CUserInfoManager.instance.m_OrderInfo.m_nOrderID;
        Do("tap PayTipWindow/btnGoBuy");
        Do("wait 1");
        Assert.Contains("textbookName: Text \"历史 七年级上册\"", Do("screen"));
        PayPanel pay = GameObject.Find("PanelLayer/PayPanel").GetComponent<PayPanel>();
        // Paying before choosing a method only shows the "choose a payment method" tip and leaves
        // the panel open.
        Do("tap PayPanel/btnpay");
        Assert.Equal("请选择支付方式", GameObject.Find("UIRoot/CommonTips/TipText").GetComponent<Text>().text);
        Assert.True(pay.gameObject.activeSelf);
        Do("tap PayPanel/togAliType");
        Do("tap PayPanel/btnpay");
        Do("wait 1");
        // Choosing Alipay sends the payment through the Android host, whose recorded calls show
        // that aliPayV2 was invoked.
        Assert.Contains(AndroidHost.Calls, c => c.StartsWith("aliPayV2("));
        Assert.NotNull(GameObject.Find("PanelLayer/PayDefaetPanel"));
        // The server still reports status "10" for this order, while the reply built below uses
        // "30".
        Assert.Equal("10", Call(cb => Post.GetPaymentOrderDetail(orderId, cb))["data"]["status"].ToString());

        // Test-only: the server's answer for a paid order.
        JsonData paid = JsonMapper.ToObject("{\"code\":0,\"data\":{\"id\":\"" + orderId + "\",\"status\":\"30\"}}");
        // ResolverOrderStateJson is non-public, so reflection feeds the reply to the same PayPanel
        // instance as if it came from the server; the short wait lets the success panel open.
        typeof(PayPanel).GetMethod("ResolverOrderStateJson", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(pay, new object[] { paid });
        Do("wait 0.2");
        Assert.NotNull(GameObject.Find("PanelLayer/PaySucessPanel"));
    }

    [Fact]
    public void CouponPanelBacksOutToThePayPanel()
    {
        // PushPanel is sent directly, so no locked book or new order is involved.
        Do("send UIMgr PushPanel PayPanel");
        Do("tap PayPanel/btnAddCoupous");
        Assert.NotNull(GameObject.Find("PanelLayer/CouponPanel"));
        // Back closes only the coupon panel and leaves PayPanel open under it.
        Do("tap CouponPanel/btnBack");
        Assert.NotNull(GameObject.Find("PanelLayer/PayPanel"));
        Assert.Null(GameObject.Find("PanelLayer/CouponPanel"));
    }

    [Fact]
    public void TeacherGetsTheTeacherPayTip()
    {
        // isTeacher is a private field, and it is set on the live user info before the tap so that
        // the lock tip opens in its teacher form in TopLayer.
        typeof(CUserInfo).GetField("isTeacher", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(CUserInfoManager.instance.m_UserInfo, true);
        TapLockedBook();
        Assert.NotNull(GameObject.Find("TopLayer/PayTipForTeacher"));
        Assert.Null(GameObject.Find("TopLayer/PayTipWindow"));
    }

    [Fact]
    public void QrPayShowsTheCodeAndKeepsPollingWhileUnpaid()
    {
        // Places a real order for book 1005 and stores its id where PayWidget reads the current
        // order, so the widget asks for the code of that order.
        JsonData order = Call(cb => Post.ShopBuyBooK(1005, cb))["data"];
        CUserInfoManager.instance.m_OrderInfo.m_nOrderID = order["orderId"].ToString();
        PayWidget widget = Open<PayWidget>("PayWidget");
        // Six seconds lets the widget fetch and show the code image; pending stays visible and
        // result hidden because the order is never paid.
        Do("wait 6");
        Assert.NotNull(widget.PayImg.sprite);
        Assert.True(widget.m_Pending.activeSelf);
        Assert.False(widget.m_Result.activeSelf);
        // The widget fills the shop name from the order, which is the 1005 book.
        Assert.Equal("科学 八年级上册", CUserInfoManager.instance.m_OrderInfo.m_nOrderShopName);
        NewPayWidget scan = Open<NewPayWidget>("NewPayWidget");
        Do("wait 0.5");
        // The first click, before the service terms are accepted, only shows the terms tip; the
        // second click, after the toggle is set, opens the scan view.
        scan.btnGoBUY.onClick.Invoke();
        Assert.True(scan.tipServiceText.gameObject.activeSelf);
        scan.argeeServiceTog.isOn = true;
        scan.btnGoBUY.onClick.Invoke();
        Do("wait 6");
        Assert.True(scan.m_payscan.activeSelf);
        Assert.NotNull(scan.m_ErweimaImg.sprite);
        Assert.False(scan.m_Result.activeSelf);
        PayContentWindow content = Open<PayContentWindow>("PayContentWindow");
        Do("wait 1");
        // PayContentWindow reads the same shared order info, so it names the same book.
        Assert.Equal("科学 八年级上册", content.bookNameText.text);
    }

    [Fact]
    public void OrdersListFilterDetailAndDelete()
    {
        TapLockedBook();
        // Dismissing the tip leaves the order unpaid, so the orders page lists it as "待支付".
        Do("tap PayTipWindow/btnNotNeed");
        Do("send UIMgr PushPanel UserPanel");
        Do("tap Btn_order");
        Do("wait 1");
        Assert.Contains("m_PayStateDesc: Text \"待支付\"", Do("screen"));
        // The cancelled tab shows no row; switching back to unpaid restores the row whose detail
        // and delete buttons are used next.
        Do("tap cancelOrderTog");
        Assert.Null(GameObject.Find("m_Gird/OrderItem"));
        Do("tap unpaidOrderTog");
        Do("tap m_Gird/OrderItem/m_btnDetail");
        Assert.Contains("OrderName: Text \"商品名称 历史 七年级上册\"", Do("screen"));
        Do("tap OrderDeatilWidget/btnRet");
        Do("wait 1");
        Do("tap m_Gird/OrderItem/m_btnDelete");
        Do("tap DeleteOrderWindow/btnDelete");
        Do("wait 1");
        Assert.Null(GameObject.Find("m_Gird/OrderItem"));
        // The server's list is empty too, so the delete reached the server and did not only clear
        // the grid.
        Assert.Equal(0, Call(cb => Post.GetOrderList("0", "15", "0", cb))["data"].Count);
    }

    // OrderDetail has no view: built here with its texts and buttons, over the live orders page.
    [Fact]
    public void OrderDetailShowsAnOrderHandsItToPayAndReturnsToTheReloadedList()
    {
        Do("send UIMgr PushPanel UserPanel");
        Do("tap Btn_order");
        Do("wait 0.5");
        Transform grid = GameObject.Find("m_Gird").transform;
        // Finds OrderItems under the grid including inactive ones, then asks whether any is itself
        // active; this tells a cleared list from a reloaded one.
        Func<bool> listed = () => Array.Exists(grid.GetComponentsInChildren<OrderItem>(true), i => i.gameObject.activeSelf);
        var detail = new GameObject("OrderDetail", typeof(RectTransform)).AddComponent<OrderDetail>();
        // Each public Text or Button field gets a child named after the field, so later paths such
        // as "OrderDetail/btnRet" resolve.
        foreach (FieldInfo f in typeof(OrderDetail).GetFields())
            if (f.FieldType == typeof(Text) || f.FieldType == typeof(Button))
            {
                var child = new GameObject(f.Name, typeof(RectTransform));
                child.transform.SetParent(detail.transform, false);
                f.SetValue(detail, child.AddComponent(f.FieldType));
            }
        // Links the detail to the live orders panel; the checks below show GoBuy clearing that
        // list and btnRet reloading it.
        detail.myOrderPanel = GameObject.Find("PanelLayer/OrderPanel").GetComponent<OrderPanel>();
        string id = Call(cb => Post.ShopBuyBooK(1005, cb))["data"]["orderId"].ToString();
        detail.InitOrderDeatilWidget(new UserOrderInfo { orderID = id, BookId = 1005, BookName = "科学 八年级上册", PayPrice = "9.9", PayStateDesc = "待支付", PayWay = "支付宝" });
        Assert.Equal("商品名称 :    科学 八年级上册", detail.OrderName.text);
        Assert.Equal("支付方式： 待支付", detail.PayWay.text);
        // GoBuy copies the order id and book id into the shared user info, where the payment
        // screens read them.
        detail.GoBuy();
        Assert.Equal(id, CUserInfoManager.instance.m_OrderInfo.m_nOrderID);
        Assert.Equal(1005, CUserInfoManager.instance.m_CurrBID);
        Assert.False(listed());
        Do("tap OrderDetail/btnRet");
        Assert.False(detail.gameObject.activeSelf);
        // The reload completes after the tap returns, so the test polls with Until instead of
        // checking once.
        Until(listed);
    }

    [Fact]
    public void CouponTabsDetailAndUse()
    {
        Do("send UIMgr PushPanel UserPanel");
        Do("tap Btn_Card");
        Do("wait 1");
        Assert.Contains("m_CardName: Text \"7天课程体验券\"", Do("screen"));
        // Opens the first coupon's detail, then Use, choosing the first listed book and
        // confirming; the panel closes and the coupon leaves the unused tab.
        Do("tap m_CardItemContainer/CardItem/m_CardDetail");
        Do("wait 1");
        Do("tap CardDetialPanel/m_UseCard_BT");
        Do("tap m_CardBookItemContainer/CardBookItem/m_Choose");
        Do("tap CardDetialPanel/send_m_UseCard_BT");
        Do("wait 1");
        Assert.Null(GameObject.Find("MidLayer/CardDetialPanel"));
        Assert.Null(GameObject.Find("m_CardItemContainer/CardItem"));
        Do("tap Used");
        Do("wait 1");
        // In the Used tab, the coupon's "Have" marker is shown.
        Assert.True(GameObject.Find("m_CardItemContainer/CardItem/Have").activeSelf);
        // Coupon 2 names one course and three platforms: its course is listed too.
        CardInfo.instance = new CardInfo { m_CardId = "2" };
        // Opening the detail panel directly with a fresh CardInfo.instance skips the list and
        // loads coupon 2 by its id.
        MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI(EPanelType.CardDetialPanel, UILAYER.MID);
        Do("wait 1");
        Do("tap CardDetialPanel/m_UseCard_BT");
        Assert.NotNull(GameObject.Find("m_CardBookItemContainer/CardBookItem"));
    }

    [Fact]
    public void ActivationCodeEmptyIgnoredWrongRefusedIssuedUnlocks()
    {
        TapLockedBook();
        Do("tap PayTipWindow/btnActivate");
        Do("wait 1");
        // AndroidHost.Copy supplies the clipboard text; the input's Copy reads it into the static
        // ActivatePanel.nowActivate.
        AndroidHost.Copy = "WRONG-CODE";
        GameObject.Find("ActiveInputPanel/actInput").GetComponent<ActivateNumInputFiled>().Copy();
        Assert.Equal("WRONG-CODE", ActivatePanel.nowActivate);
        Do("tap ActiveInputPanel/activate");
        Do("wait 1");
        Assert.Contains("tip: Text \"激活失败，请检查验证码是否有误！\"", Do("screen"));
        // The code is typed this time, and it is the one issued for book 1003.
        Do("type ActiveInputPanel/actInput ACT-1003-0001");
        Do("tap ActiveInputPanel/activate");
        Do("wait 1");
        Assert.NotNull(GameObject.Find("PanelLayer/ActivePanel"));
        // The server confirms the unlock: the first book in this home-page listing now has IsLock
        // False.
        JsonData books = Call(cb => Post.GetHomePageBook(19, 0, 16, cb))["data"];
        Assert.Equal("False", books[0]["IsLock"].ToString());
    }

    [Fact]
    public void ActivateTipWindowRefusesAnEmptyCodeWithoutAsking()
    {
        MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("ActivateTipWindow", UILAYER.TOP);
        Do("wait 0.2");
        Do("tap ActivateTipWindow/m_btnActivate");
        // The empty-code tip appears at once, with no wait after the tap.
        Assert.Contains("m_Tips: Text \"激活码不能为空！\"", Do("screen"));
    }

    [Fact]
    public void TrialTipsShowDaysLeftOrExpired()
    {
        // m_FreeDay is set before each widget is created; one Step lets the widget start and pick
        // a tip: 3 shows the days-left tip with ">3<" in its markup, 0 shows the used-up tip.
        CUserInfoManager.instance.m_UserInfo.m_FreeDay = 3;
        TrialTipsWidget left = Open<TrialTipsWidget>("TrialTipsWidget");
        EngineLoop.Step(0.1f);
        Assert.True(left.m_Freetips.activeSelf);
        Assert.Contains(">3<", left.m_FreeDayTips.text);
        CUserInfoManager.instance.m_UserInfo.m_FreeDay = 0;
        TrialTipsWidget over = Open<TrialTipsWidget>("TrialTipsWidget");
        EngineLoop.Step(0.1f);
        Assert.True(over.m_Overtips.activeSelf);
        Assert.Contains("试用期已用完", over.m_OvertipsText.text);
    }

    [Fact]
    public void ApplePurchasesFailThroughTheStore()
    {
        var coins = new GameObject("AppleCoins").AddComponent<AppleCoinsPurchaseManager>();
        // m_ProductNames is private and is set to a single product before the first Step, so the
        // manager starts up with it.
        typeof(AppleCoinsPurchaseManager).GetField("m_ProductNames", BindingFlags.NonPublic | BindingFlags.Instance)
            .SetValue(coins, new System.Collections.Generic.List<string> { "9006" });
        var apple = new GameObject("Apple").AddComponent<ApplePurchaseManager>();
        // One Step runs both managers' startup, after which AppleCoinsPurchaseManager.instance is
        // used.
        EngineLoop.Step(0.1f);
        AppleCoinsPurchaseManager.instance.SetPayMessage("", "6");
        Assert.NotNull(GameObject.Find("TopLayer/ApplePayCoinsWaitWidow"));
        // A purchase in flight clears m_CanPay; within a second the store fails it, so the wait
        // window closes, m_CanPay returns and no completion tip opens.
        apple.OnPurchaseClicked("book-1005");
        Assert.False(apple.m_CanPay);
        EngineLoop.RunFor(1f);
        Assert.Null(GameObject.Find("TopLayer/ApplePayCoinsWaitWidow"));
        Assert.True(apple.m_CanPay);
        Assert.Null(GameObject.Find("TopLayer/PayCompleteTipWindow"));
    }

    [Fact]
    public void ServerRefusesCodesForOtherBooksUsedCodesAndPaysNothing()
    {
        // The code issued for 1003 is refused for 1002, accepted once for 1003 and refused when
        // used again.
        Assert.NotEqual(0, Code(Call(cb => Post.BookActivate("1002", "ACT-1003-0001", cb))));
        Assert.Equal(0, Code(Call(cb => Post.BookActivate("1003", "ACT-1003-0001", cb))));
        Assert.NotEqual(0, Code(Call(cb => Post.BookActivate("1003", "ACT-1003-0001", cb))));
        string id = Call(cb => Post.ShopBuyBooK(1002, cb))["data"]["orderId"].ToString();
        // The payment request itself returns code 0, yet the order's status stays 10 and its row
        // in the order list has PayState false.
        Assert.Equal(0, Code(Call(cb => Post.GetPayment(id, "0", cb))));
        Assert.Equal(10, (int)Call(cb => Post.GetPaymentOrderDetail(id, cb))["data"]["status"]);
        JsonData row = Call(cb => Post.GetOrderList("0", "15", "0", cb))["data"][0];
        Assert.False((bool)row["PayState"]);
        // PluginsPayment with an empty second argument also returns code 0.
        Assert.Equal(0, Code(Call(cb => Post.PluginsPayment(id, "", cb))));
    }

    [Fact]
    public void BuyBookPanelSlidesInOnEnterAndOutOnExit()
    {
        var go = new GameObject("BuyBookPanel", typeof(RectTransform));
        // The object is built inactive, so the bound components are in place before BuyBookPanel's
        // Awake, which runs only once the object is activated.
        go.SetActive(false);
        var bind = go.AddComponent<ComponentAutoBindTool>();
        // One child per type, added to m_BindComs in this order: Button, Text, Button, Text, Text,
        // Text.
        foreach (Type type in new[] { typeof(Button), typeof(Text), typeof(Button), typeof(Text), typeof(Text), typeof(Text) })
        {
            var child = new GameObject("bound", typeof(RectTransform));
            child.transform.SetParent(go.transform, false);
            bind.m_BindComs.Add(child.AddComponent(type));
        }
        var panel = go.AddComponent<BuyBookPanel>();
        // Starts 300 units to the right; OnEnter slides it to the origin within half a second, and
        // OnExit slides it back and fades the CanvasGroup alpha to 0.
        go.transform.localPosition = new Vector3(300, 0, 0);
        go.SetActive(true);
        panel.OnEnter();
        EngineLoop.RunFor(0.5f);
        Assert.Equal(Vector3.zero, go.transform.localPosition);
        panel.OnExit();
        EngineLoop.RunFor(0.5f);
        Assert.Equal(new Vector3(300, 0, 0), go.transform.localPosition);
        Assert.Equal(0f, go.GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void ShoppingTipsWindowClosesOnItsButton()
    {
        var window = new GameObject("ShoppingTipsWindow").AddComponent<ShoppingTipsWindow>();
        window.m_btnClose = new GameObject("m_btnClose", typeof(RectTransform)).AddComponent<Button>();
        window.m_btnClose.transform.SetParent(window.transform, false);
        // One Step lets the window start and hook up its close button before the tap.
        EngineLoop.Step(0.02f);
        UnityEngine.EventSystems.PointerInput.Tap(window.m_btnClose.gameObject);
        EngineLoop.Step(0.02f);
        // After the tap the window is destroyed, and Unity's overloaded == makes a destroyed
        // object compare equal to null.
        Assert.True(window == null);
    }
}
