using UnityEngine;

/// <summary>
/// 当目标被识别后回调事件
/// </summary>
public class CARTargetEvent : MonoBehaviour
{
    private System.Action m_Event;
    private bool m_EnableInvoked;

    void Start()
    {
        if (m_Event != null && !m_EnableInvoked)
            m_Event();
    }

    private void OnEnable()
    {
        if (m_Event != null)
        {
            m_Event();
            m_EnableInvoked = true;
        }
    }


    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="action"></param>
    public void InitARTargetEvent(System.Action action)
    {
        m_Event = action;
    }
}
