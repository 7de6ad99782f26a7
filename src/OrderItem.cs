/*
 * One row of the order list (pooled by MyOrderWidget): shows the order's book, price, time and pay
 * state. The detail button hides the list (EVENT_CLICK_ORDER) and opens the order's details; the
 * delete button puts the order into CUserInfoManager's order info and asks DeleteOrderWindow to
 * delete it.
 */
using UnityEngine;
using UnityEngine.UI;

public class OrderItem : MonoBehaviour
{
    public Text m_BookName;
    public Text m_PayPrice;
    public Text m_OrderTime;
    public Text m_PayStateDesc;
    public Button m_btnDetail;
    public Button m_btnDelete;
    public OrderDeatilWidget m_OrderDeatilWidget;

    public UserOrderInfo mUserOrderInfo;

    void Start()
    {
        m_btnDetail.onClick.AddListener(OpenDetail);
        m_btnDelete.onClick.AddListener(DeleteOrder);
    }

    public void InitOrderItem(UserOrderInfo info)
    {
        mUserOrderInfo = info;
        m_BookName.text = info.BookName;
        m_PayPrice.text = string.Format("¥ {0}", info.PayPrice);
        m_OrderTime.text = info.OrderTime;
        m_PayStateDesc.text = info.PayStateDesc;
    }

    private void OpenDetail()
    {
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange((int)eEventsInMyInfoCenter.EVENT_CLICK_ORDER);
        m_OrderDeatilWidget.gameObject.SetActive(true);
        m_OrderDeatilWidget.InitOrderDeatilWidget(mUserOrderInfo);
    }

    private void DeleteOrder()
    {
        CUserInfoManager.instance.m_OrderInfo.m_nOrderID = mUserOrderInfo.orderID;
        MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("DeleteOrderWindow", UILAYER.TOP);
    }
}
