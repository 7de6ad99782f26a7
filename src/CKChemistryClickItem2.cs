/*
 * Two-stage click item. The first completed click plays the open animation and disables both
 * triggers. The item then waits for a close-state broadcast naming its ItemType before it
 * re-enables input on the second trigger. The next click plays the close animation, marks the item
 * finished and hides the arrow. CurrentClickTypeClickCount selects the stage, and each stage has
 * its own feature camera and its own immediate and delayed object toggles.
 */
using UnityEngine;

/// <summary>
/// 两种点击动画
/// 开 关
/// </summary>
public class CKChemistryClickItem2 : CKChemistryClickBaseItem {

    /// <summary>
    /// Both animation names are required; an empty one logs an error instead of playing.
    /// </summary>
    [Header("开始点击动画 --- (必填)")]
    public string m_StartClickAnimName;
    [Header("结束点击动画 --- (必填)")]
    public string m_EndClickAnimName;

    /// <summary>
    /// A value of -1 turns off the camera switch for that stage.
    /// </summary>
    [Header("开盖特写镜头的ID")]
    [Header("-----特写镜头的设置-----")]
    public int m_FeatureCameraID1 = -1;
    [Header("关盖特写镜头的ID")]
    public int m_FeatureCameraID2 = -1;

    /// <summary>
    /// The open stage has both start and end toggle lists; the close stage has only start lists,
    /// because its end runs ActivateGameObject.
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
    /// Each delay takes effect only when greater than 0; its objects are toggled by the delay
    /// event's callback.
    /// </summary>
    [Header("开盖动画开始，延迟显示隐藏物体的时间，大于0生效")]
    [Header("-----动画延迟显示隐藏的物体-----")]
    public float m_OpenAnimStartDelayControlTime;

    [Header("开盖动画开始,延迟控制隐藏的物体")]
    public GameObject[] m_OpenAnimStartDelayControlHide;

    [Header("开盖动画开始,延迟控制显示的物体")]
    public GameObject[] m_OpenAnimStartDelayControlActivate;

    [Header("关盖动画开始，延迟显示隐藏物体的时间，大于0生效")]
    public float m_CloseAnimStartDelayControlTime;

    [Header("关盖动画开始,延迟控制隐藏的物体")]
    public GameObject[] m_CloseAnimStartDelayControlHide;

    [Header("关盖动画开始,延迟控制显示的物体")]
    public GameObject[] m_CloseAnimStartDelayControlActivate;

    public override void EndClick()
    {
        base.EndClick();

        // Without a preceding StartClick the release is ignored and the count stays the same.
        if (hasStartClick)
        {
            // 0 means the lid has not been opened yet; any higher count takes the close branch.
            if (CurrentClickTypeClickCount == 0)
            {
                if (!string.IsNullOrEmpty(m_StartClickAnimName))
                {
                    if(m_FeatureCameraID1 > -1)
                    {
                        Singleton<EventMgr>.GetInst().EventTrigger<string>(EventID.OnPrepareFromAnimationFeatureCamera, m_FeatureCameraID1.ToString());
                    }

                    // The immediate toggles run before the animation is requested, so they apply
                    // as the animation begins.
                    OpenAnimStartActiveObj();

                    // OpenAnimEndActiveObj runs when the open animation ends and applies the
                    // end-of-open object toggles.
                    Singleton<EventMgr>.GetInst().EventTrigger<string, bool, System.Action>(EventID.OnClickPlayPrepareAndAutomaticEnd, m_StartClickAnimName, true, OpenAnimEndActiveObj);

                    if (m_OpenAnimStartDelayControlTime > 0)
                    {
                        Singleton<EventMgr>.GetInst().EventTrigger<float, System.Action>(EventID.OnReactStartDelayControlItem,
                            m_OpenAnimStartDelayControlTime, OpenAnimStartDelayAction);
                    }

                    // Both triggers stay off and HasFinish stays false here; only ActiveCloseState
                    // reopens the item, and CKChemistryClickItem1.ActiveClickItemCloseState can
                    // raise that event.
                    CanHandler = false;
                    // m_TriigerCollider needs at least two entries, because index 1 is used in
                    // both stages.
                    m_TriigerCollider[0].enabled = false;
                    m_TriigerCollider[1].enabled = false;
                }
                else
                {
                    DebugHelper.LogError("点击道具2 : " + gameObject.name + " 的开始点击动画为空");
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(m_EndClickAnimName))
                {
                    if (m_FeatureCameraID2 > -1)
                    {
                        // Uses the close-stage camera ID, which is separate from the open-stage
                        // one.
                        Singleton<EventMgr>.GetInst().EventTrigger<string>(EventID.OnPrepareFromAnimationFeatureCamera, m_FeatureCameraID2.ToString());
                    }

                    CloseAnimStartActiveObj();

                    // The close animation ends by calling ActivateGameObject, the same completion
                    // callback CKChemistryClickItem1 uses when it advances automatically.
                    Singleton<EventMgr>.GetInst().EventTrigger<string, bool, System.Action>(EventID.OnClickPlayPrepareAndAutomaticEnd, m_EndClickAnimName, true, ActivateGameObject);

                    if (m_CloseAnimStartDelayControlTime > 0)
                    {
                        Singleton<EventMgr>.GetInst().EventTrigger<float, System.Action>(EventID.OnReactStartDelayControlItem,
                            m_CloseAnimStartDelayControlTime, CloseAnimStartDelayAction);
                    }

                    // Final stage: input is locked, the item is finished, and the arrow shown by
                    // ActiveCloseState is hidden.
                    CanHandler = false;
                    HasFinish = true;
                    m_TriigerCollider[0].enabled = false;
                    m_TriigerCollider[1].enabled = false;
                    Singleton<EventMgr>.GetInst().EventTrigger<bool,Vector3>(EventID.OnClickItemSetArrow, false, Vector3.zero);
                }
                else
                {
                    DebugHelper.LogError("点击道具2 : " + gameObject.name + " 的结束点击动画为空");
                }
            }
            // Incremented whenever a press came before the release, even when an animation name
            // was empty and only an error was logged, so after one click the next one always takes
            // the close branch.
            CurrentClickTypeClickCount++;
        }
        hasStartClick = false;
    }

