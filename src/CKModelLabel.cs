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

/// <summary>
/// Per-event placement of a label: sizes, rotations, the camera, and the target path it attaches
/// to.
/// </summary>
public class ModelLabelInfo
{
    public int m_EventID = -1;
    public Vector2 m_LabelSize = Vector2.one;
    public Vector3 m_HeightRot = Vector3.zero;
    public Vector3 m_LengthRot = Vector3.zero;
    public Vector3 m_LabelRot = Vector3.zero;
    /// <summary>
    /// 长度
    /// </summary>
    public float m_fLength = 0.0f;
    /// <summary>
    /// 高度
    /// </summary>
    public float m_fHeigh = 0.0f;
    /// <summary>
    /// 摄像机ID
    /// </summary>
    public int m_nCameraID = 0;
    public int m_TargetID=0;
    public string m_TargetPath = string.Empty;
    public string m_strLabel = string.Empty;
}
