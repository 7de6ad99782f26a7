/*
 * Runs checkout as three panels inside one object: pending shows the order, the terms toggle and
 * the invite code; payscan shows a QR code; result shows the paid order. Enabling resets to
 * pending and requests details for the order held in CUserInfoManager. Confirming moves to
 * payscan, requests a payment QR code and polls the order every 5 seconds until its status is 30,
 * which opens result. indexPage records the visible panel and drives the back button, while the
 * shared OrderInfo is refreshed by each details reply and read by the later panels.
 */
using System;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class NewPayWidget : MonoBehaviour
{
    public GameObject m_pending;
    public GameObject m_payscan;
    public GameObject m_Result;

    [Header("-------pending界面组件----------")]
    public Image bookImg;
    public Button btnBackHome; // 页面右上角的首页按钮，同时也有返回的功能
    public Button btnAddCoupous; // 添加优惠券
    public Button btnGoHelpService; // 跳转到服务协议
    public Button btnGoBUY; //商品购买　－－GO!
    public Text OrderNO;
    public Text OrderShopName;
    public Text OrderDetail;
    public Text OrderPriceText; // 商品价格
    public Text AddCoupousText; // 优惠券文本
    public Text SubCoupousText; // 优惠券文本
    public Text orderNeedPayText;// 需要支付的价格

    public InputField inviteCodeIF;
    /// <summary>
    /// True while polling may still run; status 30 sets it false after stopping polling, and
    /// OnDisable cancels polling only while it is true.
    /// </summary>
    public bool m_isPanding = true;
    public Toggle argeeServiceTog; // 同意服务协议的Toggle
    public Text tipServiceText;



    [Header("---------------payScan界面组件--------------")]
    public Button btnWeixin;
    public Button btnZhifubao;
    public Text m_GoodNOText;
    public Text m_GoodNameText;
    public Text m_GoodPriceText;
    public Image m_ErweimaImg;


    [Header("--------------Result界面组件-------------")]
    public Image m_paySucessImg;
    public Image m_payDefeatImg;
    public Text m_ResultOrderNo;
    public Text m_ResultOrderPrice;
    public Text m_ResultOrderName;

    public Button btnSaveInfoCallback;

    /// <summary>
    /// Stays null until GoPAY sees a non-blank invite code, is sent with every payment request, and
    /// is cleared in OnDisable.
    /// </summary>
    public string inviteCode;//销售码
    /// <summary>
    /// 0 is pending, 1 is payscan and 2 is result; BackHomePage steps back one panel from 2 or 1
    /// and leaves checkout from 0.
    /// </summary>
    private int indexPage = 0; // 记录轮转页面

    /// <summary>
    /// Listeners are added once here, while OnEnable runs on every showing, so reopening the widget
    /// does not add handlers twice.
    /// </summary>
    void Start()
    {
        //同意服务协议的Toggle　
        argeeServiceTog.onValueChanged.AddListener((bool a) => { argeeServiceTogOnValueC(); });
        btnGoBUY.onClick.AddListener(() => { GoPAY(); }); //商品购买　－－GO!
        btnAddCoupous.onClick.AddListener(() => { AddCoupus(); }); // 添加优惠券
        btnGoHelpService.onClick.AddListener(() => { GoHelpService(); });// 跳转到服务协议
        btnBackHome.onClick.AddListener(() => { BackHomePage(); }); //返回首页
        btnSaveInfoCallback.onClick.AddListener(() => { ResultSucessReturn(); });//支付完成结果确认

        // 添加由payScan界面触发的事件
        btnWeixin.onClick.AddListener(() => { WeixinPay(); });
        btnZhifubao.onClick.AddListener(() => { ZhifubaoPay(); });
        inviteCodeIF.onValueChanged.AddListener((string a) => { InviteValueChange(); });

    }

    /// <summary>
    /// Every showing starts at the pending panel and fetches fresh order details.
    /// </summary>
    void OnEnable()
    {
        m_pending.SetActive(true);
        m_payscan.SetActive(false);
        m_Result.SetActive(false);
        InitNewPayWidget();
    }

    /// <summary>
    /// Stops the 5-second polling when hidden, unless status 30 has already stopped it.
    /// </summary>
    void OnDisable()
    {
        inviteCode = null;
        if (m_isPanding)
        {
            CancelInvoke("UpdateTakeDetails");
        }
    }

    /// <summary>
    /// Clearing the book sprite makes the next details reply load the image again, and unticking
    /// the toggle makes each visit agree to the terms anew.
    /// </summary>
    public void InitNewPayWidget()
    {
        indexPage = 0;
        AddCoupousText.gameObject.SetActive(false);
        SubCoupousText.gameObject.SetActive(false);
        inviteCodeIF.text = string.Empty;
        btnAddCoupous.gameObject.SetActive(false);
        bookImg.sprite = null;
        tipServiceText.gameObject.SetActive(false);
        argeeServiceTog.isOn = false;
        inviteCodeIF.text = string.Empty;
        OrderNO.text = string.Format("商品订单：{0}", CUserInfoManager.instance.m_OrderInfo.m_nOrderNo);
        // 反正进来就请求一次订单详情，有利于坚持订单状态
        Singleton<PostMgr>.GetInst().GetPaymentOrderDetail(CUserInfoManager.instance.m_OrderInfo.m_nOrderID, ResolverJson);
    }

    /// <summary>
    /// 输入邀请码改变
    /// </summary>
    void InviteValueChange()
    {

    }

    /// <summary>
    /// 订单信息的json解析方法
    /// </summary>
    /// <param name="json"></param>
    void ResolverJson(JsonData json)
    {
        // int.Parse throws if code is not numeric; a nonzero code logs and leaves the panel
        // unchanged.
        int code = int.Parse(json["code"].ToString());
        if (code != 0)
        {
            CDebug.LogError("解析 Error!");
            return;
        }
        JsonData data = json["data"];
        string goodsName = data["goodsName"].ToString(); // 商品名称
        string vendor = data["Vendor"].ToString(); // 厂商  ---已经弃用
        string status = data["status"].ToString(); // 订单状态
        string total = data["total"].ToString(); // 订单总价
        string imgUrl = data["Imgurl"].ToString(); // 书本图片
        // Loads the image only while bookImg has no sprite, which InitNewPayWidget ensures once
        // per showing.
        if (bookImg.sprite == null)
        {
            Singleton<PostMgr>.GetInst().LoadImage(imgUrl, (Sprite sprite) =>
            {
                bookImg.sprite = sprite;
            });
        }
        OrderShopName.text = goodsName;
        OrderPriceText.text = string.Format("¥ {0}元", total);
        OrderDetail.text = string.Format("课程包括{0}的所有章节的<color=#0066e4>知识点课件，AR难点知识展示，随堂练习</color>等丰富练习.", goodsName);
        orderNeedPayText.text = string.Format("¥ {0}元", total);

        // Stores the reply in the shared OrderInfo so InitPayScan and InitPayResult can show name
        // and price without another request; a total of "9.9" is kept as the string "9.9" and
        // shown as ¥ 9.9元.
        OrderInfo orderInfo = CUserInfoManager.instance.m_OrderInfo;
        orderInfo.m_nOrderShopName = goodsName;
        orderInfo.m_strVendor = vendor;
        orderInfo.m_strImageUrl = imgUrl;
        orderInfo.m_nOrderPrice = total;
    }

    /// <summary>
    ///  勾选服务协议后隐藏提示文本
    /// </summary>
    private void argeeServiceTogOnValueC()
    {
        // Only hides the hint; unticking does not show it again, which is left to GoPAY.
        if (argeeServiceTog.isOn && tipServiceText.gameObject.activeSelf)
        {
            tipServiceText.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 点击“Go！Buy”
    /// </summary>
    private void GoPAY()
    {
        // Without the ticked terms the hint appears and no payment request is sent.
        if (!argeeServiceTog.isOn) // 没有同意服务协议
        {
            tipServiceText.gameObject.SetActive(true);
            return;
        }

        // Whitespace-only input trims to length 0 and leaves inviteCode as it was; otherwise the
        // untrimmed text is kept.
        if (inviteCodeIF.text.Trim().Length > 0)
        {
            inviteCode = inviteCodeIF.text;
        }

        InitPayScan();
    }

    /// <summary>
    /// 用于支付时添加优惠券
    /// </summary>
    void AddCoupus()
    {
    }

    /// <summary>
    /// 跳转到服务协议页面
    /// </summary>
    void GoHelpService()
    {
        // Sends event 1104 with the service-agreement item and hides checkout; OnEnable restarts
        // at pending when it is shown again.
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(CKEventId.GAME_MESSAGE_HELPWIDGET_WIDGET_INIT, HelpWidget.HelpWidgetQuestionInfo.ServiceAgreement);
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// 返回首页
    /// </summary>
    private void BackHomePage()
    {
        // From result, back returns to payscan without restarting polling, which status 30 already
        // stopped.
        if (indexPage == 2)
        {
            m_pending.SetActive(false);
            m_payscan.SetActive(true);
            m_Result.SetActive(false);
            indexPage = 1;
            return;
        }

        // From payscan, back cancels polling and returns to pending; the invite code and the terms
        // tick stay as entered.
        if (indexPage == 1)
        {
            CancelInvoke("UpdateTakeDetails");
            m_pending.SetActive(true);
            m_payscan.SetActive(false);
            m_Result.SetActive(false);
            indexPage = 0;
            return;
        }

        // From pending, events 1003 and 1103 carry the home page's previous window height and
        // previous widget, then checkout hides.
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(UpdateEvent.HOMEPAGE_SCROLLHORIZONTAL_BYVALUE, CHomePageWindow.instance.m_PrePageWindowSize.y);
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(1103, CHomePageWindow.instance.m_PreHomePageWidget);
        this.gameObject.SetActive(false);

    }



    // ------------------------- 支付页面 ------------------------

    /// <summary>
    /// and设置图片关联
    /// </summary>
    void InitPayScan()
    {
        // Shows the order name and price cached by the last details reply, so at least one reply
        // should have arrived first.
        indexPage = 1;
        m_pending.gameObject.SetActive(false);
        m_payscan.gameObject.SetActive(true);
        m_Result.gameObject.SetActive(false);
        //显示商品信息
        OrderInfo orderInfo = CUserInfoManager.instance.m_OrderInfo;
        m_GoodNOText.text = orderInfo.m_nOrderNo;
        m_GoodPriceText.text = "￥" + orderInfo.m_nOrderPrice + "元";
        m_GoodNameText.text = orderInfo.m_nOrderShopName;
        Singleton<PostMgr>.GetInst().PluginsPayment(orderInfo.m_nOrderID, inviteCode, ResolverPayMentJson);
        // First poll runs at once, then every 5 seconds, until status 30, back from payscan or
        // OnDisable cancels it.
        m_isPanding = true;
        InvokeRepeating("UpdateTakeDetails", 0, 5); // 每5秒钟调用一次，用来判断微信接口的异步返回
    }

    /// <summary>
    /// 支付信息解析
    /// </summary>
    /// <param name="json"></param>
    void ResolverPayMentJson(JsonData json)
    {
        int code = int.Parse(json["code"].ToString());
        if (code != 0)
        {
            CDebug.LogError("ResolverPayMentJson Error!");
            return;
        }
        JsonData data = json["data"];
        string url = data["barcodeUrl"].ToString();
        // An empty barcodeUrl leaves the previous QR image in place.
        if (url.Length > 0)
        {
            SetPayImg(url);
        }
    }

    /// <summary>
    /// 支付时更新订单状态
    /// </summary>
    void UpdateTakeDetails()
    {
        string orderId = CUserInfoManager.instance.m_OrderInfo.m_nOrderID;
        Singleton<PostMgr>.GetInst().GetPaymentOrderDetail(orderId, ResolverJsonOrederStatus);
    }

    /// <summary>
    /// 订单详情的返回处理
    /// </summary>
    /// <param name="json"></param>
    private void ResolverJsonOrederStatus(JsonData json)
    {
        // Same checks as ResolverJson; a failed poll changes nothing and the next poll tries
        // again.
        int code = int.Parse(json["code"].ToString());
        if (code != 0)
        {
            CDebug.LogError("PayWidget Error!");
            return;
        }
        JsonData data = json["data"];
        string goodsName = data["goodsName"].ToString(); // 商品名称
        // Stored as empty here, replacing the vendor value that ResolverJson saved.
        string vendor = string.Empty; // 厂商  ---已经弃用
        int status = int.Parse(data["status"].ToString()); // 订单状态
        string total = data["total"].ToString(); // 订单总价
        string imgUrl = data["Imgurl"].ToString();
        OrderInfo orderInfo = CUserInfoManager.instance.m_OrderInfo;
        orderInfo.m_nOrderShopName = goodsName;
        orderInfo.m_strVendor = vendor;
        orderInfo.m_strImageUrl = imgUrl;
        orderInfo.m_nOrderPrice = total;

        // Status 10 keeps polling; 30 stops polling and shows the result; any other value changes
        // nothing and polling continues.
        switch (status)
        {
            case 10:
                m_isPanding = true;
                break;
            case 30:
                if (m_isPanding)
                {
                    CancelInvoke("UpdateTakeDetails");
                    m_isPanding = false;
                }
                InitPayResult();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 加载付款二维码 
    /// </summary>
    /// <param name="url"></param>
    private void SetPayImg(string url)
    {
        // Replaces the QR image whenever the load finishes.
        Singleton<PostMgr>.GetInst().LoadImage(url, (Sprite sprite) =>
        {
            m_ErweimaImg.sprite = sprite;
        });
    }

    /// <summary>
    /// 微信支付
    /// </summary>
    private void WeixinPay()
    {
        // Requests the payment code again with the current inviteCode; the reply goes through
        // ResolverPayMentJson and replaces the QR image.
        PluginsPayMent();
    }

    /// <summary>
    /// 支付宝支付
    /// </summary>
    void ZhifubaoPay()
    {
    }

    /// <summary>
    /// 第三方支付
    /// </summary>
    private void PluginsPayMent()
    {
        string orderId = CUserInfoManager.instance.m_OrderInfo.m_nOrderID;
        Singleton<PostMgr>.GetInst().PluginsPayment(orderId, inviteCode, ResolverPayMentJson);
    }


    // ----------------------------- Pay Result Page Action ----------------------
    /// <summary>
    /// 支付结果成功
    /// </summary>
    void InitPayResult()
    {
        // Setting indexPage to 2 makes the back button return to payscan.
        indexPage = 2;
        m_pending.gameObject.SetActive(false);
        m_payscan.gameObject.SetActive(false);
        m_Result.gameObject.SetActive(true);
        //显示商品信息
        OrderInfo orderInfo = CUserInfoManager.instance.m_OrderInfo;
        m_ResultOrderNo.text = string.Format("商品订单：{0}", orderInfo.m_nOrderNo);
        m_ResultOrderPrice.text = string.Format("￥ {0}元", orderInfo.m_nOrderPrice);
        m_ResultOrderName.text = string.Format("商品名称：{0}", orderInfo.m_nOrderShopName);
    }

    /// <summary>
    /// 支付确认
    /// </summary>
    void ResultSucessReturn()
    {
        // Only raises event 1102; the widget stays active with the result panel showing.
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(1102);
    }

}