    public override void ActiveCloseState(eChemistryItemType itemType)
    {
        // The base implementation is empty; the call keeps the override chain intact.
        base.ActiveCloseState(itemType);
        // Every click item receives this broadcast, and only the one whose ItemType matches
        // reacts.
        if (itemType == ItemType)
        {
            // Re-enables input and switches to the second, end trigger; when m_IsShowArrow is set,
            // the arrow points at that trigger's world position.
            CanHandler = true;
            m_TriigerCollider[0].enabled = false;
            m_TriigerCollider[1].enabled = true;
            if (m_IsShowArrow)
            {
                Singleton<EventMgr>.GetInst().EventTrigger<bool,Vector3>(EventID.OnClickItemSetArrow, true, m_TriigerCollider[1].transform.position);
            }
        }
    }

    /// <summary>
    /// 开盖动画开始控制
    /// </summary>
    private void OpenAnimStartActiveObj()
    {
        // Every toggle helper in this class follows one pattern: return early when both arrays are
        // empty, hide first and then show so an object in both lists ends up active, and warn on
        // null entries.
        if(m_OpenAnimStartControlHide.Length == 0 && m_OpenAnimStartControlActivate.Length == 0)
        {
            return;
        }
        for (int i = 0; i < m_OpenAnimStartControlHide.Length; i++)
        {
            if(m_OpenAnimStartControlHide[i] != null)
            {
                m_OpenAnimStartControlHide[i].SetActive(false);
            }
            else
            {
                DebugHelper.LogWarning("动画结束控制隐藏的物体为空：" + gameObject.name);
            }
        }

        for (int i = 0; i < m_OpenAnimStartControlActivate.Length; i++)
        {
            if(m_OpenAnimStartControlActivate[i] != null)
            {
                m_OpenAnimStartControlActivate[i].SetActive(true);
            }
            else
            {
                DebugHelper.LogWarning("动画开始控制显示的物体为空：" + gameObject.name);
            }
            
        }
    }

    /// <summary>
    /// 开盖动画结束控制
    /// </summary>
    private void OpenAnimEndActiveObj()
    {
        // Called as the open animation's end callback rather than at click time.
        if (m_OpenAnimEndControlHide.Length == 0 && m_OpenAnimEndControlActivate.Length == 0)
        {
            return;
        }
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

    /// <summary>
    /// Runs at the start of the close click, before the close animation is requested.
    /// </summary>
    private void CloseAnimStartActiveObj()
    {
        if(m_CloseAnimStartControlHide.Length == 0 && m_CloseAnimStartControlActivate.Length == 0)
        {
            return;
        }
        for (int i = 0; i < m_CloseAnimStartControlHide.Length; i++)
        {
            if(m_CloseAnimStartControlHide[i] != null)
            {
                m_CloseAnimStartControlHide[i].SetActive(false);
            }
            else
            {
                DebugHelper.LogWarning("动画开始控制隐藏的物体为空：" + gameObject.name);
            }
        }

        for (int i = 0; i < m_CloseAnimStartControlActivate.Length; i++)
        {
            if(m_CloseAnimStartControlActivate[i] != null)
            {
                m_CloseAnimStartControlActivate[i].SetActive(true);
            }
            else
            {
                DebugHelper.LogWarning("动画开始控制显示的物体为空：" + gameObject.name);
            }

            
        }
    }

    /// <summary>
    /// Invoked by the OnReactStartDelayControlItem listener after m_OpenAnimStartDelayControlTime
    /// has passed.
    /// </summary>
    private void OpenAnimStartDelayAction()
    {
        if (m_OpenAnimStartDelayControlHide.Length == 0 && m_OpenAnimStartDelayControlActivate.Length == 0)
        {
            return;
        }
        for (int i = 0; i < m_OpenAnimStartDelayControlHide.Length; i++)
        {
            if(m_OpenAnimStartDelayControlHide[i] != null)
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
            if(m_OpenAnimStartDelayControlActivate[i] != null)
            {
                m_OpenAnimStartDelayControlActivate[i].SetActive(true);
            }
            else
            {
                DebugHelper.LogWarning("动画开始延迟控制显示的物体为空：" + gameObject.name);
            }

            
        }
    }


    /// <summary>
    /// The delayed counterpart for the close stage, scheduled only when
    /// m_CloseAnimStartDelayControlTime is greater than 0.
    /// </summary>
    private void CloseAnimStartDelayAction()
    {
        if (m_CloseAnimStartDelayControlHide.Length == 0 && m_CloseAnimStartDelayControlActivate.Length == 0)
        {
            return;
        }
        for (int i = 0; i < m_CloseAnimStartDelayControlHide.Length; i++)
        {
            if(m_CloseAnimStartDelayControlHide[i] != null)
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
            if(m_CloseAnimStartDelayControlActivate[i] != null)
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
