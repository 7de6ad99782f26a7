/*
 * Lists the user's book orders as pooled OrderItem rows under m_Gird and filters them with three
 * toggles. InitMyOrderWidget returns the old rows to the pool, selects the all-orders toggle and
 * requests the list. ResloverJson turns each JSON entry into a UserOrderInfo, and CreateOrderItem
 * builds one row per order. The filters only show or hide existing rows by their PayStateDesc
 * text. ChangeHeight then broadcasts the sum of the visible row heights plus 600 so the page
 * around it can resize. EVENT_CLICK_ORDER flips OpenGrid on or off.
 */
using System.Collections.Generic;
using LitJson;
using ObjectPoolSystem;
using UnityEngine;
using UnityEngine.UI;

public class MyOrderWidget : MonoBehaviour {
    /// <summary>
    /// 选择
    /// </summary>
    public Toggle allOrderTog;
    public Toggle unpaidOrderTog;
    public Toggle cancelOrderTog;
    /// <summary>
    /// 预制父级
    /// </summary>
    [Header("父级")]
    public RectTransform m_Gird;
    /// <summary>
    /// 预制
    /// </summary>
    public OrderItem mOrderItem;
    /// <summary>
    /// Created in Awake, which runs before Start, so rows can be allocated as soon as the object is
    /// active.
    /// </summary>
    private CObjectPoolManager<OrderItem> mOrderItemPool;
    /// <summary>
    /// 开启
    /// </summary>
    public GameObject OpenGrid;

    /// <summary>
    /// Total height of the active rows, as last summed by ChangeHeight.
    /// </summary>
    private float mTargetHeight;

