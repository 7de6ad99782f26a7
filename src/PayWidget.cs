/*
 * Drives a payment panel that has a pending view and a result view. Each enable shows the pending
 * view, fills its texts from the shared order info in CUserInfoManager, requests a payment QR
 * image URL and starts polling the order detail every five seconds. Poll replies overwrite that
 * order info. Status 30 stops the polling and switches to the result view, whose button raises the
 * pay-success event. Disabling the panel while it is still pending also cancels the polling.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using DG.Tweening;

public class PayWidget : MonoBehaviour
{
    public GameObject m_Pending;
    public GameObject m_Result;
    public Text OrderNoText;
    public Text OrderPriceText;
    public Text OrderDetailText;
    public Text ShopNameText;
    public Text OrderPayText;
    public Text CouponsText;
    public Text OrderNeedPayText;
    public Image PayImg;
    public Sprite weixinSpr;
    public Sprite zhifubaoSpr;
    public Button btnBackHomepage;
    public Button btnWeixin;
    public Button btnZhifubao;
    public Button btnAdd;

    //支付结果信息
    public Text m_ResultOrderNo;
    public Text m_ResultOrderPrice;
    public Text m_ResultOrderName;
    public Button m_btnSaveInfoCallback;
 
    /// <summary>
    /// True while the order awaits payment; ResolverJson and OnDisable check it before cancelling
    /// the repeating poll.
    /// </summary>
    private bool m_isPanding=true;
       
    // Use this for initialization
    private void Start()
    {

        btnBackHomepage.onClick.AddListener(() =>
        {
            BackHomepAGE();

        });

        btnWeixin.onClick.AddListener(() =>
        {
            PayWeixin();
        });

        btnZhifubao.onClick.AddListener(() =>
        {
            PayZhifubao();
        });


        btnAdd.onClick.AddListener(() =>
        {
            AddCoupons();
        });

        m_btnSaveInfoCallback.onClick.AddListener(() => {
            ResultSucessReturn(); 
       
        });

    }

    /// <summary>
    /// This reset runs on every enable, so reopening the panel starts again from the pending view
    /// with a new polling loop.
    /// </summary>
    private void OnEnable()
    {
        m_Pending.gameObject.SetActive(true);
        m_Result.gameObject.SetActive(false);
        m_isPanding = true;
        InitPendingWidget();
    }
    private void OnDisable()
    {
        // Only the pending state still has a repeating poll; status 30 in ResolverJson has already
        // cancelled it.
        if (m_isPanding)
        {
            //取消
            CancelInvoke("UpdateTakeDetails");
        }
    }


    private void InitPendingWidget()
    {
        OrderInfo info = CUserInfoManager.instance.m_OrderInfo;
        OrderNoText.text = string.Format("商品订单：{0}", info.m_nOrderNo);
        OrderPriceText.text = info.m_nOrderPrice;
        OrderDetailText.text = "商品详情：" + info.m_nOrderContent;
        
        ShopNameText.text = "商品名称：" + info.m_nOrderShopName;
        OrderPayText.text = info.m_nOrderPrice;
        OrderNeedPayText.text = string.Format("￥ {0}",info.m_nOrderPrice);

        // The payment request and the first poll (delay 0) start together; the QR image comes back
        // through ResolverPayMentJson and the status through ResolverJson.
        Singleton<PostMgr>.GetInst().PluginsPayment(info.m_nOrderID, string.Empty, ResolverPayMentJson);
        InvokeRepeating("UpdateTakeDetails", 0, 5f);
    }

    private void UpdateTakeDetails()
    {
        string orderid = CUserInfoManager.instance.m_OrderInfo.m_nOrderID;
        Singleton<PostMgr>.GetInst().GetPaymentOrderDetail(orderid, ResolverJson);
    }

    private void ResolverJson(JsonData json)
    {
        // Any nonzero code stops the update, and int.Parse throws if the code is not numeric text.
        int nCode = int.Parse(json["code"].ToString());
        if (nCode != 0)
        {
            CDebug.LogError("PayWidget Error!");
            return;
        }
        //更新产品信息
        JsonData data = json["data"];
        string goodsName = data["goodsName"].ToString();
        // Vendor is always cleared, so the result name becomes goodsName followed by one space.
        string vendor = string.Empty;
        int status = int.Parse(data["status"].ToString());
        string total = data["total"].ToString();
        string imageurl = data["Imgurl"].ToString();

        OrderInfo info = CUserInfoManager.instance.m_OrderInfo;
        info.m_nOrderShopName = goodsName;
        info.m_strVendor = vendor;
        info.m_strImageUrl = imageurl;
        info.m_nOrderPrice = total;
        //订单状态
        switch (status)
        {
            case 10:
                m_isPanding = true;
                break;
            // The m_isPanding check lets the cancel happen once, while InitPayResult runs for
            // every reply with status 30.
            case 30:
                if (m_isPanding)
                {
                    CancelInvoke("UpdateTakeDetails");
                    m_isPanding = false;
                }
                //支付成功
                InitPayResult();
                break;
            // Any other status leaves the polling and the views as they are.
            default:
                break;
        }

    }
    private void PluginsPayMent()
    {
        string orderid = CUserInfoManager.instance.m_OrderInfo.m_nOrderID;
        Singleton<PostMgr>.GetInst().PluginsPayment(orderid, string.Empty, ResolverPayMentJson);
    }
    private void ResolverPayMentJson(JsonData json)
    {
        int nCode = int.Parse(json["code"].ToString());
        if (nCode != 0)
        {
            CDebug.LogError("ResolverPayMentJson Error!");
            return;
        }
        //更新二维码
        JsonData data = json["data"];
        string barcodeUrl = data["barcodeUrl"].ToString();
        // An empty URL keeps the current image.
        if (barcodeUrl.Length > 0)
        {
            setPayImg(barcodeUrl);
        }
    }

    private void PayZhifubao()
    {
        // Only swaps in the preset sprite; no request is sent.
        PayImg.sprite = zhifubaoSpr;
    }

    private void PayWeixin()
    {
        // Sends the payment request again, which replaces the QR image if the reply carries a URL.
        PluginsPayMent();
    }
    private void setPayImg(string url)
    {

        // The sprite is set inside the load callback, whenever LoadImage delivers it.
        Singleton<PostMgr>.GetInst().LoadImage(url, (Sprite sprite) =>
         {
             PayImg.sprite = sprite;

         });

    }
    private void BackHomepAGE()
    {
        // The event is raised before hiding, and hiding triggers OnDisable, which stops the
        // polling if the order is still pending.
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange((int)eEventID.EVENT_WIN_CLOSED);
        gameObject.SetActive(false);

    }

    private void AddCoupons()
    {

    }

    private void InitPayResult()
    {
		
		
        // The views are swapped first, then filled from order info that ResolverJson has just
        // updated.
        m_Pending.gameObject.SetActive(false);
        m_Result.gameObject.SetActive(true);


        OrderInfo info = CUserInfoManager.instance.m_OrderInfo;
        m_ResultOrderNo.text = string.Format("商品订单：{0}", info.m_nOrderNo);
        m_ResultOrderPrice.text = string.Format("￥ {0}", info.m_nOrderPrice);
        m_ResultOrderName.text = string.Format("商品名称：{0} {1}", info.m_nOrderShopName,info.m_strVendor);

    }

    //支付成功－返回首页
    private void ResultSucessReturn()
    {
        // Only raises the event; this method does not hide the panel.
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange((int)eEventID.EVENT_WX_PAY_SUCCESS);
    }
}
