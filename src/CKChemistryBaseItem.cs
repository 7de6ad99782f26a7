/*
 * Unity components for the items of a chemistry experiment scene: a base item that keeps its scene
 * pose, a kinematic rigidbody and trigger box colliders, and three subclasses for items driven by
 * timing, by an animation or by a UI button. Awake runs Init, which caches references and the
 * origin pose. Outside code then moves each item through OnActive, OnReset and DeActive, and
 * reports progress through StartMove, EndMove, HandleFinish and similar methods, each of which
 * forwards to an optional Action callback. Effects on other objects, such as tips, labels,
 * animations, camera close-ups and stage changes, are sent as events on the EventMgr singleton, so
 * an item never holds a reference to whatever reacts to them. Inspector arrays of GameObjects are
 * switched on or off at fixed moments: on activation, at animation start, after a delay, or when
 * an animation ends.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(BoxCollider))]
public class CKChemistryBaseItem : MonoBehaviour, ITargetMove
{
    [Header("道具类型 ---（必填）")]
    public eChemistryItemType ItemType = eChemistryItemType.None;
    [Header("道具交互类型 ---（必填）")]
    public eInteractType InteractType;
    /// <summary>
    /// For an eMove item, Init only logs a warning when this list is empty. OnActive takes the
    /// first entry as TargetTriggerType and leaves that property unchanged when the list is empty.
    /// </summary>
    [Header("触发道具列表 ---（拖动类型填）")]
    public eChemistryItemType[] TriggerItemList;

    [Header("开始操作的提示")]
    public string m_TipStr;
    /// <summary>
    /// Filled by Init from the text before the first '.' in m_TipStr: "12.xyz" gives 12. If that
    /// first part does not parse, or parses to 0 or less, the value stays -1 and a warning is
    /// logged. OnActive sends the tip event only when this is positive.
    /// </summary>
    int m_TipId = -1;                           // 提示ID
    [Header("开始显示的物体")]
    public GameObject[] m_StartShowObjs;
    [Header("开始隐藏的物体")]
    public GameObject[] m_StartHideObjs;
    [Header("操作开始的标签")]
    public SpecialChemistryItemLableInfo m_StartLabelInfo;
    /// <summary>
    /// The finish label is hidden on every base OnActive and shown only by the subclasses'
    /// animation-finish handlers.
    /// </summary>
    [Header("操作结束的标签")]
    public SpecialChemistryItemLableInfo m_FinishLabelInfo;
    /// <summary>
    /// Both finish lists are applied together by ActivateGameObject, which the subclasses call when
    /// their animation ends.
    /// </summary>
    [Header("动画播放结束后控制隐藏的物体")]
    public GameObject[] m_AnimationFinshControlHide;
    [Header("动画播放结束后控制显示的物体")]
    public GameObject[] m_AnimationFinshControlActivate;

    public GameObject cachedGameObject { get; private set; }
    public Transform cachedTransform { get; private set; }
    /// <summary>
    /// Every BoxCollider on this object and its children, gathered in Init and all made triggers.
    /// SetColliderShow enables or disables the whole set, which is how OnActive, OnReset and the
    /// subclasses turn interaction on and off.
    /// </summary>
    protected BoxCollider[] m_BoxCollider;
    protected Rigidbody m_Rigibody;

    /// <summary>
    /// Optional hooks set by outside code. Each one is invoked, when not null, by the virtual
    /// method of the same name, and all of them are cleared in OnDestroy.
    /// </summary>
    public System.Action MoveTargetFinishCallback;
    public System.Action StartMoveCallback;
    public System.Action EndMoveCallback;
    public System.Action HandleFinishCallback;
    public System.Action StartClickCallback;
    public System.Action EndClickCallback;

    /// <summary>
    /// World pose captured in Init, during Awake. OnActive and OnReset restore both position and
    /// rotation from it, while EndMove and RestTarget restore only the position.
    /// </summary>
    protected Vector3 originPos;
    protected Quaternion originQua;
    protected int targetTriigerIdx;      /*用于道具组装类（比如火柴摆成三角形），标记触发器组的触发器索引 */

    /// <summary>
    /// OnActive sets this to TriggerItemList[targetTriigerIdx], which is the first entry because
    /// the index is reset to 0 just before.
    /// </summary>
    protected eChemistryItemType TargetTriggerType { get; set; } /*触发类型 */
    /// <summary>
    /// Cleared by both OnActive and OnReset.
    /// </summary>
    public bool HasFinish { get; set; }
    /// <summary>
    /// 能否进行移动、点击操作
    /// </summary>
    public bool CanHandler { get; set; }
    /// <summary>
    /// 是否正在移动中（拖动类）
    /// </summary>
    public bool IsMoving { get; set; }
    #region support

    /// <summary>
    /// Because Init runs in Awake, the origin pose is where the item stands when the object first
    /// wakes, not where it is when OnActive is later called.
    /// </summary>
    private void Awake()
    {
        Init();
    }

    /// <summary>
    /// The subclasses here call base.Init first. Skipping it would leave m_BoxCollider null, and
    /// SetColliderShow would then throw.
    /// </summary>
    protected virtual void Init()
    {
        cachedGameObject = gameObject;
        cachedTransform = transform;
        originPos = cachedTransform.position;
        originQua = cachedTransform.rotation;
        m_Rigibody = gameObject.GetComponent<Rigidbody>();
        // RequireComponent normally guarantees a Rigidbody; the AddComponent branch covers the
        // case where none is found.
        if (m_Rigibody == null)
        {
            m_Rigibody = gameObject.AddComponent<Rigidbody>();
        }
        if (m_Rigibody != null)
        {
            // Kinematic with no gravity, so physics never moves the item and only code positions
            // it. The rigidbody still lets its trigger colliders raise OnTriggerEnter and
            // OnTriggerExit.
            m_Rigibody.useGravity = false;
            m_Rigibody.isKinematic = true;
        }

        // The array is only filled while still null, so a subclass that assigns m_BoxCollider
        // before calling base.Init keeps its own set. Making every collider a trigger lets items
        // overlap instead of pushing each other.
        if (m_BoxCollider == null)
        {
            m_BoxCollider = GetComponentsInChildren<BoxCollider>();
        }
        for (int i = 0; i < m_BoxCollider.Length; ++i)
        {
            m_BoxCollider[i].isTrigger = true;
        }
        if (InteractType == eInteractType.eMove)
        {
            if (TriggerItemList.Length == 0)
            {
                DebugHelper.LogWarning("拖动道具的 触发道具列表 为空! " + gameObject.name);
            }
        }
        if (!string.IsNullOrEmpty(m_TipStr))
        {
            string[] temp = m_TipStr.Split('.');
            if (temp.Length > 0)
            {
                int id = 0;
                // TryParse leaves id at 0 on failure, so text that is not a number falls into the
                // warning branch below.
                int.TryParse(temp[0], out id);
                if (id > 0)
                {
                    m_TipId = id;
                }
                else
                {
                    DebugHelper.LogWarning("提示格式不对: " + m_TipStr);
                }
            }
            else
            {
                DebugHelper.LogWarning("提示格式不对: " + m_TipStr);
            }
        }
    }


    protected virtual void Start()
    {

    }

    /// <summary>
    /// Puts the item into its interactive starting state: visible, at the origin pose, colliders
    /// on, CanHandler true, first trigger target selected and start objects switched. Only then are
    /// the tip and label events raised. Subclasses call this first and may turn the colliders back
    /// off afterwards.
    /// </summary>
    public virtual void OnActive()
    {
        cachedGameObject.SetActive(true);
        transform.position = originPos;
        transform.rotation = originQua;
        SetColliderShow(true);
        HasFinish = false;
        CanHandler = true;
        IsMoving = false;
        targetTriigerIdx = 0;
        if (TriggerItemList.Length > 0)
        {
            TargetTriggerType = TriggerItemList[targetTriigerIdx];
        }
        // Null entries are logged and skipped, and the loop continues with the remaining objects.
        if (m_StartShowObjs.Length > 0)
        {
            for (int i = 0; i < m_StartShowObjs.Length; i++)
            {
                if (m_StartShowObjs[i] != null)
                {
                    m_StartShowObjs[i].SetActive(true);
                }
                else
                {
                    DebugHelper.LogWarning("开始显示的物体为空：" + gameObject.name);
                }
            }
        }
        if (m_StartHideObjs.Length > 0)
        {
            for (int i = 0; i < m_StartHideObjs.Length; i++)
            {
                if (m_StartHideObjs[i] != null)
                {
                    m_StartHideObjs[i].SetActive(false);
                }
                else
                {
                    DebugHelper.LogWarning("开始隐藏的物体为空：" + gameObject.name);
                }
            }
        }
        // m_TipId is positive only when Init parsed the tip, so a malformed m_TipStr raises no tip
        // event. The event carries the full string, true, and the id as text.
        if (!string.IsNullOrEmpty(m_TipStr) && m_TipId > 0)
        {
            Singleton<EventMgr>.GetInst().EventTrigger<string, bool, string>(EventID.TP_Chemistry_Model_ShowTip, m_TipStr, true, m_TipId.ToString());
        }
        // The label is first cleared with (false, null), so any label shown earlier goes away. The
        // start label is then shown only if it is flagged and has text, and the finish label
        // always receives a hide event.
        Singleton<EventMgr>.GetInst().EventTrigger<bool, SpecialChemistryItemLableInfo>(EventID.TP_Chemistry_Item_ShowLabel, false, null);
        if (m_StartLabelInfo.m_IsShow && !string.IsNullOrEmpty(m_StartLabelInfo.m_Label))
        {
            Singleton<EventMgr>.GetInst().EventTrigger<bool, SpecialChemistryItemLableInfo>(EventID.TP_Chemistry_Item_ShowLabel, true, m_StartLabelInfo);
        }
        Singleton<EventMgr>.GetInst().EventTrigger<bool, SpecialChemistryItemLableInfo>(EventID.TP_Chemistry_Item_ShowFinishLabel, false, m_FinishLabelInfo);
    }

    /// <summary>
    /// Returns the item to its origin pose, visible but not interactive: colliders off and
    /// CanHandler false. Unlike OnActive, it raises no events and does not touch the start objects
    /// or the trigger target.
    /// </summary>
    public virtual void OnReset()
    {
        gameObject.SetActive(true);
        SetColliderShow(false);
        HasFinish = false;
        CanHandler = false;
        IsMoving = false;
        transform.position = originPos;
        transform.rotation = originQua;
    }


    /// <summary>
    /// Only deactivates the GameObject. Flags, pose and colliders keep their values until the next
    /// OnActive or OnReset.
    /// </summary>
    public virtual void DeActive()
    {
        gameObject.SetActive(false);
    }

    /// 开始移动
    public virtual void StartMove()
    {
        if (StartMoveCallback != null)
        {
            StartMoveCallback();
        }
    }

    /// 结束移动
    public virtual void EndMove()
    {
        // The item snaps back to its origin position before the callback runs, so EndMoveCallback
        // already sees it there. The rotation is left as it is.
        cachedTransform.position = originPos;
        if (EndMoveCallback != null)
        {
            EndMoveCallback();
        }
    }

    /// 拖动移动
    public virtual void MoveTargetFinish()
    {
        if (MoveTargetFinishCallback != null)
        {
            MoveTargetFinishCallback();
        }
    }

    /// <summary>
    /// Runs the callback first, then sends a label-hide event. That event is sent only when
    /// OnActive would have shown a start label, and it clears whatever label is showing at that
    /// moment.
    /// </summary>
    public virtual void HandleFinish()
    {
        if (HandleFinishCallback != null)
        {
            HandleFinishCallback();
        }
        if (m_StartLabelInfo.m_IsShow && !string.IsNullOrEmpty(m_StartLabelInfo.m_Label))
        {
            Singleton<EventMgr>.GetInst().EventTrigger<bool, SpecialChemistryItemLableInfo>(EventID.TP_Chemistry_Item_ShowLabel, false, null);
        }
    }

    public virtual void StartClick()
    {
        if (StartClickCallback != null)
        {
            StartClickCallback();
        }
    }

    public virtual void EndClick()
    {
        if (EndClickCallback != null)
        {
            EndClickCallback();
        }
    }

    public virtual string GetName()
    {
        return "";
    }

    public virtual void InitTarget()
    {

    }

    /// <summary>
    /// Restores position only; rotation is restored by OnActive and OnReset.
    /// </summary>
    public virtual void RestTarget()
    {
        cachedTransform.position = originPos;
    }
    #endregion
    #region deep support
    /// <summary>
    /// The base item returns its own GameObject; subclasses can override this to return another
    /// object.
    /// </summary>
    public virtual GameObject Target()
    {
        return gameObject;
    }

    /// <summary>
    /// Empty hooks. Every BoxCollider is a trigger, so subclasses override these to react to
    /// overlaps.
    /// </summary>
    public virtual void OnTriggerEnter(Collider other)
    {

    }

    public virtual void OnTriggerExit(Collider other)
    {

    }

    /// <summary>
    /// Relies on Init having filled m_BoxCollider. If no colliders were found, the loop does
    /// nothing.
    /// </summary>
    protected void SetColliderShow(bool isShow)
    {
        for (int i = 0; i < m_BoxCollider.Length; i++)
        {
            m_BoxCollider[i].enabled = isShow;
        }
    }

    /// <summary>
    /// Drops every callback so no delegate keeps outside objects reachable through this destroyed
    /// item.
    /// </summary>
    protected virtual void OnDestroy()
    {
        MoveTargetFinishCallback = null;
        StartMoveCallback = null;
        EndMoveCallback = null;
        HandleFinishCallback = null;
        StartClickCallback = null;
        EndClickCallback = null;
    }
    #endregion
    #region helpers

    /// <summary>
    /// Searches the object itself, then its parents, then its children, and returns the first match
    /// or null. Unity's GetComponentInParent and GetComponentInChildren also check go itself before
    /// going up or down.
    /// </summary>
    public static T FindItem<T>(GameObject go) where T : UnityEngine.Object
    {
        T item = go.GetComponent<T>();
        if (item != null)
        {
            return item;
        }
        if (item == null)
        {
            item = go.GetComponentInParent<T>();
            if (item != null)
            {
                return item;
            }
        }

        if (item == null)
        {
            item = go.GetComponentInChildren<T>();
            if (item != null)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Inserts newParent between modelTrans and its current parent without moving the model.
    /// newParent takes over the old parent and the model's local position, rotation and scale, and
    /// the model is then zeroed under it. Example: a model at local (1,0,2), turned 90° about Y
    /// under P, ends up at (0,0,0) with no rotation under newParent, which now sits at (1,0,2), 90°
    /// under P. Nothing happens if either transform is null.
    /// </summary>
    public void SetModelParent(Transform modelTrans, Transform newParent)
    {
        if (modelTrans != null && newParent != null)
        {
            var oldTemp = modelTrans.parent;
            var oldPos = modelTrans.localPosition;
            var oldAngle = modelTrans.localEulerAngles;
            var oldScale = modelTrans.localScale;

            newParent.SetParent(oldTemp);
            newParent.localPosition = oldPos;
            newParent.localEulerAngles = oldAngle;
            newParent.localScale = oldScale;
            modelTrans.SetParent(newParent);
            modelTrans.localPosition = Vector3.zero;
            modelTrans.localEulerAngles = Vector3.zero;
            modelTrans.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Hides the first list before showing the second, so an object placed in both ends up active.
    /// Null entries are logged and skipped.
    /// </summary>
    public void ActivateGameObject()
    {
        for (int i = 0; i < m_AnimationFinshControlHide.Length; i++)
        {
            if (m_AnimationFinshControlHide[i] != null)
            {
                m_AnimationFinshControlHide[i].SetActive(false);
            }
            else
            {
                DebugHelper.LogWarning("动画播放结束后控制隐藏的物体为空：" + gameObject.name);
            }
        }
        for (int i = 0; i < m_AnimationFinshControlActivate.Length; i++)
        {
            if (m_AnimationFinshControlActivate[i] != null)
            {
                m_AnimationFinshControlActivate[i].SetActive(true);
            }
            else
            {
                DebugHelper.LogWarning("动画播放结束后控制显示的物体为空：" + gameObject.name);
            }
        }
    }
    #endregion
}



/// <summary>
/// Item with no player interaction. On activation it either reports the next stage, possibly after
/// a delay, or plays a named animation, depending on m_IsNextState and m_IsPlayEmptyAnim.
/// </summary>
public class CKChemistryEmptyBaseItem : CKChemistryBaseItem
{
    [Header("激活下一阶段延迟时间")]
    public float delayNextStateTime;              /*等于0，激活下一阶段；大于0延迟激活下一阶段；小于0改道具不激活下一阶段 */
    [Header("延迟显示的物体，延迟时间大于0")]
    public GameObject[] m_DelayShowObjs;
    [Header("延迟隐藏的物体，延迟时间大于0")]
    public GameObject[] m_DelayHideObjs;

    //空道具动画:设置动画名称，参数 否则激活点击道具的关盖状态类型
    [Header("是否激活下一阶段")]
    [Header("(1)----延迟激活下一阶段的设置----(1)和(2)只可激活一个")]
    public bool m_IsNextState = true;
    [Header("是否空道具 播放一段动画")]
    [Header("(2)----空道具动画的设置----(1)和(2)只可激活一个")]
    public bool m_IsPlayEmptyAnim = false;
    [Header("空道具 播放动画名称")]
    public string m_PlayEmptyAnimName = string.Empty;
    [Header("空道具 播放动画延迟时间")]
    public float delayPlayEmptyAnimTime;                      /*空道具 播放动画延迟时间 */
    [Header("空道具 播放动画结束自动进入下一阶段")]
    public bool m_IsOnlyPlayAinFinishNextState = true;

    /// <summary>
    /// Sent with the OnClickItemIsActivateCloseState event only on the path where
    /// m_IsOnlyPlayAinFinishNextState is false.
    /// </summary>
    [Header("激活点击道具的关盖状态类型，自动进入下一阶段 为 false")]
    public eChemistryItemType m_ActiveClickItemState = eChemistryItemType.None;

    [Header("动画开始控制隐藏的物体")]
    public GameObject[] m_AnimStartControlHide;
    [Header("动画开始控制显示的物体")]
    public GameObject[] m_AnimStartControlActivate;

    /// <summary>
    /// -1 means no close-up. Any value of 0 or more is sent as text with the
    /// TP_Chemistry_FeatureCamera event.
    /// </summary>
    [Header("特写镜头的ID")]
    [Header("-----特写镜头的设置-----")]
    public int m_FeatureCameraID = -1;

    /// <summary>
    /// InteractType is forced to eNone after base.Init, so the eMove warning inside base.Init still
    /// checks the inspector value.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        InteractType = eInteractType.eNone;
    }

    /// <summary>
    /// base.OnActive enables the colliders, and this method turns them off again, so the item can't
    /// be clicked or dragged. If both options are set, both paths run and only a warning is logged.
    /// If neither is set, nothing runs beyond the base activation.
    /// </summary>
    public override void OnActive()
    {
        base.OnActive();
        SetColliderShow(false);
        if (m_IsNextState && m_IsPlayEmptyAnim)
        {
            DebugHelper.LogWarning("空道具激活2个选项了");
        }
        if (!m_IsNextState && !m_IsPlayEmptyAnim)
        {
            DebugHelper.LogWarning("空道具没有激活选项");
        }

        if (m_IsNextState)
        {
            ActiveState();
        }
        if (m_IsPlayEmptyAnim)
        {
            if (!string.IsNullOrEmpty(m_PlayEmptyAnimName))
            {
                if (delayPlayEmptyAnimTime > 0)
                {
                    // CancelInvoke with no argument drops every pending Invoke on this component,
                    // including a _delayActiveObjs that ActiveState may have just scheduled.
                    // Invoke finds the method by its name string, so renaming _delayPlayEmptyAnim
                    // stops the delayed call.
                    CancelInvoke();
                    Invoke("_delayPlayEmptyAnim", delayPlayEmptyAnimTime);
                }
                else
                {
                    PlayEmptyAnim();
                }
            }
            else
            {
                DebugHelper.LogError("空道具 : " + gameObject.name + " 动画为空");
            }
        }
    }

    /// <summary>
    /// delayNextStateTime chooses the case. At 0 the close-up is shown now. Above 0,
    /// _delayActiveObjs is scheduled after that many seconds. Below 0, nothing happens locally. In
    /// all three cases TP_Chemistry_EmptyActiveState carries the raw value: for 1.5 the event is
    /// sent at once and the delayed objects switch 1.5 s later. The delayed lists are never applied
    /// when the delay is 0.
    /// </summary>
    protected void ActiveState()
    {
        if (delayNextStateTime == 0)
        {
            if (m_FeatureCameraID > -1)
            {
                //特殊的特写镜头
                Singleton<EventMgr>.GetInst().EventTrigger<string>(EventID.TP_Chemistry_FeatureCamera, m_FeatureCameraID.ToString());
            }
        }
        else
        {
            if (delayNextStateTime > 0)
            {
                CancelInvoke();
                Invoke("_delayActiveObjs", delayNextStateTime);
            }
        }
        Singleton<EventMgr>.GetInst().EventTrigger<float>(EventID.TP_Chemistry_EmptyActiveState, delayNextStateTime);
    }

    /// <summary>
    /// Reached through Invoke by name from ActiveState. The show list is applied before the hide
    /// list, so an object listed in both ends hidden.
    /// </summary>
    void _delayActiveObjs()
    {
        if (m_FeatureCameraID > -1)
        {
            //特殊的特写镜头
            Singleton<EventMgr>.GetInst().EventTrigger<string>(EventID.TP_Chemistry_FeatureCamera, m_FeatureCameraID.ToString());
        }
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
                    DebugHelper.LogWarning("延迟显示的的物体为空：" + gameObject.name);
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
                    DebugHelper.LogWarning("延迟隐藏的的物体为空：" + gameObject.name);
                }
            }
        }
    }

    /// <summary>
    /// Runs in this order: close-up, anim-start objects, then the animation request. The request
    /// carries the name, the m_IsOnlyPlayAinFinishNextState value and an end callback. That
    /// callback is AnimationFinishActiveObj when the flag is true, or ActiveClickItemCloseState,
    /// which first raises the close-state event, when it is false.
    /// </summary>
    protected void PlayEmptyAnim()
    {
        if (m_FeatureCameraID > -1)
        {
            //特殊的特写镜头
            Singleton<EventMgr>.GetInst().EventTrigger<string>(EventID.TP_Chemistry_FeatureCamera, m_FeatureCameraID.ToString());
        }
        AnimStartActiveObj();
        if (m_IsOnlyPlayAinFinishNextState)
        {
            Singleton<EventMgr>.GetInst().EventTrigger<string, bool, Action>(EventID.TP_Chemistry_Model_PlayAnimation, m_PlayEmptyAnimName, true, AnimationFinishActiveObj);
        }
        else
        {
            Singleton<EventMgr>.GetInst().EventTrigger<string, bool, Action>(EventID.TP_Chemistry_Model_PlayAnimation, m_PlayEmptyAnimName, false, ActiveClickItemCloseState);
        }
    }
    /// <summary>
    /// Target of the string-based Invoke in OnActive; the method name must match that string.
    /// </summary>
    protected void _delayPlayEmptyAnim()
    {
        PlayEmptyAnim();
    }

    public virtual void ActiveClickItemCloseState()
    {
        Singleton<EventMgr>.GetInst().EventTrigger<eChemistryItemType>(EventID.OnClickItemIsActivateCloseState, m_ActiveClickItemState);
        AnimationFinishActiveObj();
    }

    /// <summary>
    /// ActivateGameObject runs when either finish list has entries. The finish label that OnActive
    /// hid is shown again only here.
    /// </summary>
    void AnimationFinishActiveObj()
    {
        if (m_AnimationFinshControlHide.Length > 0 || m_AnimationFinshControlActivate.Length > 0)
        {
            ActivateGameObject();
        }
        if (m_FinishLabelInfo.m_IsShow && !string.IsNullOrEmpty(m_FinishLabelInfo.m_Label))
        {
            Singleton<EventMgr>.GetInst().EventTrigger<bool, SpecialChemistryItemLableInfo>(EventID.TP_Chemistry_Item_ShowFinishLabel, true, m_FinishLabelInfo);
        }
    }

    /// <summary>
    /// Hides the first list before showing the second, so an object in both ends active; null
    /// entries are logged and skipped.
    /// </summary>
    void AnimStartActiveObj()
    {
        if (m_AnimStartControlHide.Length > 0 || m_AnimStartControlActivate.Length > 0)
        {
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
    }
}



