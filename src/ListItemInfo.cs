/// <summary>
/// One picture of an experiment item list: its id, image address and name.
/// </summary>
public class ListItemInfo
{
    public int m_ID;
    public string m_strImageURL = string.Empty;
    public string m_strItemName = string.Empty;
}
