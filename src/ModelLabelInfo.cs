/*
 * Holds one model label's settings as public fields on a CKUIBase subclass: text, popup content,
 * image and video links, sizes, rotations, and target, camera and event IDs.
 */
using UnityEngine;

public class ModelLabelInfo : CKUIBase
{
    public string m_strName = "";
    public float m_fHeigh = 0.0f;
    public float m_fLength = 0.0f;
    public Vector3 m_HeightRot = Vector3.zero;
    public Vector3 m_LengthRot = Vector3.zero;
    public int m_nCameraID = 0;

    public Vector3 m_LabelRot = Vector3.zero;
    public Vector2 m_LabelSize = Vector2.zero;
    public string m_TargetPath = "";
    public int m_TargetID = 0;

    public string m_strLabel = "";          // 标签文字
    public string m_strLabelContent = "";   // 标签弹出文本
    public string m_ImageUrl = "";          // 标签图片
    public string m_VideoUrl = "";          // 标签视频
    /// <summary>
    /// Starts at -1, while the other IDs here start at 0.
    /// </summary>
    public int m_EventTriggerID = -1;    // 点击热点触发的交互动画ID

    public int m_EventID = 0;      // 消耗事件的ID
    public bool m_IsHideWhenBack = false;   // 回到上一步相机是否隐藏
}