/// <summary>
/// Works like CKChemistryEmptyBaseItem but has only the animation path. Activation always plays
/// m_PlayEmptyAnimName, optionally after a delay, and can switch another set of objects part-way
/// through the animation.
/// </summary>
public class CKChemistryPlayAnimEmptyItem : CKChemistryBaseItem
{
    [Header("空道具 播放动画名称（必填）")]
    public string m_PlayEmptyAnimName = string.Empty;
    [Header("空道具 播放动画延迟时间")]
    public float delayPlayEmptyAnimTime;                      /*空道具 播放动画延迟时间 */
    [Header("空道具 播放动画结束自动进入下一阶段")]
    public bool m_IsOnlyPlayAinFinishNextState = true;

    [Header("激活点击道具的关盖状态类型，自动进入下一阶段 为 false")]
    public eChemistryItemType m_ActiveClickItemState = eChemistryItemType.None;

    [Header("动画开始控制隐藏的物体")]
    public GameObject[] m_AnimStartControlHide;
    [Header("动画开始控制显示的物体")]
    public GameObject[] m_AnimStartControlActivate;

    /// <summary>
    /// Only a value above 0 schedules AnimStartDelayAction; at 0 or less the two delayed lists are
    /// never applied.
    /// </summary>
    [Header("动画开始，延迟显示隐藏物体的时间，大于0生效")]
    [Header("-----动画延迟显示隐藏的物体-----")]
    public float m_AnimStartDelayControlTime;
    [Header("动画开始,延迟控制隐藏的物体")]
    public GameObject[] m_AnimStartDelayControlHide;
    [Header("动画开始,延迟控制显示的物体")]
    public GameObject[] m_AnimStartDelayControlActivate;

