/*
 * Data for one toggle list: one entry per toggle, each with an ID, display text and event IDs that
 * default to -1.
 */
using UnityEngine;
using System.Collections.Generic;
//选单列表
public class CKListToggleInfo : CKUIBase
{
    public List<ListToggleInfo> m_ListToggleInfos = new List<ListToggleInfo>();
}

public class ListToggleInfo
{
    public int m_ID;//ID
    public int m_nEventID = -1;//事件ID
    public int m_nCloseEventID = -1;//关闭事件ID
    public string m_strContent = "";//文本
}
