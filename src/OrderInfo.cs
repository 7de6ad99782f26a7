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
}
