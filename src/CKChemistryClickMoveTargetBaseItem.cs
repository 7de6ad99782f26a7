/*
 * Moves an item to a fixed target on a single completed click. The click disables further
 * handling, applies the click hide/show lists and starts DOTween move and rotate tweens. When the
 * move tween completes, it applies the base finish lists and optionally schedules a delayed
 * toggle. It then either sends the empty-active-state event or broadcasts a chosen item type,
 * depending on m_MoveTargetFinishAutoNextStep. Init parents the model and records the start pose
 * before any click.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 点击移动模型
/// 单击道具，移动道具自身到目标位置
/// </summary>
public class CKChemistryClickMoveTargetBaseItem : CKChemistryClickBaseItem
{
    [Header("道具模型 ---（必填）")]
    public GameObject m_ItemModel;
    [Header("移动到目标位置的时间")]
    public float m_MoveTime = 0.5f;
    [Header("移动到目标位置的位置 ---（必填）")]
    public Vector3 m_MoveToPos;
    /// <summary>
    /// Euler angles handed to DORotate, while m_MoveToPos is the position handed to DOMove.
    /// </summary>
    [Header("移动到目标位置的旋转 ---（必填）")]
    public Vector3 m_MoveToQue;
    [Header("是否运动到目标位置完成自动进入下一阶段")]
    public bool m_MoveTargetFinishAutoNextStep = true;
    /// <summary>
    /// Broadcast with OnClickItemIsActivateCloseState only when m_MoveTargetFinishAutoNextStep is
    /// false. It is the same enum type that CKChemistryClickItem3.ActiveCloseState compares against
    /// its ItemType.
    /// </summary>
    [Header("激活点击道具的关盖状态类型，自动进入下一阶段为 false")]
    public eChemistryItemType m_ActiveClickItemState = eChemistryItemType.None;

    [Header("点击控制隐藏的物体")]
    public GameObject[] m_ClickControlHide;
    [Header("点击控制显示的物体")]
    public GameObject[] m_ClickControlActivate;

    [Header("特写镜头的ID")]
    [Header("-----特写镜头的设置-----")]    
    public int m_FeatureCameraID = -1;

    [Header("运动到目标位置，延迟显示隐藏物体的时间，大于0生效")]
    [Header("-----动画延迟显示隐藏的物体-----")]    
    public float m_MoveTargetDelayControlTime;
    [Header("运动到目标位置,延迟控制隐藏的物体")]
    public GameObject[] m_MoveTargetDelayControlHide;
    [Header("运动到目标位置,延迟控制显示的物体")]
    public GameObject[] m_MoveTargetDelayControlActivate;


    /// <summary>
    /// Without m_ItemModel, only a warning is logged and originPos/originQua are left unset here.
    /// </summary>
    protected override void Init()
    {
        base.Init();

        if (m_ItemModel != null)
        {
            // The origin pose is read from this transform right after SetModelParent, so it is the
            // pose at Init time.
            SetModelParent(m_ItemModel.transform, transform);
            originPos = transform.position;
            originQua = transform.rotation;
        }
        else
        {
            DebugHelper.LogWarning("没有道具模型: " + gameObject.name);
        }
    }

    public override void OnActive()
    {
        base.OnActive();
        if (m_ItemModel != null)
        {
            m_ItemModel.SetActive(true);
        }
    }

    /// <summary>
    /// Acts once per start, clearing hasStartClick at the end either way. Handling is turned off
    /// and HasFinish is set before the tweens start, so the item is finished even while it is still
    /// moving.
    /// </summary>
    public override void EndClick()
    {
        base.EndClick();
        if (hasStartClick)
        {
            CanHandler = false;
            HasFinish = true;
            m_TriigerCollider[0].enabled = false;
            if (m_FeatureCameraID > -1)
            {
                EventMgr.GetInst().EventTrigger(EventID.TP_Chemistry_FeatureCamera, m_FeatureCameraID.ToString());
            }
            ClickActiveObj();
            // Both tweens last m_MoveTime (0.5 by default), but only the move tween carries the
            // completion callback.
            cachedTransform.DORotate(m_MoveToQue, m_MoveTime);
            cachedTransform.DOMove(m_MoveToPos, m_MoveTime, false).OnComplete(() =>
            {
                AnimationFinishActiveObj();
                if (m_MoveTargetDelayControlTime > 0)
                {
                    EventMgr.GetInst().EventTrigger(EventID.TP_Chemistry_DelayAction
                        , m_MoveTargetDelayControlTime, MoveTargetDelayAction);
                }
                if (m_MoveTargetFinishAutoNextStep)
                {
                    // The cast makes the event argument a float rather than an int.
                    EventMgr.GetInst().EventTrigger(EventID.TP_Chemistry_EmptyActiveState, (float)0);
                }
                else
                {
                    ActiveClickItemCloseState();
                }
            });
        }
        hasStartClick = false;
    }
    /// <summary>
    /// Virtual so subclasses can replace what happens when auto-advance is off.
    /// </summary>
    public virtual void ActiveClickItemCloseState()
    {
        EventMgr.GetInst().EventTrigger(EventID.OnClickItemIsActivateCloseState, m_ActiveClickItemState);
    }
    private void ClickActiveObj()
    {
        if(m_ClickControlHide.Length > 0 || m_ClickControlActivate.Length > 0)
        {
            for (int i = 0; i < m_ClickControlHide.Length; i++)
            {
                if (m_ClickControlHide[i] != null)
                {
                    m_ClickControlHide[i].SetActive(false);
                }
                else
                {
                    DebugHelper.LogWarning("点击控制隐藏的物体：" + gameObject.name);
                }
            }
            for (int i = 0; i < m_ClickControlActivate.Length; i++)
            {
                if (m_ClickControlActivate[i] != null)
                {
                    m_ClickControlActivate[i].SetActive(true);
                }
                else
                {
                    DebugHelper.LogWarning("点击控制显示的物体：" + gameObject.name);
                }
            }
        }
    }
    /// <summary>
    /// The base ActivateGameObject is called only if at least one base finish list has entries.
    /// </summary>
    private void AnimationFinishActiveObj()
    {
        if (m_AnimationFinshControlHide.Length > 0 || m_AnimationFinshControlActivate.Length > 0)
        {
            ActivateGameObject();
        }
    }

    /// <summary>
    /// Invoked only through the delay event registered on move completion when
    /// m_MoveTargetDelayControlTime is greater than 0.
    /// </summary>
    private void MoveTargetDelayAction()
    {
        if (m_MoveTargetDelayControlHide.Length != 0 || m_MoveTargetDelayControlActivate.Length != 0)
        {
            for (int i = 0; i < m_MoveTargetDelayControlHide.Length; i++)
            {
                if (m_MoveTargetDelayControlHide[i] != null)
                {
                    m_MoveTargetDelayControlHide[i].SetActive(false);
                }
                else
                {
                    DebugHelper.LogWarning("延迟控制隐藏的物体为空：" + gameObject.name);
                }
            }
            for (int i = 0; i < m_MoveTargetDelayControlActivate.Length; i++)
            {
                if (m_MoveTargetDelayControlActivate[i] != null)
                {
                    m_MoveTargetDelayControlActivate[i].SetActive(true);
                }
                else
                {
                    DebugHelper.LogWarning("延迟控制显示的物体为空：" + gameObject.name);
                }
            }
        }
    }
}
