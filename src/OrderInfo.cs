/*
 * Holds one order as public fields; strings start empty and lists start as new empty lists, so
 * readers get empty values, not null, until assigned.
 */
using System.Collections.Generic;

public class OrderInfo
{
    /// <summary>
    /// Has no initializer, so it stays null until set.
    /// </summary>
    public string StrBookOrderNum { get; set; }
    public string m_OrderID = string.Empty;
    public List<int> m_StrShopCarID = new List<int>();
    public string m_OrderNo = string.Empty;
    public string m_OrderPrice = string.Empty;
    public string m_OrderContent = string.Empty;
    /// <summary>
    /// Starts at the enum's zero value until assigned.
    /// </summary>
    public eOrderState m_OderState;
    public string m_OrderShopName = string.Empty;
    public string m_OrderShopCe = string.Empty;
    public string m_StrVendor = string.Empty;
    public string m_OrderPayPrice = string.Empty;
    public string m_StrImageUrl = string.Empty;
    public string m_PayType = string.Empty;
    public string m_OrderDate = string.Empty;
    public string m_PayDate = string.Empty;
    public List<OrderBookInfo> m_OrderBookList = new List<OrderBookInfo>();

    //旧版名称,与上面的字段是同一份数据
    public string m_nOrderID { get { return m_OrderID; } set { m_OrderID = value; } }
    public string m_nOrderNo { get { return m_OrderNo; } set { m_OrderNo = value; } }
    public string m_nOrderPrice { get { return m_OrderPrice; } set { m_OrderPrice = value; } }
    public string m_nOrderShopName { get { return m_OrderShopName; } set { m_OrderShopName = value; } }
    public string m_nOrderContent { get { return m_OrderContent; } set { m_OrderContent = value; } }
    public string m_strVendor { get { return m_StrVendor; } set { m_StrVendor = value; } }
    public string m_strImageUrl { get { return m_StrImageUrl; } set { m_StrImageUrl = value; } }
}
