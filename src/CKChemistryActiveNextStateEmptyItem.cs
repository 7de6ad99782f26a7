/*
 * Implements an empty step item that takes no clicks itself and, when activated, either announces
 * the next step or tells a listener to show a configured click item in its closed state. Either
 * path can be delayed. OnActive hides the collider and then picks one of two paths by
 * m_IsNextState. Each path triggers the feature camera event straight away, or from its delayed
 * callback when m_IsStartActiveFeatureCaemra is false. The delayed callbacks, scheduled with
 * Invoke by method name, also show and hide the configured object lists.
 * SpecialChemistryItemLableInfo only holds label display settings.
 */
using UnityEngine;
using System;

/// <summary>
/// 空物体，激活下一阶段物体（可以延迟激活下一阶段）
/// 这个物体不做任何操作 并赋予下一阶段可交互到空物体的点击（包括下一阶段结束后和点击道具的关盖状态）
/// ！p 用于化学/生物
/// ！p 特写镜头与下一阶段同时激活
/// ！p 特写镜头与延迟时间同步激活
/// </summary>
public class CKChemistryActiveNextStateEmptyItem : CKChemistryBaseItem
{
    [Header("是否激活下一阶段")]
    public bool m_IsNextState = true;
    [Header("激活下一阶段延迟时间")]
    public float delayNextStateTime;

    [Header("激活点击道具的关盖状态类型，激活下一阶段 为 false")]
    public eChemistryItemType m_ActiveClickItemState0 = eChemistryItemType.None;

    [Header("-----特写镜头的设置-----")]
    [Header("是否开始就激活特写镜头，否则和延迟时间同步激活镜头")]
    public bool m_IsStartActiveFeatureCaemra = true;
    [Header("特写镜头的ID")]
    public int m_FeatureCameraID = -1;

    [Header("延迟显示的物体，延迟时间大于0")]
    public GameObject[] m_DelayShowObjs;
    [Header("延迟隐藏的物体，延迟时间大于0")]
    public GameObject[] m_DelayHideObjs;

    protected override void Init()
    {
        base.Init();
        // The item is driven only by OnActive and never reacts to clicks itself.
        this.InteractType = eInteractType.eNone;
    }

    public override void OnActive()
    {
        base.OnActive();
        // The collider is hidden first so the empty item cannot catch clicks meant for the next
        // step's objects.
        SetColliderShow(false);
        if (m_IsNextState)
        {
            ActiveState();
        }
        else
        {
            ActiveClickItemCloseState0();
        }
    }

    protected void ActiveState()
    {
        if (m_IsStartActiveFeatureCaemra && m_FeatureCameraID > -1)
        {
            Singleton<EventMgr>.GetInst().EventTrigger<string>(EventID.TP_Chemistry_FeatureCamera, m_FeatureCameraID.ToString());
        }
        // The two tests reduce to a positive delay. Zero or negative skips _delayActiveObjs, so a
        // camera set to wait for the delay is not triggered and the delay lists are not applied.
        if (delayNextStateTime != 0 && delayNextStateTime > 0)
        {
            // CancelInvoke clears every pending Invoke on this component, so a repeated activation
            // restarts the timer instead of stacking a second callback.
            CancelInvoke();
            // The callback is looked up by its string name, so renaming _delayActiveObjs silently
            // stops it from running.
            Invoke("_delayActiveObjs", delayNextStateTime);
        }

        // This event fires at once on every activation and carries the delay (for example 2
        // seconds), so listeners do their own waiting.
        Singleton<EventMgr>.GetInst().EventTrigger<float>(EventID.TP_Chemistry_EmptyActiveState, delayNextStateTime);
    }