    [Header("特写镜头的ID")]
    [Header("-----特写镜头的设置-----")]
    public int m_FeatureCameraID = -1;

    protected override void Init()
    {
        base.Init();
        InteractType = eInteractType.eNone;
    }

    /// <summary>
    /// Colliders are turned off again after base.OnActive, so the item is not interactive. An empty
    /// animation name logs an error and nothing plays.
    /// </summary>
    public override void OnActive()
    {
        base.OnActive();
        SetColliderShow(false);

        if (!string.IsNullOrEmpty(m_PlayEmptyAnimName))
        {
            if (delayPlayEmptyAnimTime > 0)
            {
                // Clearing every pending Invoke before rescheduling means a second activation
                // within the delay plays the animation only once. The string must match
                // _delayPlayEmptyAnim.
                CancelInvoke();
                Invoke("_delayPlayEmptyAnim", delayPlayEmptyAnimTime);
            }
            else
            {
                PlayEmptyAnim();
            }
        }
        else
        {
            DebugHelper.LogError("空道具 : " + gameObject.name + " 动画为空");
        }
    }


    protected void PlayEmptyAnim()
    {
        if (m_FeatureCameraID > -1)
        {
            //特殊的特写镜头
            Singleton<EventMgr>.GetInst().EventTrigger<string>(EventID.TP_Chemistry_FeatureCamera, m_FeatureCameraID.ToString());
        }
        AnimStartActiveObj();
        if (m_IsOnlyPlayAinFinishNextState)
        {
            Singleton<EventMgr>.GetInst().EventTrigger<string, bool, Action>(EventID.TP_Chemistry_Model_PlayAnimation, m_PlayEmptyAnimName, true, AnimationFinishActiveObj);
        }
        else
        {
            Singleton<EventMgr>.GetInst().EventTrigger<string, bool, Action>(EventID.TP_Chemistry_Model_PlayAnimation, m_PlayEmptyAnimName, false, ActiveClickItemCloseState);
        }
        #region 播放动画过程中，延迟控制动作
        // The mid-animation timer is a TP_Chemistry_DelayAction event carrying the seconds and the
        // callback, not an Invoke, so CancelInvoke does not cancel it. The count starts when this
        // event is sent, right after the animation request.
        if (m_AnimStartDelayControlTime > 0)
        {
            Singleton<EventMgr>.GetInst().EventTrigger<float, Action>(EventID.TP_Chemistry_DelayAction, m_AnimStartDelayControlTime, AnimStartDelayAction);
        }
        #endregion


    }
    protected void _delayPlayEmptyAnim()
    {
        PlayEmptyAnim();
    }

