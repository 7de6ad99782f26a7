/*
 * Shows one order's details, passed in through InitOrderDeatilWidget, and offers a pay button. The
 * return button raises EVENT_CLICK_ORDER, reloads the list through MyOrderWidget and hides this
 * panel. The pay button stores the order's book ID, order number and order ID in CUserInfoManager,
 * then raises the order-window event.
 */
using UnityEngine;
using UnityEngine.UI;

public class OrderDeatilWidget : MonoBehaviour {
    /// <summary>
    /// 下单时间
    /// </summary>
    public Text OrderTime;
    /// <summary>
    /// 订单号
    /// </summary>
    public Text OrderNo;
    /// <summary>
    /// 订单价钱
    /// </summary>
    public Text OrderPrice;
    /// <summary>
    /// 商品名称
    /// </summary>
    public Text OrderName;
    /// <summary>
    /// 需要支付
    /// </summary>
    public Text OrderNeedPay;
    /// <summary>
    /// 支付方式
    /// </summary>
    public Text PayWay;
    /// <summary>
    /// 流水号
    /// </summary>
    public Text SerialNo;
    /// <summary>
    /// 支付时间
    /// </summary>
    public Text OrderSTime;
    public Button btnRet;
    public Button btnGoBuy;
    public MyOrderWidget myOrderWidget;
    private UserOrderInfo userOrder;
    // Use this for initialization
    void Start () {
        btnRet.onClick.AddListener(() => {
            // MyOrderWidget listens for this event and flips its OpenGrid active state.
            EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange((int)eEventsInMyInfoCenter.EVENT_CLICK_ORDER);
            myOrderWidget.InitMyOrderWidget();
            this.gameObject.SetActive(false);
        });        
    }
    public void InitOrderDeatilWidget(UserOrderInfo userOrderInfo)
    {
        // Cleared first because this method runs for every order opened. Without this, one click
        // would call GoBuy once for each earlier call.
        btnGoBuy.onClick.RemoveAllListeners();
        this.userOrder = userOrderInfo;
        OrderTime.text = "创建时间： " + userOrder.OrderTime;
        OrderNo.text = "商品订单： " +userOrder.OrderNo;
        OrderPrice.text = "订单金额： ¥ " +userOrder.PayPrice;
        OrderNeedPay.text = "应付金额： ¥ "+userOrder.PayPrice;
        OrderName.text = "商品名称 " + userOrder.BookName;
        PayWay.text = "支付方式： " + userOrder.PayWay;
        SerialNo.text = "第三方流水号： " + userOrder.SerialNumber;
        OrderSTime.text = "创建时间： " + userOrder.OrderTime;
        // The pay button is hidden for the completed status 已完成. This is a string comparison, so
        // only the exact price text "0" hides it for other orders.
        if (userOrder.PayStateDesc == "已完成")
        {
            btnGoBuy.gameObject.SetActive(false);
        }
        else
        {
            if(userOrder.PayPrice == "0")
            {
                btnGoBuy.gameObject.SetActive(false);
            }
            else
            {
                btnGoBuy.gameObject.SetActive(true);
            }
        }
        btnGoBuy.onClick.AddListener(() => {
            GoBuy();
        });
    }
    public void GoBuy()
    {
        // Also covers a click before any order has been set, and repeats the zero-price rule of
        // the button.
        if(userOrder == null || userOrder.PayPrice == "0")
        {
            return;
        }
        CUserInfoManager.instance.m_CurrBID = userOrder.BookId;
        CUserInfoManager.instance.m_OrderInfo.m_nOrderNo = userOrder.OrderNo;
        CUserInfoManager.instance.m_OrderInfo.m_nOrderID = userOrder.orderID;
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange((int)eEventsInServer.EVENT_CLICK_WINDOW_ORDER);
    }
	
	
}
