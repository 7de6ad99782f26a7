using LitJson;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds one label's settings keyed by event id; a single label instance can show different content
/// per event.
/// </summary>
public class CKModelLabelInfo : CK3DBASE
{
    public int m_ModelLabelID = 0;
    public Dictionary<int, ModelLabelInfo> m_ModelLabelsMap = new Dictionary<int, ModelLabelInfo>();
    public void MapToString()
    {
    }
}