    /// <summary>
    /// Raises the close-state event with m_ActiveClickItemState, then does the same finish work as
    /// the other path.
    /// </summary>
    public virtual void ActiveClickItemCloseState()
    {
        Singleton<EventMgr>.GetInst().EventTrigger<eChemistryItemType>(EventID.OnClickItemIsActivateCloseState, m_ActiveClickItemState);
        AnimationFinishActiveObj();
    }

    void AnimationFinishActiveObj()
    {
        if (m_AnimationFinshControlHide.Length > 0 || m_AnimationFinshControlActivate.Length > 0)
        {
            ActivateGameObject();
        }
        if (m_FinishLabelInfo.m_IsShow && !string.IsNullOrEmpty(m_FinishLabelInfo.m_Label))
        {
            Singleton<EventMgr>.GetInst().EventTrigger<bool, SpecialChemistryItemLableInfo>(EventID.TP_Chemistry_Item_ShowFinishLabel, true, m_FinishLabelInfo);
        }
    }

    void AnimStartActiveObj()
    {
        if (m_AnimStartControlHide.Length > 0 || m_AnimStartControlActivate.Length > 0)
        {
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
    }
    /// <summary>
    /// Hides the first list before showing the second, so an object in both ends active; null
    /// entries are logged and skipped.
    /// </summary>
    void AnimStartDelayAction()
    {
        if (m_AnimStartDelayControlHide.Length > 0 || m_AnimStartDelayControlActivate.Length > 0)
        {
            for (int i = 0; i < m_AnimStartDelayControlHide.Length; i++)
            {
                if (m_AnimStartDelayControlHide[i] != null)
                {
                    m_AnimStartDelayControlHide[i].SetActive(false);
                }
                else
                {
                    DebugHelper.LogWarning("动画开始延迟控制隐藏的物体为空：" + gameObject.name);
                }
            }
            for (int i = 0; i < m_AnimStartDelayControlActivate.Length; i++)
            {
                if (m_AnimStartDelayControlActivate[i] != null)
                {
                    m_AnimStartDelayControlActivate[i].SetActive(true);
                }
                else
                {
                    DebugHelper.LogWarning("动画开始延迟控制显示的物体为空：" + gameObject.name);
                }
            }
        }
    }
}

/// <summary>
/// Item driven by a UI Button. OnActive shows the button. One click either reports the next stage
/// or plays an animation, and then the button stays hidden until the next OnActive.
/// </summary>
public class CKChemistryUIButtonItem : CKChemistryBaseItem
{
    [Header("按钮(必填)")]
    public UnityEngine.UI.Button m_Button;   /*对应的按钮 */
    [Header("是否点击按钮激活下一阶段，否则点击按钮播放一段动画")]
    public bool m_ClickNextState = true;        /*是否点击按钮激活下一阶段，否则点击按钮播放一段动画 */
    [Header("播放动画名称")]
    public string m_PlayEmptyAnimName = string.Empty;
    [Header("播放动画结束自动进入下一阶段")]
    public bool m_IsOnlyPlayAinFinishNextState = true;

