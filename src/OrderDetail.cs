using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Order row used by the detail page. PayState true means paid. PayPrice is kept as text, so "0" is
/// compared as a string.
/// </summary>
public class UserOrderInfo
{
	/// <summary>
	/// 订单ID
	/// </summary>
	public string orderID = string.Empty;
	/// <summary>
	/// 图书ID
	/// </summary>
	public int BookId;
	/// <summary>
	/// 图书名
	/// </summary>
	public string BookName = string.Empty;
	/// <summary>
	/// 图书缺省小图
	/// </summary>
	public string BookPicUrl = string.Empty;
	/// <summary>
	/// 出版社
	/// </summary>
	public string Publisher = string.Empty;
	/// <summary>
	/// 订单总金额
	/// </summary>
	public string PayPrice = string.Empty;
	/// <summary>
	/// 支付状态 已经支付, ture 未支付，false
	/// </summary>
	public bool PayState = false;
	/// <summary>
	/// 订单时间
	/// </summary>
	public string OrderTime = string.Empty;
	/// <summary>
	/// 支付状态
	/// </summary>
	public string PayStateDesc = string.Empty;
	/// <summary>
	/// 订单编号
	/// </summary>
	public string OrderNo = string.Empty;
	/// <summary>
	/// 支付方式
	/// </summary>
	public string PayWay = string.Empty;
	/// <summary>
	/// 第三方流水号
	/// </summary>
	public string SerialNumber = string.Empty;
}
/// <summary>
/// 我的订单详情页
/// </summary>
public class OrderDetail : MonoBehaviour
{
	public Text OrderTime;//订单时间
	public Text OrderNo;//订单编号
	public Text OrderPrice;//订单总金额
	public Text OrderName; //书名信息
	public Text OrderNeedPay;//应付金额
	public Text PayWay; //支付方式
	public Text SerialNo;//流水号
	public Text OrderSTime;//订单时间（流水记录下方）
	public Button btnRet; //返回按钮
	public Button btnGoBuy;//我要购买
	/// <summary>
	/// Set on each InitOrderDeatilWidget call and read later by GoBuy. It stays null until the
	/// first init.
	/// </summary>
	private UserOrderInfo userOrder;
	public OrderPanel myOrderPanel;
	// Use this for initialization
	void Start()
	{
		// Notify listeners first, then rebuild the order list, then hide this page, so the list is
		// current when it shows again.
		btnRet.onClick.AddListener(() =>
		{
			EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(EventDefine.MyOrderPanelBackClicked);
			myOrderPanel.InitMyOrderWidget();
			gameObject.SetActive(false);
		});
	}
	/// <summary>
	/// 订单详情界面的信息初始化
	/// </summary>
	/// <param name="userOrderInfo"></param>
	public void InitOrderDeatilWidget(UserOrderInfo userOrderInfo)
	{
		// This widget is reused for each order. Without clearing, every earlier order's GoBuy
		// would stay bound and fire on one click.
		btnGoBuy.onClick.RemoveAllListeners();
		//先移除以前绑定的监听
		this.userOrder = userOrderInfo;
		OrderTime.text = "创建时间： " + userOrder.OrderTime;
		OrderNo.text = "商品订单： " + userOrder.OrderNo;
		OrderPrice.text = "订单金额： ¥ " + userOrder.PayPrice;
		OrderNeedPay.text = "应付金额： ¥ " + userOrder.PayPrice;
		OrderName.text = "商品名称 :    " + userOrder.BookName;
		// Only a paid order shows its payment way; unpaid ones show a pending label.
		PayWay.text = userOrder.PayState ? "支付方式： " + userOrder.PayWay : "支付方式： 待支付";
		SerialNo.text = "第三方流水号： " + userOrder.SerialNumber;
		OrderSTime.text = "创建时间： " + userOrder.OrderTime;

		if (userOrder.PayStateDesc == "已完成")
		{//支付成功就没有我要购买按钮
			btnGoBuy.gameObject.SetActive(false);
		}
		else
		{
			if (userOrder.PayPrice == "0")
			{
				btnGoBuy.gameObject.SetActive(false);
			}
			btnGoBuy.gameObject.SetActive(true); //当支付异常或者支付未完成时，显示“我要购买”按钮
		}
		// Bound once per init, paired with the RemoveAllListeners above.
		btnGoBuy.onClick.AddListener(GoBuy);


		//不显示“我要购买”
		btnGoBuy.gameObject.SetActive(false); 
	}
	/// <summary>
	/// Puts this order's book and ids into the shared order info, then raises the purchase event so
	/// the pay flow picks up the same order.
	/// </summary>
	public void GoBuy()
	{
		// No order yet, or a price of "0", means there is nothing to pay.
		if (userOrder == null || userOrder.PayPrice == "0")
		{  //还没有开启订单
			return;
		}
		/*--- 点击“我要购买”，尝试重新支付 ---*/
		CUserInfoManager.instance.m_CurrBID = userOrder.BookId;
		// Both number and ID are set because the pay panel uses m_nOrderID to call PayBook and
		// query status.
		CUserInfoManager.instance.m_OrderInfo.m_nOrderNo = userOrder.OrderNo;
		CUserInfoManager.instance.m_OrderInfo.m_nOrderID = userOrder.orderID;
		EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(EventDefine.OrderPruchaseClick);
	}
}
