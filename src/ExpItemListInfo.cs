using System.Collections.Generic;

/// <summary>
/// An experiment item list: its id, name, the event that shows it and its pictures.
/// </summary>
public class ExpItemListInfo
{
    public int m_id;
    public int m_eventid = -1;
    public string m_sResName = string.Empty;
    public List<ListItemInfo> m_ListItemInfos = new List<ListItemInfo>();
}