    [Header("激活点击道具的关盖状态类型，自动进入下一阶段 为 false")]
    public eChemistryItemType m_ActiveClickItemState = eChemistryItemType.None;

    [Header("动画开始控制隐藏的物体")]
    public GameObject[] m_AnimStartControlHide;
    [Header("动画开始控制显示的物体")]
    public GameObject[] m_AnimStartControlActivate;

    [Header("特写镜头的ID")]
    [Header("-----特写镜头的设置-----")]
    public int m_FeatureCameraID = -1;

    /// <summary>
    /// The click listener is added once, in Init during Awake, so repeated OnActive calls do not
    /// stack listeners. A missing button only logs an error, and the item then does nothing beyond
    /// the base activation.
    /// </summary>
    protected override void Init()
    {
        base.Init();
        InteractType = eInteractType.eNone;
        if (m_Button != null)
        {
            m_Button.onClick.AddListener(() =>
                {
                    if (m_ClickNextState)
                    {
                        ActiveState();
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(m_PlayEmptyAnimName))
                        {
                            PlayEmptyAnim();
                        }
                        else
                        {
                            DebugHelper.LogError("UI按钮道具 : " + gameObject.name + " 动画为空");
                        }
                    }
                    // Hiding the button after the click is handled means each activation accepts a
                    // single click.
                    if (m_Button != null)
                    {
                        m_Button.gameObject.SetActive(false);
                    }
                });
        }
        else
        {
            DebugHelper.LogError("没有按钮 : " + gameObject.name);
        }
    }
    /// <summary>
    /// Also hides the button, so a reset item can't be clicked.
    /// </summary>
    public override void OnReset()
    {
        base.OnReset();
        if (m_Button != null)
        {
            m_Button.gameObject.SetActive(false);
        }
    }

