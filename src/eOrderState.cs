// Order state numbers as the server sends them (CStringExt.GetOrderInfo casts them unchecked).
public enum eOrderState
{
}
