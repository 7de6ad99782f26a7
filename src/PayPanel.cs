/*
 * On enable it fetches the current order's details by the order ID held in CUserInfoManager, fills
 * in the book name, prices and cover image, and copies them into the shared OrderInfo. Pressing
 * pay sends that order ID and the chosen pay type code to PostMgr.GetPayment. A zero-code reply
 * has its data URL-escaped and passed to an Android activity method picked by the code. An Alipay
 * result of "9000" starts an order status query. A matching paid order opens PaySucessPanel, and
 * any other outcome of that query schedules another one five seconds later through Update, while
 * other Alipay results open PayDefaetPanel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using System;
using System.Text;
//支付
public class PayPanel : MonoBehaviour
{
	public Button btnback;
	public Text coupText;
	public Text textbookName;
	public Button btnAddCoupous;
	public Text textprice;
	public Text textpayPrice;
	public Toggle toggleargee;
	public Button btnpay;
	public Button btnActivate;
	public Image bookImg;

	public Toggle togAliType;  //支付类型为支付宝时，为开启
	public Toggle togWXType;   //支付类型为微信时，为开启；

	//在支付宝APP发起支付之后，模拟等待异步通知，5秒后主动查询
	private float checkOrderStateInterval = 0f;
	/// <summary>
	/// Pay type code saved when a payment request is sent, so ResolverPayJson can choose the native
	/// method once the reply arrives; it is set only on that path.
	/// </summary>
	string payType = string.Empty;

	void InitEvents()
	{
		// Kept hidden until LoadImage in ResolverJson delivers a sprite.
		bookImg.gameObject.SetActive(false);
		btnback.onClick.AddListener(OnbackClicked);
		btnAddCoupous.onClick.AddListener(OnAddCoupousClicked);
		toggleargee.onValueChanged.AddListener(OnargeeValueChanged);
		btnpay.onClick.AddListener(OnpayClicked);
		btnActivate.onClick.AddListener(OnActvateClicked);
	}

	#region BTN-Callback

	void OnbackClicked()
	{
		MonoSingleton<UIMgr>.GetInst().PushPanel("BookPanel");
	}

	void OnAddCoupousClicked()
	{
		MonoSingleton<UIMgr>.GetInst().PushPanel("CouponPanel");
	}

	void OnargeeValueChanged(bool value)
	{
		if (value)
		{

		}
	}

	/// <summary>
	/// Checks the Alipay toggle first, so it returns "1" when that toggle is on, "0" when only the
	/// WeChat toggle is on, and an empty string when neither is on.
	/// </summary>
	string GetPayType()
	{
		string payType = string.Empty;

		if (togAliType.isOn)  //如果是支付宝
		{
			payType = "1";
		}
		else if (togWXType.isOn)  //如果是微信支付方式
		{
			payType = "0";
		}
		return payType;
	}

	void OnpayClicked()
	{
		Debug.Log("跳转对应app支付");

		string payType = GetPayType();

		// A request is sent only when a pay type is chosen and CUserInfoManager holds a non-empty
		// order ID.
		if (string.IsNullOrEmpty(payType))
		{
			CDebug.Log("没有选择支付方式");
			CommonTips.instance.ShowTips("请选择支付方式", false);
		}
		else if (string.IsNullOrEmpty(CUserInfoManager.instance.m_OrderInfo.m_nOrderID))
		{
			CDebug.Log("订单异常，无法支付");
			CommonTips.instance.ShowTips("订单异常，无法支付", false);
		}
		else
		{
			this.payType = payType;
			Singleton<PostMgr>.GetInst().GetPayment(CUserInfoManager.instance.m_OrderInfo.m_nOrderID, payType, ResolverPayJson);
		}
	}

	void ResolverPayJson(JsonData json)
	{
		
	  
		// Int32.Parse throws if code is missing or not numeric.
		int ret = Int32.Parse(json["code"].ToString());

		if (ret != 0)
		{
			CDebug.LogError("PayTipWindow Error!" + json["msg"].ObjToString(string.Empty));
			CommonTips.instance.ShowTips(json["msg"].ObjToString(string.Empty), false);
		}
		else
		{
			//URL: Uniform Resource Locator， 统一资源定位符
			string mwebOrPageSign = WWW.EscapeURL(json["data"].ObjToString(string.Empty), Encoding.UTF8);    //临时支付签名
			// Reaches the running Android activity through UnityPlayer.currentActivity, so these
			// calls only work in an Android player.
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");


			// Uses the code saved in OnpayClicked, not the toggles' current state, so switching a
			// toggle while the request is pending does not change the method called.
			switch (payType)
			{
				case "1":
					jo.Call("aliPayV2", mwebOrPageSign);
					break;
				case "0":
					jo.Call("wxPayV3", mwebOrPageSign);
					break;
				default:
					CommonTips.instance.ShowTips("选择的支付方式暂未开放", false);
					break;
			}
		}

	}

	void OnActvateClicked()
	{

		Debug.Log("进入激活流程");
	}

	#endregion

	// Use this for initialization

	void Start()
	{
		InitEvents();

		EventManager.instance.getSyncListenEventManager.AddListener<string>(EventDefine.AliPayASOnResponse, AlipayASOnResponse, false);
	}

	void OnDestroy()
	{
		EventManager.instance.getSyncListenEventManager.RemoveListener<string>(EventDefine.AliPayASOnResponse, AlipayASOnResponse);
	}

	void OnEnable()
	{
		InitPayPanel();
	}

	void Update()
	{
		// Stays at zero, so nothing is polled, until ResolverOrderStateJson sets it to 5. On the
		// frame it reaches zero or below, one query is sent, and it stays non-positive until that
		// reply resets it.
		if (checkOrderStateInterval > 0f)
		{
			checkOrderStateInterval -= Time.deltaTime;
			if (checkOrderStateInterval <= 0)
			{
				//查询订单状态
				Singleton<PostMgr>.GetInst().GetPaymentOrderDetail(CUserInfoManager.instance.m_OrderInfo.m_nOrderID, ResolverOrderStateJson);
			}
		}

	}

	void AlipayASOnResponse(string resultStatus)
	{

		// Even on "9000" the panel does not switch here; PaySucessPanel opens only after the
		// server query reports the order as paid.
		if ("9000".Equals(resultStatus))
		{//支付成功
			Singleton<PostMgr>.GetInst().GetPaymentOrderDetail(CUserInfoManager.instance.m_OrderInfo.m_nOrderID, ResolverOrderStateJson);
			return;
		}

		MonoSingleton<UIMgr>.GetInst().PushPanel("PayDefaetPanel");

	}


	/// <summary>
	/// A non-zero code, an ID mismatch or any status other than paid falls through to the five
	/// second reset, so polling continues until PaySucessPanel opens.
	/// </summary>
	void ResolverOrderStateJson(JsonData json)
	{
		int ret = Int32.Parse(json["code"].ToString());

		if (ret != 0)
		{
			CDebug.LogError("解析 Error!");
			CommonTips.instance.ShowTips("查询订单状态异常", false);
		}
		else
		{

			JsonData data = json["data"];

			string orderId = data["id"].ToString();
			string orderStatus = data["status"].ToString();
			CDebug.Log("id:" + orderId + ",status:" + orderStatus + ",m_nOrderID:" + CUserInfoManager.instance.m_OrderInfo.m_nOrderID);
			if (orderId.Equals(CUserInfoManager.instance.m_OrderInfo.m_nOrderID))
			{
				// The status is compared as text against OrderStatus.PAYMENT's integer value.
				if (orderStatus == ((int)OrderStatus.PAYMENT).ToString())
				{  //订单完成 
					MonoSingleton<UIMgr>.GetInst().PushPanel("PaySucessPanel");
					return;
				}
			}
			else
			{
				CDebug.LogError("异常：返回的订单ID和本地的ID不一致");
				CommonTips.instance.ShowTips("异常：返回的订单ID和本地的ID不一致", false);
			}
		}

		//主动查询订单状态失败，重新在5秒后查询
		checkOrderStateInterval = 5f;
	}

	/// <summary>
	/// 初始化支付页面，订单信息（主动查询订单状态）
	/// </summary>
	public void InitPayPanel()
	{
		// Its callback only fills the display and does not start status polling.
		Singleton<PostMgr>.GetInst().GetPaymentOrderDetail(CUserInfoManager.instance.m_OrderInfo.m_nOrderID, ResolverJson);
	}

	void ResolverJson(JsonData json)
	{
		int ret = Int32.Parse(json["code"].ToString());

		if (ret != 0)
		{
			// On a non-zero code only an error is logged, so the fields keep whatever they showed
			// before.
			CDebug.LogError("解析 Error!");
		}
		else
		{

			JsonData data = json["data"];

			string bookName = data["goodsName"].ToString();
			string vendorName = data["Vendor"].ToString();
			string status = data["status"].ToString();
			string finalPrice = data["total"].ToString();
			string imgUrl = data["Imgurl"].ToString();

			textbookName.text = bookName;

			// The price and the payable amount both show the same total.
			textprice.text = string.Format("¥ {0}元", finalPrice);
			textpayPrice.text = string.Format("¥ {0}元", finalPrice);

			// Writes into the shared OrderInfo so other code can read the name, vendor, image and
			// price.
			OrderInfo order = CUserInfoManager.instance.m_OrderInfo;
			order.m_nOrderShopName = bookName;
			order.m_strVendor = vendorName;
			order.m_strImageUrl = imgUrl;
			order.m_nOrderPrice = finalPrice;

			Singleton<PostMgr>.GetInst().LoadImage(imgUrl, delegate (Sprite sprite)
			{
				bookImg.sprite = sprite;
				bookImg.gameObject.SetActive(true);
			});
		}
	}


}