    public override void OnActive()
    {
        base.OnActive();
        SetColliderShow(false);
        if (m_Button != null)
        {
            m_Button.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Always reports the next stage with a delay of 0; this class has no delayed path.
    /// </summary>
    protected void ActiveState()
    {
        if (m_FeatureCameraID > -1)
        {
            //特殊的特写镜头
            Singleton<EventMgr>.GetInst().EventTrigger<string>(EventID.TP_Chemistry_FeatureCamera, m_FeatureCameraID.ToString());
        }
        Singleton<EventMgr>.GetInst().EventTrigger<float>(EventID.TP_Chemistry_EmptyActiveState, 0f);
    }

    /// <summary>
    /// Same order as the other animated items: close-up, anim-start objects, then the animation
    /// request with the end callback chosen by m_IsOnlyPlayAinFinishNextState.
    /// </summary>
    protected void PlayEmptyAnim()
    {
        if (m_FeatureCameraID > -1)
        {
            //特殊的特写镜头
            Singleton<EventMgr>.GetInst().EventTrigger<string>(EventID.TP_Chemistry_FeatureCamera, m_FeatureCameraID.ToString());
        }
        AnimStartActiveObj();
        if (m_IsOnlyPlayAinFinishNextState)
        {
            Singleton<EventMgr>.GetInst().EventTrigger<string, bool, Action>(EventID.TP_Chemistry_Model_PlayAnimation, m_PlayEmptyAnimName, true, AnimationFinishActiveObj);
        }
        else
        {
            Singleton<EventMgr>.GetInst().EventTrigger<string, bool, Action>(EventID.TP_Chemistry_Model_PlayAnimation, m_PlayEmptyAnimName, false, ActiveClickItemCloseState);
        }
    }

    public virtual void ActiveClickItemCloseState()
    {
        Singleton<EventMgr>.GetInst().EventTrigger<eChemistryItemType>(EventID.OnClickItemIsActivateCloseState, m_ActiveClickItemState);
        AnimationFinishActiveObj();
    }

    void AnimationFinishActiveObj()
    {
        if (m_AnimationFinshControlHide.Length > 0 || m_AnimationFinshControlActivate.Length > 0)
        {
            ActivateGameObject();
        }
        if (m_FinishLabelInfo.m_IsShow && !string.IsNullOrEmpty(m_FinishLabelInfo.m_Label))
        {
            Singleton<EventMgr>.GetInst().EventTrigger<bool, SpecialChemistryItemLableInfo>(EventID.TP_Chemistry_Item_ShowFinishLabel, true, m_FinishLabelInfo);
        }
    }

    void AnimStartActiveObj()
    {
        if (m_AnimStartControlHide.Length > 0 || m_AnimStartControlActivate.Length > 0)
        {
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
    }
}
