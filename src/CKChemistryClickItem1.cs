/*
 * Single-click item. On a press followed by a release it plays one start animation and can switch
 * to a feature camera. It toggles configured objects at once and again after a delay, then locks
 * itself as finished. When the step does not advance automatically, the animation's end callback
 * broadcasts m_ActiveClickItemState, which opens the close trigger of the matching two-stage item.
 */
using UnityEngine;

/// <summary>
/// 单击道具 1
/// </summary>
public class CKChemistryClickItem1 : CKChemistryClickBaseItem
{
    /// <summary>
    /// When true the animation ends by calling ActivateGameObject; when false it ends by
    /// broadcasting m_ActiveClickItemState, which CKChemistryClickItem2.ActiveCloseState compares
    /// with its own ItemType.
    /// </summary>
    [Header("是否点击动画完成自动进入下一阶段")]
    public bool m_IsClickAnimFinishAutoNextStep = true;

    [Header("开始点击动画 --- (必填)")]
    public string m_StartClickAnimName;
    /// <summary>
    /// 激活点击道具的关盖状态
    /// 如果自动进入下一阶段设置 eChemistryItemType.ChemicalReagent1_Close
    /// 不自动点击进入下一阶段设置 eChemistryItemType.ChemicalReagent2_Close
    /// 特殊情况自己设置如：BigPipette 设置 eChemistryItemType.BigPipette_Close
    /// </summary>
    [Header("激活点击道具的关盖状态类型，自动进入下一阶段 为 false")]
    public eChemistryItemType m_ActiveClickItemState = eChemistryItemType.None;

    [Header("特写镜头的ID")]
    [Header("-----特写镜头的设置-----")]
    public int m_FeatureCameraID = -1;

    [Header("动画开始控制隐藏的物体")]
    public GameObject[] m_AnimStartControlHide;

    [Header("动画开始控制显示的物体")]
    public GameObject[] m_AnimStartControlActivate;

    [Header("点击动画开始，延迟显示隐藏物体的时间，大于0生效")]
    [Header("-----动画延迟显示隐藏的物体-----")]
    public float m_ClickAnimStartDelayControlTime;

    [Header("点击动画开始,延迟控制隐藏的物体")]
    public GameObject[] m_ClickAnimStartDelayControlHide;

    [Header("点击动画开始,延迟控制显示的物体")]
    public GameObject[] m_ClickAnimStartDelayControlActivate;

    public override void EndClick()
    {
        // The base call runs first, so the finish hint label is raised even when no press came
        // before this release.
        base.EndClick();
        if (hasStartClick)
        {
            if (!string.IsNullOrEmpty(m_StartClickAnimName))
            {
                // -1, the default, means no feature camera; the ID is sent as a string.
                if (m_FeatureCameraID > -1)
                {
                    Singleton<EventMgr>.GetInst().EventTrigger<string>(EventID.OnPrepareFromAnimationFeatureCamera, m_FeatureCameraID.ToString());
                }

                AnimStartActiveObj();

                // The bool passed with the animation name follows the same setting as the callback
                // chosen here.
                if (m_IsClickAnimFinishAutoNextStep)
                {
                    Singleton<EventMgr>.GetInst().EventTrigger<string, bool, System.Action>(EventID.OnClickPlayPrepareAndAutomaticEnd, m_StartClickAnimName, true, ActivateGameObject);
                }
                else
                {
                    Singleton<EventMgr>.GetInst().EventTrigger<string, bool, System.Action>(EventID.OnClickPlayPrepareAndAutomaticEnd, m_StartClickAnimName, false, ActiveClickItemCloseState);

                    
                }

                // With the default of 0 the delayed toggling is skipped entirely.
                if (m_ClickAnimStartDelayControlTime > 0)
                {
                    Singleton<EventMgr>.GetInst().EventTrigger<float, System.Action>(EventID.OnReactStartDelayControlItem,
                        m_ClickAnimStartDelayControlTime, ClickAnimStartDelayAction);
                }

                // Locking input and disabling the start trigger stop the animation from being
                // started a second time.
                CanHandler = false;
                HasFinish = true;
                m_TriigerCollider[0].enabled = false;
            }
            else
            {
                DebugHelper.LogError("点击道具1 : " + gameObject.name + " 的开始点击动画为空");
            }
        }
        // Cleared on every path, so the next release needs a fresh StartClick.
        hasStartClick = false;
    }

    public virtual void ActiveClickItemCloseState()
    {
        // On a match, the receiving two-stage item re-enables input and switches to its second
        // trigger.
        Singleton<EventMgr>.GetInst().EventTrigger<eChemistryItemType>(EventID.OnClickItemIsActivateCloseState, m_ActiveClickItemState);
    }

    /// <summary>
    /// 动画开始控制
    /// </summary>
    private void AnimStartActiveObj()
    {
        // Hides run before shows, so an object listed in both arrays ends up active; null entries
        // are skipped with a warning.
        if (m_AnimStartControlHide.Length == 0 && m_AnimStartControlActivate.Length == 0)
        {
            return;
        }
        for (int i = 0; i < m_AnimStartControlHide.Length; i++)
        {
            if (m_AnimStartControlHide[i] != null)
            {
                m_AnimStartControlHide[i].SetActive(false);
            }
            else
            {
                DebugHelper.LogWarning("动画开始控制隐藏的物体：" + gameObject.name);
            }
        }

        for (int i = 0; i < m_AnimStartControlActivate.Length; i++)
        {
            if (m_AnimStartControlActivate[i] != null)
            {
                m_AnimStartControlActivate[i].SetActive(true);
            }
            else
            {
                DebugHelper.LogWarning("动画开始控制显示的物体：" + gameObject.name);
            }
        }
    }

    private void ClickAnimStartDelayAction()
    {
        // Uses the same hide-then-show order as AnimStartActiveObj, but runs from the delay event
        // after m_ClickAnimStartDelayControlTime.
        if (m_ClickAnimStartDelayControlHide.Length == 0 && m_ClickAnimStartDelayControlActivate.Length == 0)
        {
            return;
        }
        for (int i = 0; i < m_ClickAnimStartDelayControlHide.Length; i++)
        {
            if (m_ClickAnimStartDelayControlHide[i] != null)
            {
                m_ClickAnimStartDelayControlHide[i].SetActive(false);
            }
            else
            {
                DebugHelper.LogWarning("动画开始延迟控制隐藏的物体为空：" + gameObject.name);
            }
        }

        for (int i = 0; i < m_ClickAnimStartDelayControlActivate.Length; i++)
        {
            if (m_ClickAnimStartDelayControlActivate[i] != null)
            {
                m_ClickAnimStartDelayControlActivate[i].SetActive(true);
            }
            else
            {
                DebugHelper.LogWarning("动画开始延迟控制显示的物体为空：" + gameObject.name);
            }
        }
    }
}
