/// <summary>
/// Book line with an id and three strings, each empty by default.
/// </summary>
public class OrderBookInfo
{
    public int m_BookId;
    public string m_BookContent = string.Empty;
    public string m_BookPrice = string.Empty;
    public string m_GetegoryName = string.Empty;
}
