/*
 * Runs a two-phase chemistry item: the player first drags it onto a target, then the same item
 * becomes clickable and a click plays an animation. OnActive puts it in the drag phase (eDrag) and
 * clears hasStartClick. HandleFinish hides the target and tweens the item to its end pose; when
 * that tween completes, ChangeClickState switches to eClick and reopens handling. StartClick
 * followed by EndClick then sends the camera, toggle, animation, timer and label requests before
 * the item deactivates. The private toggle helpers share one pattern: hide list first, then show
 * list, with null entries skipped and a warning logged.
 */
using Assets.Scripts.Framework;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 拖动移动到目的地点击事件
/// </summary>
public class CKChemistryDragMoveTargetFinishClickBaseItem : CKChemistryBaseItem
{
    /// <summary>
    /// 道具模型
    /// </summary>
    [Header("道具模型 ---（必填）")]
    public GameObject m_ItemModel;

    /// <summary>
    /// 目标道具
    /// </summary>
    [Header("目标道具 ---（必填）")]
    public CKChemistryBaseItem m_TargetItem;

    /// <summary>
    /// Must be non-empty for a click to do anything. When it is null or empty, EndClick logs an
    /// error and sends none of the click requests.
    /// </summary>
    [Header("拖动结束，点击的动画 ---（必填）")]
    public string m_ClickAnimName;

    [Header("点击动画开始控制隐藏的物体")]
    public GameObject[] m_ClickAnimStartControlHide;

    [Header("点击动画开始控制显示的物体")]
    public GameObject[] m_ClickAnimStartControlActivate;

    [Header("移动到目的地的位置 ---（必填）")]
    public Vector3 m_MoveToPos;

    [Header("移动到目的地的旋转 ---（必填）")]
    public Vector3 m_MoveToQue;

    /// <summary>
    /// These two lists are toggled when the drag tween completes, through ChangeClickState.
    /// </summary>
    [Header("移动到目的地隐藏的物体")]
    public GameObject[] m_MoveTargetControlHide;

    [Header("移动到目的地显示的物体")]
    public GameObject[] m_MoveTargetActivate;

    [Header("是否调整开始拖动位置")]
    [Header("-----开始拖动的调整设置-----")]
    public bool m_IsAdjustStartPos = false;

    [Header("调整开始拖动位置")]
    public Vector3 m_StartMovePos;

    [Header("是否调整开始拖动旋转")]
    public bool m_IsAdjustStartRot = false;

    [Header("调整开始拖动旋转")]
    public Vector3 m_StartQue;

    /// <summary>
    /// Zero or a negative value skips the delayed toggle. With 1.5, a 1.5 timer request is sent
    /// whose callback applies the two delay lists below.
    /// </summary>
    [Header("点击动画开始，延迟显示隐藏物体的时间，大于0生效")]
    [Header("-----动画延迟显示隐藏的物体-----")]
    public float m_ClickAnimStartDelayControlTime;

    [Header("点击动画开始,延迟控制隐藏的物体")]
    public GameObject[] m_ClickAnimStartDelayControlHide;

    [Header("点击动画开始,延迟控制显示的物体")]
    public GameObject[] m_ClickAnimStartDelayControlActivate;

    /// <summary>
    /// Chooses the callback sent with the animation request. True passes AnimationFinishActiveObj.
    /// False passes ActiveClickItemCloseState, which first sends m_ActiveClickItemState and then
    /// runs the same finish toggles.
    /// </summary>
    [Header("是否点击动画完成自动进入下一阶段")]
    public bool m_IsClickAnimFinishAutoNextStep = true;

    [Header("激活点击道具的关盖状态类型，自动进入下一阶段 为 false")]
    public eChemistryItemType m_ActiveClickItemState = eChemistryItemType.None;

    /// <summary>
    /// 是否点击动画 开始
    /// </summary>
    protected bool hasStartClick = false;

    /// <summary>
    /// Switched when the drag tween starts. m_FeatureCameraID2 is switched when the click animation
    /// starts. -1 disables either one.
    /// </summary>
    [Header("拖动结束特写镜头的ID")]
    [Header("-----特写镜头的设置-----")]
    public int m_FeatureCameraID1 = -1;

    [Header("点击特写镜头的ID")]
    public int m_FeatureCameraID2 = -1;