    /// <summary>
    /// 订单列表
    /// </summary>
    List<UserOrderInfo> userOrderInfoList = new List<UserOrderInfo>();
    /// <summary>
    /// 列表实例化
    /// </summary>
    List<OrderItem> OrderItemList = new List<OrderItem>();
    private void Awake()
    {
        mOrderItemPool = new CObjectPoolManager<OrderItem>();
        mOrderItemPool.InitUIPool(mOrderItem, 10, 25, m_Gird.gameObject, "OrderItem");
    }
    /// <summary>
    /// Returns every displayed row to the pool and empties the list, working from the last row to
    /// the first. Without this, a reload would add a second copy of each row.
    /// </summary>
    private void FreeOrderItem()
    {
        int count = this.OrderItemList.Count;
        if (count > 0)
        {
            for (int i = count - 1; i >= 0; i--)
                mOrderItemPool.Free(this.OrderItemList[i]);
        }
        this.OrderItemList.Clear();
    }
    // Use this for initialization
    void Start () {

        // Removed again in OnDestroy; the add and the remove must stay paired.
        EventManager.instance.getSyncListenEventManager.AddListener((int)eEventsInMyInfoCenter.EVENT_CLICK_ORDER, OpenOrHide);
        this.allOrderTog.onValueChanged.AddListener((value) => {
            this.OnClickToggleAll(value);
        });
        this.unpaidOrderTog.onValueChanged.AddListener((value) => {
            this.OnClickToggleUnpaid(value);
        });
        this.cancelOrderTog.onValueChanged.AddListener((value) => {
            this.OnClickToggleCancel(value);
        });
    }
    /// <summary>
    /// 初始化订单
    /// </summary>
    public void InitMyOrderWidget()
    {
        // Rows are freed before the request, so opening the list again does not duplicate them.
        FreeOrderItem();
        // If the toggle was off, setting it fires OnClickToggleAll. The rows were just freed, so
        // that call returns early on the empty list.
        this.allOrderTog.isOn = true;
        Singleton<PostMgr>.GetInst().GetOrderList("0","15","0", ResloverJson);
    }
    /// <summary>
    /// 解析Json
    /// </summary>
    /// <param name="jsonData"></param>
    private void ResloverJson(JsonData jsonData)
    {
        // The list is replaced before the code check, so a failed response leaves it empty and
        // creates no rows.
        this.userOrderInfoList = new List<UserOrderInfo>();
        int code = int.Parse(jsonData["code"].ToString());
        if (code != 0)
        {
            string strErr = jsonData["msg"].ToString();
            return;
        }
        JsonData datas = jsonData["data"];
        int length = datas.Count;
        for (int i = 0; i < length; i++)
        {
            JsonData data = datas[i];
            UserOrderInfo orderInfo = new UserOrderInfo();
            orderInfo.orderID = data["orderID"].ToString();
            orderInfo.BookId = int.Parse(data["BookId"].ToString());
            orderInfo.BookName = data["BookName"].ToString();
            orderInfo.BookPicUrl = data["BookPicUrl"].ToString();
            orderInfo.Publisher = data["Publisher"].ToString();
            orderInfo.PayPrice = data["PayPrice"].ToString();
            // Keeps the first 16 characters and swaps the T for a space, so YYYY-MM-DDThh:mm:ss
            // becomes YYYY-MM-DD hh:mm. The value must be at least 16 characters long for
            // Substring.
            orderInfo.OrderTime = data["OrderTime"].ToString().Substring(0,16).Replace("T"," ");
            // bool.Parse accepts only "True" or "False", ignoring case.
            orderInfo.PayState = bool.Parse(data["PayState"].ToString());
            orderInfo.PayStateDesc = data["PayStateDesc"].ToString();
            orderInfo.OrderNo = data["OrderNo"].ToString();
            orderInfo.PayWay = data["PayWay"].ToString();
            orderInfo.SerialNumber = data["SerialNumber"].ToString();
            this.userOrderInfoList.Add(orderInfo);
        }
        // CreateOrderItem appends to OrderItemList, so rows from any earlier response are freed first.
        FreeOrderItem();
        CreateOrderItem();
    }
    //选择全部
    private void OnClickToggleAll(bool value)
    {
        // Only the switch to on is handled; the toggle that turns on does the filtering.
        if(value)
        {
            
            // With no rows there is nothing to show and no height is broadcast.
            if (OrderItemList.Count == 0)
            {
                return;
            }
            for (int i = 0; i < OrderItemList.Count; i++)
            {
                OrderItemList[i].gameObject.SetActive(true);
            }
            ChangeHeight();
        }
       
    }
    //选择未付款
    private void OnClickToggleUnpaid(bool value)
    {
        if(value)
        {
           
            if (OrderItemList.Count == 0)
            {
                return;
            }
            for (int i = 0; i < OrderItemList.Count; i++)
            {
                // An exact text match on the pending-payment status 待支付; every other description
                // hides the row.
                if (OrderItemList[i].GetComponent<OrderItem>().mUserOrderInfo.PayStateDesc == "待支付")
                {
                    OrderItemList[i].gameObject.SetActive(true);
                }
                else
                {
                    OrderItemList[i].gameObject.SetActive(false);
                }
            }
            ChangeHeight();
        }
      
    }
    //已取消
    private void OnClickToggleCancel(bool value)
    {
        if(value)
        {
            if (OrderItemList.Count == 0)
            {
                return;
            }
            for (int i = 0; i < OrderItemList.Count; i++)
            {
                // An exact text match on the cancelled status 已取消; every other description hides
                // the row.
                if (OrderItemList[i].GetComponent<OrderItem>().mUserOrderInfo.PayStateDesc == "已取消")
                {
                    OrderItemList[i].gameObject.SetActive(true);
                }
                else
                {
                    OrderItemList[i].gameObject.SetActive(false);
                }
            }
            ChangeHeight();
        }
      

    }
    /// <summary>
    /// Rows are created visible whatever filter is on. InitMyOrderWidget selects the all-orders
    /// toggle before the request, so the two agree.
    /// </summary>
    private void CreateOrderItem()
    {
        int count = this.userOrderInfoList.Count;
        for(int i = 0;i < count;i++)
        {
            OrderItem orderItem = this.mOrderItemPool.Allocate();
            orderItem.gameObject.SetActive(true);
            // SetParent keeps the world transform by default, so the local position and scale are
            // reset right after it.
            orderItem.transform.SetParent(m_Gird);
            orderItem.GetComponent<RectTransform>().localPosition = Vector3.zero;
            orderItem.GetComponent<RectTransform>().localScale = Vector3.one;
            orderItem.InitOrderItem(userOrderInfoList[i]);
            this.OrderItemList.Add(orderItem);
        }
        ChangeHeight();
    }
    /// <summary>
    /// Example: three visible rows 120 high give 360, and 960 is broadcast once the fixed 600 is
    /// added.
    /// </summary>
    private void ChangeHeight()
    {
        mTargetHeight = 0;
        for (int i = 0; i < OrderItemList.Count; i++)
        {
            if(OrderItemList[i].gameObject.activeSelf)
            {
                mTargetHeight += OrderItemList[i].gameObject.GetComponent<RectTransform>().sizeDelta.y;
            }
        }
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<float>((int)eEventsInPersonCenter.EVEN_CHANGE_ORDER_HEIGHT, mTargetHeight + 600);
    }
    
    
    private void OpenOrHide()
    {
        // Flips OpenGrid's active state on each event.
        OpenGrid.SetActive(OpenGrid.activeSelf?false:true);
    }

    private void OnDestroy()
    {
        EventManager.instance.getSyncListenEventManager.RemoveListener((int)eEventsInMyInfoCenter.EVENT_CLICK_ORDER, OpenOrHide);
    }
    private void OnDisable()
    {
        // When the widget is disabled, the page goes back to the home window's stored previous
        // height.
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<float>((int)eEventsInPersonCenter.EVEN_CHANGE_ORDER_HEIGHT, CHomePageWindow.instance.m_PrePageWindowSize.y);

    }
}
