/*
 * Base class for click-driven lab items. It listens for the close-state broadcast only while the
 * item exists, and on activation it resets the click state so that only the first trigger collider
 * accepts input. When a click ends it raises the finish hint label. Subclasses read hasStartClick
 * and CurrentClickTypeClickCount in EndClick to choose which animation to play.
 */
using UnityEngine;
/// <summary>
/// 点击道具基类
/// </summary>
public class CKChemistryClickBaseItem : CKChemistryBaseItem {

    /// <summary>
    /// 是否显示箭头
    /// </summary>
    [Header("是否显示箭头")]
    public bool m_IsShowArrow = true;
    /// <summary>
    /// 道具的触发区域 
    /// 第一部分为开始部分
    /// 第二部分为结束部分
    /// </summary>
    public BoxCollider[] m_TriigerCollider;
    /// <summary>
    /// Set by StartClick; subclasses act in EndClick only when it is true, so a release without a
    /// matching press does nothing.
    /// </summary>
    protected bool hasStartClick;
    /// <summary>
    /// 当前单击类型的单击次数
    /// </summary>
    protected int CurrentClickTypeClickCount;

    protected override void Init()
    {
        base.Init();
        // Paired with the removal in OnDestroy, so a destroyed item stops receiving close-state
        // broadcasts.
        Singleton<EventMgr>.GetInst().AddEventListener<eChemistryItemType>(EventID.OnClickItemIsActivateCloseState, ActiveCloseState);
    }

    public override void OnActive()
    {
        base.OnActive();
        hasStartClick = false;
        CurrentClickTypeClickCount = 0;
        // After activation only the first collider, the start trigger, can be clicked; later
        // colliders wait for a close-state event.
        for (int i = 0; i < m_TriigerCollider.Length; i++)
        {
            if (i == 0)
            {
                m_TriigerCollider[i].enabled = true;
            }
            else
            {
                m_TriigerCollider[i].enabled = false;
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Singleton<EventMgr>.GetInst().RemoveEventListener<eChemistryItemType>(EventID.OnClickItemIsActivateCloseState, ActiveCloseState);
    }

    public override void HandleFinish()
    {
        base.HandleFinish();
    }

    public override void StartClick()
    {
        base.StartClick();
        hasStartClick = true;
    }

    public override void EndClick()
    {
        base.EndClick();

        if (m_FinishLabelInfo.m_IsShow && !string.IsNullOrEmpty(m_FinishLabelInfo.m_Label))
        {
            Singleton<EventMgr>.GetInst().EventTrigger<bool,SpecialChemistryItemLableInfo>(EventID.OnGenerationFinishHintLabel,true, m_FinishLabelInfo);
        }
    }

    public virtual void ActiveCloseState(eChemistryItemType itemType) { }

}