    void _delayActiveObjs()
    {
        // The camera is triggered here only when it was not already triggered at activation.
        if (!m_IsStartActiveFeatureCaemra && m_FeatureCameraID > -1)
        {
            Singleton<EventMgr>.GetInst().EventTrigger<string>(EventID.TP_Chemistry_FeatureCamera, m_FeatureCameraID.ToString());
        }
        // Null entries in either list are logged with this object's name and skipped, so one
        // missing reference does not stop the rest.
        if (m_DelayShowObjs.Length > 0 || m_DelayHideObjs.Length > 0)
        {
            for (int i = 0; i < m_DelayShowObjs.Length; i++)
            {
                if (m_DelayShowObjs[i] != null)
                {
                    m_DelayShowObjs[i].SetActive(true);
                }
                else
                {
                    DebugHelper.LogWarning("延迟显示的的物体为空：" + this.gameObject.name);
                }
            }
            for (int i = 0; i < m_DelayHideObjs.Length; i++)
            {
                if (m_DelayHideObjs[i] != null)
                {
                    m_DelayHideObjs[i].SetActive(false);
                }
                else
                {
                    DebugHelper.LogWarning("延迟隐藏的的物体为空：" + this.gameObject.name);
                }
            }
        }
    }

    protected void ActiveClickItemCloseState0()
    {
        if (m_IsStartActiveFeatureCaemra && m_FeatureCameraID > -1)
        {
            Singleton<EventMgr>.GetInst().EventTrigger<string>(EventID.TP_Chemistry_FeatureCamera, m_FeatureCameraID.ToString());
        }
        // A zero delay sends the close-state event at once. A negative delay matches neither
        // branch, so no close-state event is sent.
        if (delayNextStateTime == 0)
        {
            Singleton<EventMgr>.GetInst().EventTrigger<eChemistryItemType>(EventID.OnClickItemIsActivateCloseState, m_ActiveClickItemState0);
        }
        else if (delayNextStateTime > 0)
        {
            CancelInvoke();
            // The string name must match _delayActiveObjs2 exactly.
            Invoke("_delayActiveObjs2", delayNextStateTime);
        }
    }

    void _delayActiveObjs2()
    {
        if (!m_IsStartActiveFeatureCaemra && m_FeatureCameraID > -1)
        {
            Singleton<EventMgr>.GetInst().EventTrigger<string>(EventID.TP_Chemistry_FeatureCamera, m_FeatureCameraID.ToString());
        }
        // On the delayed path, the close-state event is sent before the delay lists are shown or
        // hidden.
        Singleton<EventMgr>.GetInst().EventTrigger<eChemistryItemType>(EventID.OnClickItemIsActivateCloseState, m_ActiveClickItemState0);
        if (m_DelayShowObjs.Length > 0 || m_DelayHideObjs.Length > 0)
        {
            for (int i = 0; i < m_DelayShowObjs.Length; i++)
            {
                if (m_DelayShowObjs[i] != null)
                {
                    m_DelayShowObjs[i].SetActive(true);
                }
                else
                {
                    DebugHelper.LogWarning("延迟显示的的物体为空：" + this.gameObject.name);
                }
            }
            for (int i = 0; i < m_DelayHideObjs.Length; i++)
            {
                if (m_DelayHideObjs[i] != null)
                {
                    m_DelayHideObjs[i].SetActive(false);
                }
                else
                {
                    DebugHelper.LogWarning("延迟隐藏的的物体为空：" + this.gameObject.name);
                }
            }
        }
    }
}
/// <summary>
/// Serializable so it can be edited inline in the Inspector. By default it is hidden, has no delay,
/// has an empty label and a 400×250 size anchored at the middle centre.
/// </summary>
[Serializable]
public class SpecialChemistryItemLableInfo
{
    [Header("是否显示")]
    public bool m_IsShow = false;
    [Header("延迟的时间")]
    public float m_DelayTime = 0;
    [Header("显示的内容")]
    public string m_Label = string.Empty;
    [Header("标签的UI位置")]
    public Vector2 m_UIPos = Vector2.zero;
    [Header("标签的UI尺寸")]
    public Vector2 m_UISize = new Vector2(400f, 250f);
    [Header("标签的锚点")]
    public UIHelper.AnchorPresets m_Anchor = UIHelper.AnchorPresets.MiddleCenter;
}
