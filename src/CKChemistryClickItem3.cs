/*
 * Runs a two-click lid item: the first completed click plays an opening animation and the next one
 * plays a closing animation, each through events sent to EventMgr. CurrentClickTypeClickCount
 * picks the branch, and the three trigger colliders are switched so that only one of them is
 * enabled at each stage. After the opening click, handling stays off until ActiveCloseState
 * receives a matching item type. That call re-enables handling and collider 2 for the closing
 * click. Object lists are hidden or shown at each animation's start, at the opening animation's
 * end, and after an optional delay.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 点击道具3
/// 第一次点击播放开盖动画，控制物体的显示隐藏
/// 再次点击播放关盖动画，完成后激活结束时的物体
/// </summary>
public class CKChemistryClickItem3 : CKChemistryClickBaseItem
{
    /// <summary>
    /// Required. If it is empty, EndClick logs an error and plays nothing, but the click counter
    /// still advances.
    /// </summary>
    [Header("开始点击动画 --- (必填)")]
    public string m_StartClickAnimName;
    [Header("结束点击动画 --- (必填)")]
    public string m_EndClickAnimName;
    /// <summary>
    /// Each stage's pair of arrays is walked by one helper below, hide list first. An object placed
    /// in both the hide and show list of the same stage therefore ends up active. Null entries are
    /// skipped with a warning.
    /// </summary>
    [Header("开盖动画开始控制隐藏的物体")]
    public GameObject[] m_OpenAnimStartControlHide;
    [Header("开盖动画开始控制显示的物体")]
    public GameObject[] m_OpenAnimStartControlActivate;
    [Header("开盖动画结束控制隐藏的物体")]
    public GameObject[] m_OpenAnimEndControlHide;
    [Header("开盖动画结束控制显示的物体")]
    public GameObject[] m_OpenAnimEndControlActivate;
    [Header("关盖动画开始控制隐藏的物体")]
    public GameObject[] m_CloseAnimStartControlHide;
    [Header("关盖动画开始控制显示的物体")]
    public GameObject[] m_CloseAnimStartControlActivate;

    /// <summary>
    /// A value above -1 is sent as a string with the feature-camera event when the matching click
    /// starts. The default -1 sends nothing.
    /// </summary>
    [Header("开盖特写镜头的ID")]        
    [Header("-----特写镜头的设置-----")]        
    public int m_FeatureCameraID1 = -1;    
    [Header("关盖特写镜头的ID")]
    public int m_FeatureCameraID2 = -1;
    /// <summary>
    /// Only a value greater than 0 makes EndClick send this time and OpenAnimStartDelayAction
    /// through an event. At 0 or below, the two delayed arrays below are never touched.
    /// </summary>
    [Header("开盖动画开始，延迟显示隐藏物体的时间，大于0生效")]
    [Header("-----动画延迟显示隐藏的物体-----")]
    public float m_OpenAnimStartDelayControlTime;
    [Header("开盖动画开始,延迟控制隐藏的物体")]
    public GameObject[] m_OpenAnimStartDelayControlHide;
    [Header("开盖动画开始,延迟控制显示的物体")]
    public GameObject[] m_OpenAnimStartDelayControlActivate;


    /// <summary>
    /// Closing counterpart of m_OpenAnimStartDelayControlTime. It hands CloseAnimStartDelayAction
    /// to the same event when greater than 0.
    /// </summary>
    [Header("关盖动画开始，延迟显示隐藏物体的时间，大于0生效")]
    public float m_CloseAnimStartDelayControlTime;
    [Header("关盖动画开始,延迟控制隐藏的物体")]
    public GameObject[] m_CloseAnimStartDelayControlHide;
    [Header("关盖动画开始,延迟控制显示的物体")]
    public GameObject[] m_CloseAnimStartDelayControlActivate;
    /// <summary>
    /// Does work only when hasStartClick is true, and clears it at the end in every case. Count 0
    /// selects the opening branch, and any other count selects the closing one.
    /// </summary>
    public override void EndClick()
    {
        base.EndClick();
        if (hasStartClick)
        {
            if (CurrentClickTypeClickCount == 0)
            {
                if (!string.IsNullOrEmpty(m_StartClickAnimName))
                {
                    if (m_FeatureCameraID1 > -1)
                    {
                        EventMgr.GetInst().EventTrigger(EventID.OnPrepareFromAnimationFeatureCamera, m_FeatureCameraID1.ToString());
                    }
                    // Start-of-opening toggles are applied before the animation event is sent.
                    // OpenAnimEndActiveObj is passed along with the event as its callback.
                    OpenAnimStartActiveObj();
                    EventMgr.GetInst().EventTrigger(EventID.OnClickPlayPrepareAndAutomaticEnd, m_StartClickAnimName, true, OpenAnimEndActiveObj);
                    if (m_OpenAnimStartDelayControlTime > 0)
                    {
                        EventMgr.GetInst().EventTrigger(EventID.OnReactStartDelayControlItem
                            , m_OpenAnimStartDelayControlTime, OpenAnimStartDelayAction);
                    }
                    // After opening, only collider 1 stays enabled and handling is off.
                    // ActiveCloseState later swaps in collider 2 and turns handling back on.
                    CanHandler = false;
                    m_TriigerCollider[0].enabled = false;
                    m_TriigerCollider[1].enabled = true;
                    m_TriigerCollider[2].enabled = false;
                }
                else
                {
                    DebugHelper.LogError("点击道具3 : " + gameObject.name + " 的开始点击动画为空");
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(m_EndClickAnimName))
                {
                    if (m_FeatureCameraID2 > -1)
                    {
                        EventMgr.GetInst().EventTrigger(EventID.OnPrepareFromAnimationFeatureCamera, m_FeatureCameraID2.ToString());
                    }
                    CloseAnimStartActiveObj();
                    // The base ActivateGameObject is passed as the closing callback, since this
                    // class has no end-of-closing lists of its own.
                    EventMgr.GetInst().EventTrigger(EventID.OnClickPlayPrepareAndAutomaticEnd, m_EndClickAnimName, true, ActivateGameObject);
                    if (m_CloseAnimStartDelayControlTime > 0)
                    {
                        EventMgr.GetInst().EventTrigger(EventID.OnReactStartDelayControlItem
                            , m_CloseAnimStartDelayControlTime, CloseAnimStartDelayAction);
                    }
                    // Closing marks the item finished and disables all three colliders. It also
                    // sends the arrow event with false and a zero position.
                    CanHandler = false;
                    HasFinish = true;
                    m_TriigerCollider[0].enabled = false;
                    m_TriigerCollider[1].enabled = false;
                    m_TriigerCollider[2].enabled = false;
                    EventMgr.GetInst().EventTrigger(EventID.OnClickItemSetArrow, false, Vector3.zero);
                }
                else
                {
                    DebugHelper.LogError("点击道具3 : " + gameObject.name + " 的结束点击动画为空");
                }
            }
            // Runs even on the error path. For example, with an empty m_StartClickAnimName the
            // count still goes from 0 to 1, and the next click takes the closing branch.
            CurrentClickTypeClickCount++;
        }
        hasStartClick = false;
    }
    /// <summary>
    /// Reacts only when itemType equals this item's ItemType. It re-enables handling, leaves only
    /// collider 2 enabled, and, if m_IsShowArrow is set, sends the arrow event with that collider's
    /// world position. m_TriigerCollider needs at least three entries.
    /// </summary>
    public override void ActiveCloseState(eChemistryItemType itemType)
    {
        base.ActiveCloseState(itemType);
        if (itemType == ItemType)
        {
            CanHandler = true;
            m_TriigerCollider[0].enabled = false;
            m_TriigerCollider[1].enabled = false;
            m_TriigerCollider[2].enabled = true;
            if(m_IsShowArrow)
            {
                EventMgr.GetInst().EventTrigger(EventID.OnClickItemSetArrow, true, m_TriigerCollider[2].transform.position);
            }
        }
    }

    /// <summary>
    /// Called synchronously from EndClick, so these objects change on the same frame the click
    /// ends.
    /// </summary>
    private void OpenAnimStartActiveObj()
    {
        if(m_OpenAnimStartControlHide.Length != 0 || m_OpenAnimStartControlActivate.Length != 0)
        {   
            for (int i = 0; i < m_OpenAnimStartControlHide.Length; i++)
            {
                if (m_OpenAnimStartControlHide[i] != null)
                {
                    m_OpenAnimStartControlHide[i].SetActive(false);
                }
                else
                {
                    DebugHelper.LogWarning("动画开始控制隐藏的物体：" + gameObject.name);
                }
            }
            for (int i = 0; i < m_OpenAnimStartControlActivate.Length; i++)
            {
                if (m_OpenAnimStartControlActivate[i] != null)
                {
                    m_OpenAnimStartControlActivate[i].SetActive(true);
                }
                else
                {
                    DebugHelper.LogWarning("动画开始控制显示的物体：" + gameObject.name);
                }
            }
        }
    }

    /// <summary>
    /// Used only as the callback handed over with the opening animation event. It applies the
    /// opening-end lists in the same hide-then-show order.
    /// </summary>
    private void OpenAnimEndActiveObj()
    {
        if (m_OpenAnimEndControlHide.Length != 0 || m_OpenAnimEndControlActivate.Length != 0)
        {
            for (int i = 0; i < m_OpenAnimEndControlHide.Length; i++)
            {
                if (m_OpenAnimEndControlHide[i] != null)
                {
                    m_OpenAnimEndControlHide[i].SetActive(false);
                }
                else
                {
                    DebugHelper.LogWarning("动画结束控制隐藏的物体为空：" + gameObject.name);
                }
            }
            for (int i = 0; i < m_OpenAnimEndControlActivate.Length; i++)
            {
                if (m_OpenAnimEndControlActivate[i] != null)
                {
                    m_OpenAnimEndControlActivate[i].SetActive(true);
                }
                else
                {
                    DebugHelper.LogWarning("动画结束控制显示的物体为空：" + gameObject.name);
                }
            }
        }
    }

    /// <summary>
    /// Closing counterpart of OpenAnimStartActiveObj, called from EndClick before the closing
    /// animation event is sent.
    /// </summary>
    private void CloseAnimStartActiveObj()
    {
        if (m_CloseAnimStartControlHide.Length != 0 || m_CloseAnimStartControlActivate.Length != 0)
        {
            for (int i = 0; i < m_CloseAnimStartControlHide.Length; i++)
            {
                if (m_CloseAnimStartControlHide[i] != null)
                {
                    m_CloseAnimStartControlHide[i].SetActive(false);
                }
                else
                {
                    DebugHelper.LogWarning("动画开始控制隐藏的物体：" + gameObject.name);
                }
            }
            for (int i = 0; i < m_CloseAnimStartControlActivate.Length; i++)
            {
                if (m_CloseAnimStartControlActivate[i] != null)
                {
                    m_CloseAnimStartControlActivate[i].SetActive(true);
                }
                else
                {
                    DebugHelper.LogWarning("动画开始控制显示的物体：" + gameObject.name);
                }
            }
        }
    }

    /// <summary>
    /// Runs only if the delay event invokes it; it is registered only when
    /// m_OpenAnimStartDelayControlTime is greater than 0.
    /// </summary>
    private void OpenAnimStartDelayAction()
    {
        if (m_OpenAnimStartDelayControlHide.Length != 0 || m_OpenAnimStartDelayControlActivate.Length != 0)
        {
            for (int i = 0; i < m_OpenAnimStartDelayControlHide.Length; i++)
            {
                if (m_OpenAnimStartDelayControlHide[i] != null)
                {
                    m_OpenAnimStartDelayControlHide[i].SetActive(false);
                }
                else
                {
                    DebugHelper.LogWarning("动画开始延迟控制隐藏的物体为空：" + gameObject.name);
                }
            }
            for (int i = 0; i < m_OpenAnimStartDelayControlActivate.Length; i++)
            {
                if (m_OpenAnimStartDelayControlActivate[i] != null)
                {
                    m_OpenAnimStartDelayControlActivate[i].SetActive(true);
                }
                else
                {
                    DebugHelper.LogWarning("动画开始延迟控制显示的物体为空：" + gameObject.name);
                }
            }
        }
    }

    /// <summary>
    /// Registered only when m_CloseAnimStartDelayControlTime is greater than 0, and applies the
    /// closing delayed lists in hide-then-show order.
    /// </summary>
    private void CloseAnimStartDelayAction()
    {
        if (m_CloseAnimStartDelayControlHide.Length != 0 || m_CloseAnimStartDelayControlActivate.Length != 0)
        {
            for (int i = 0; i < m_CloseAnimStartDelayControlHide.Length; i++)
            {
                if (m_CloseAnimStartDelayControlHide[i] != null)
                {
                    m_CloseAnimStartDelayControlHide[i].SetActive(false);
                }
                else
                {
                    DebugHelper.LogWarning("动画开始延迟控制隐藏的物体为空：" + gameObject.name);
                }
            }
            for (int i = 0; i < m_CloseAnimStartDelayControlActivate.Length; i++)
            {
                if (m_CloseAnimStartDelayControlActivate[i] != null)
                {
                    m_CloseAnimStartDelayControlActivate[i].SetActive(true);
                }
                else
                {
                    DebugHelper.LogWarning("动画开始延迟控制显示的物体为空：" + gameObject.name);
                }
            }
        }
    }
}