    protected override void Init()
    {
        base.Init();

        // Target colliders become triggers so that overlap, not physical contact, decides the
        // drop.
        if (m_TargetItem != null)
        {
            //四个圆点碰撞设置为true
            Collider[] colliders = m_TargetItem.GetComponentsInChildren<Collider>(true);

            for (int i = 0; i < colliders.Length; i++)
            {
                colliders[i].isTrigger = true;
            }
        }
        else
        {
            DebugHelper.LogWarning("没有目标道具: " + gameObject.name);
        }

        if (m_ItemModel != null)
        {
            // The origin pose is captured after reparenting and only when a model exists; EndMove
            // returns to it.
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

        if (m_TargetItem != null)
        {
            m_TargetItem.gameObject.SetActive(true);

            Collider[] colliders = m_TargetItem.GetComponentsInChildren<Collider>(true);

            for (int i = 0; i < colliders.Length; i++)
            {
                colliders[i].enabled = true;
            }
        }

        if (m_ItemModel != null)
        {
            m_ItemModel.SetActive(true);
        }

        // Each activation restarts in the drag phase, even if the item was left in the click
        // phase.
        InteractType = eInteractType.eDrag;

        // After this reset, a release in EndClick does nothing unless StartClick has run again.
        hasStartClick = false;
    }

    public override void StartMove()
    {
        base.StartMove();

        //激活自己,开始拖动，调整位置和旋转
        if (m_IsAdjustStartPos)
        {
            cachedTransform.position = m_StartMovePos;
        }

        if (m_IsAdjustStartRot)
        {
            cachedTransform.rotation = Quaternion.Euler(m_StartQue);
        }
    }

    public override void OnReset()
    {
        base.OnReset();

        // Colliders are disabled before the target is hidden; OnActive re-enables both.
        if (m_TargetItem != null)
        {
            //重置，到目标位置道具收起
            Collider[] colliders = m_TargetItem.GetComponentsInChildren<Collider>(true);

            for (int i = 0; i < colliders.Length; i++)
            {
                colliders[i].enabled = false;
            }

            m_TargetItem.gameObject.SetActive(false);
        }
    }

    public override void DeActive()
    {
        base.DeActive();

        if (m_TargetItem != null)
        {
            m_TargetItem.gameObject.SetActive(false);
        }
    }

    public override void HandleFinish()
    {
        // The base handling runs in both phases. Only the drag phase gets past the eClick guard,
        // so a finish reported during the click phase does not move the item again.
        base.HandleFinish();

        //点击激活状态，就没有拖动移动到目标位置的选项
        if (InteractType == eInteractType.eClick)
            return;

        //若有特写镜头，切换相机
        if (m_FeatureCameraID1 > -1)
        {
            Singleton<EventMgr>.GetInst().EventTrigger(GameEventList.ChangeVirtualCameraActive_Chemistry_Level2, m_FeatureCameraID1.ToString());
        }

        cachedTransform.DORotate(m_MoveToQue, 0.5f);
        // Rotation and position tween together over 0.5 s. InteractType stays eDrag while the item
        // travels and changes only in the move's OnComplete.
        cachedTransform.DOMove(m_MoveToPos, 0.5f).OnComplete(() =>
        {
            //变换为点击状态
            ChangeClickState();
        });

        // The target is hidden at once, not after the tween, so it disappears as the item starts
        // moving.
        if (m_TargetItem != null)
        {
            m_TargetItem.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 进入触发
    /// </summary>
    /// <param name="other"></param>
    public override void OnTriggerEnter(Collider other)
    {
        base.OnTriggerEnter(other);

        CKChemistryBaseItem baseItem = CKChemistryBaseItem.FindItem<CKChemistryBaseItem>(other.gameObject);
        if (baseItem != null && baseItem.ItemType == TargetTriggerType)
        {
            HasFinish = true;
            CanHandler = false;
        }
    }

    /// <summary>
    /// 离开触发
    /// </summary>
    /// <param name="other"></param>
    public override void OnTriggerExit(Collider other)
    {
        base.OnTriggerExit(other);

        CKChemistryBaseItem baseItem = CKChemistryBaseItem.FindItem<CKChemistryBaseItem>(other.gameObject);
        if (baseItem != null && baseItem.ItemType == TargetTriggerType)
        {
            HasFinish = false;
            CanHandler = true;
        }
    }

    /// <summary>
    /// Returns to the Init pose over 1 s, slower than the 0.5 s finish tween.
    /// </summary>
    public override void EndMove()
    {
        //回到原位置
        cachedTransform.DOMove(originPos, 1f);
        cachedTransform.DORotateQuaternion(originQua, 1f);
    }

    public override void StartClick()
    {
        base.StartClick();

        //开始点击动画
        hasStartClick = true;
    }

    public override void EndClick()
    {
        base.EndClick();

        // Only a release that follows StartClick counts. The flag is cleared at the end whether or
        // not the click went through.
        if (hasStartClick)
        {
            // An empty animation name aborts the whole click: no camera, toggles, flags or hiding.
            if (!string.IsNullOrEmpty(m_ClickAnimName))
            {
                //若有特写镜头，切换相机
                if (m_FeatureCameraID2 > -1)
                {
                    Singleton<EventMgr>.GetInst().EventTrigger(GameEventList.ChangeVirtualCameraActive_Chemistry_Level2, m_FeatureCameraID2.ToString());
                }

                //执行动画开始的一些列操作
                ClickAnimStartActiveObj();

                //执行动画
                if (m_IsClickAnimFinishAutoNextStep)
                {
                    // The animation name, the phase flag and the end-of-animation callback all go
                    // through the event manager; m_IsClickAnimFinishAutoNextStep decides which
                    // callback is used.
                    Singleton<EventMgr>.GetInst().EventTrigger(GameEventList.PlayAniAction_Level2, m_ClickAnimName, true, new System.Action(AnimationFinishActiveObj));
                }
                else
                {
                    Singleton<EventMgr>.GetInst().EventTrigger(GameEventList.PlayAniAction_Level2, m_ClickAnimName, false, new System.Action(ActiveClickItemCloseState));
                }

                //延迟显示隐藏
                if (m_ClickAnimStartDelayControlTime > 0)
                {
                    Singleton<EventMgr>.GetInst().EventTrigger(GameEventList.TimerAction_Level2, m_ClickAnimStartDelayControlTime, new System.Action(ClickAnimStartDelayAction));
                }

                //显示文本
                if (m_FinishLabelInfo.m_IsShow && !string.IsNullOrEmpty(m_FinishLabelInfo.m_Label))
                {
                    // The label is sent only when it is enabled and its text is non-empty.
                    Singleton<EventMgr>.GetInst().EventTrigger(GameEventList.ChemistrySecLevel2SetBtnOrTextActive, true, m_FinishLabelInfo);
                }

                // The item ends finished and unhandled, and cachedGameObject is deactivated only
                // after every request above has been sent.
                CanHandler = false;
                HasFinish = true;
                cachedGameObject.SetActive(false);
            }
            else
            {
                DebugHelper.LogError("拖动道具4 : " + gameObject.name + " 拖动结束，点击的动画为空");
            }
        }

        hasStartClick = false;
    }

    /// <summary>
    /// 变换为点击状态
    /// </summary>
    public virtual void ChangeClickState()
    {
        // HasFinish is cleared and CanHandler set, so the click phase starts unfinished and
        // handleable. The move-target lists are toggled after that.
        InteractType = eInteractType.eClick;
        HasFinish = false;
        CanHandler = true;

        MoveTargetActiveObj();
    }

    /// <summary>
    /// 激活指定道具 关盖状态
    /// </summary>
    public virtual void ActiveClickItemCloseState()
    {
        //从关盖到激活状态
        Singleton<EventMgr>.GetInst().EventTrigger(GameEventList.ChangeItemActive_BorHOPotion_Level2, m_ActiveClickItemState);

        //动画结束控制隐藏和显示
        AnimationFinishActiveObj();
    }

    /// <summary>
    /// 动画结束隐藏和显示的物体
    /// </summary>
    private void AnimationFinishActiveObj()
    {
        // The inherited finish lists are applied through ActivateGameObject only when at least one
        // has entries.
        if (m_AnimationFinshControlHide.Length > 0 || m_AnimationFinshControlActivate.Length > 0)
        {
            ActivateGameObject();
        }
    }

    /// <summary>
    /// 点击动画开始 控制物体的显示和隐藏
    /// </summary>
    private void ClickAnimStartActiveObj()
    {
        // The hide list runs before the show list, so an object listed in both ends up active.
        if (m_ClickAnimStartControlHide.Length > 0 || m_ClickAnimStartControlActivate.Length > 0)
        {
            for (int i = 0; i < m_ClickAnimStartControlHide.Length; i++)
            {
                if (m_ClickAnimStartControlHide[i] != null)
                {
                    m_ClickAnimStartControlHide[i].SetActive(false);
                }
                else
                {
                    DebugHelper.LogWarning("点击动画开始控制隐藏的物体：" + gameObject.name);
                }
            }

            for (int i = 0; i < m_ClickAnimStartControlActivate.Length; i++)
            {
                if (m_ClickAnimStartControlActivate[i] != null)
                {
                    m_ClickAnimStartControlActivate[i].SetActive(true);
                }
                else
                {
                    DebugHelper.LogWarning("点击动画开始控制显示的物体：" + gameObject.name);
                }
            }
        }
    }

    /// <summary>
    /// 控制物体的移动到目标位置的显示和隐藏
    /// </summary>
    private void MoveTargetActiveObj()
    {
        // Called once per drag, from ChangeClickState after the move tween. The order is the same:
        // hide first, then show.
        if (m_MoveTargetControlHide.Length > 0 || m_MoveTargetActivate.Length > 0)
        {
            for (int i = 0; i < m_MoveTargetControlHide.Length; i++)
            {
                if (m_MoveTargetControlHide[i] != null)
                {
                    m_MoveTargetControlHide[i].SetActive(false);
                }
                else
                {
                    DebugHelper.LogWarning("控制隐藏的物体：" + gameObject.name);
                }
            }

            for (int i = 0; i < m_MoveTargetActivate.Length; i++)
            {
                if (m_MoveTargetActivate[i] != null)
                {
                    m_MoveTargetActivate[i].SetActive(true);
                }
                else
                {
                    DebugHelper.LogWarning("控制显示的物体：" + gameObject.name);
                }
            }
        }
    }

    /// <summary>
    /// 动画延迟执行的事件
    /// </summary>
    private void ClickAnimStartDelayAction()
    {
        // Runs when the timer set in EndClick expires, so the objects change
        // m_ClickAnimStartDelayControlTime seconds after the click.
        if (m_ClickAnimStartDelayControlHide.Length > 0 || m_ClickAnimStartDelayControlActivate.Length > 0)
        {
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
}
