/*
 * Runs one sub-experiment of an interactive chemistry scene. It ties a 3D sub-model, its Animation
 * and its clickable or draggable items to a list of step states, plus the UI tips, labels and
 * arrow drawn over it. Init binds the model and step list, SetInfo supplies the texts and camera
 * presets, and OnActive resets the scene and activates state 0, so they must run in that order.
 * Steps then advance through global events (item action end, empty state, animation end with
 * nextState) until the index passes the last state and FinishState reports completion. Update
 * ticks delayed actions, handles mouse raycast drag and click, and polls for animation end.
 */
using CALBELIX800;
using Stores;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 化学互动实验的子面板
/// </summary>
public class CKSpecialChemistryInteractivePanel : MonoBehaviour {

    /// <summary>
    /// Init asks the root panel whether this type is in its active list, and FinishState sends it
    /// with the finish event.
    /// </summary>
    [Header("子实验类型")]
    public eCSInteractSubType m_InterctSubType;

    [Header("提示")]
    public GameObject m_TipRoot;
    /// <summary>
    /// Found in Init, where its pivot, its 1000x200 size and its position are fixed; ShowStartTip
    /// later changes only its height to fit the tip text.
    /// </summary>
    RectTransform m_tipRootRectTran;
    [Header("提示文本")]
    public Text m_TipText;

    [Header("道具开始标签")]
    public GameObject m_ItemStartLabelRoot;
    /// <summary>
    /// The label rect and text are found once in Init; ShowStartLabel and _showStartLabel write the
    /// text, anchor, position and size into them.
    /// </summary>
    RectTransform m_ItemStartLabelRootRect;
    Text m_ItemStartLabelText;

    [Header("道具结束标签")]
    public GameObject m_ItemFinishLabelRoot;
    RectTransform m_ItemFinishLabelRootRect;
    Text m_ItemFinishLabelText;

    [Header("道具结束标签")]
    public GameObject m_ArrowRoot;
    protected Image m_ArrowImage;
    public RectTransform m_CavasRectTransform;
    /// <summary>
    /// Added to the arrow's local canvas position in SetArrowPos, so the default (-50,-50) places
    /// the arrow 50 units left of and below the projected point.
    /// </summary>
    public Vector2 m_ArrowOffsetPos = new Vector2(-50, -50);

    [Header("实验开始操作的提示")]
    public GameObject m_ExperimentStartTip;

    [Header("实验完成操作的提示")]
    public GameObject m_ExperimentFinishTip;

    /// <summary>
    /// Every item under the model root, inactive ones included, collected in Init; state
    /// activation, NextState and reset all search this array by ItemType.
    /// </summary>
    CKChemistryBaseItem[] allBaseItems;
    /// <summary>
    /// Set on mouse down over a handleable item of either interact type and cleared on mouse up;
    /// while it is true, Update keeps running even when the pointer is over UI.
    /// </summary>
    bool isDrag = false;
    public bool IsDrag { get { return isDrag; } }
    /// <summary>
    /// Kept from the mouse-down hit; the drag branch of Update reads its collider on later frames.
    /// </summary>
    RaycastHit raycastHit;
    CKChemistryBaseItem baseItem;
    /// <summary>
    /// offset is the world gap between the item and the pointer projected at the item's depth, and
    /// screenSpace is the item's screen position; both are fixed at mouse down so the grabbed point
    /// stays under the pointer.
    /// </summary>
    Vector3 offset;
    Vector3 screenSpace;
    /// <summary>
    /// Index into stepList.stateLists; set to 0 on activation and raised by EmptyActiveState,
    /// _EmptyActiveState and animation ends that asked for nextState.
    /// </summary>
    int currentStateIdx = 0;
    /// <summary>
    /// isPlaingAnim, isActiveNextState and playFinishAction are set by PlayAnimation and consumed
    /// once by Update when the animation stops playing.
    /// </summary>
    bool isPlaingAnim = false;
    bool isActiveNextState;
    Action playFinishAction;
    /// <summary>
    /// Played on every activation; PlayAnimation does not warn when the model has no clip of this
    /// name.
    /// </summary>
    string m_StartAnimName = "Start";
    AnimationClip m_AnimationCilp;

    /// <summary>
    /// Set by OnActive and cleared by SetInfo; almost every event handler and invoke target returns
    /// at once while it is false, so panels that are not showing ignore the shared events.
    /// </summary>
    bool m_IsActive;
    protected CKSpecialChemistryInteratInfo interactInfo;

    SpecialChemistryItemLableInfo finishLabelInfo;
    SpecialChemistryItemLableInfo startLabelInfo;

    CKSpecialChemistryInteractiveRootPanel interactRootPanel;
    /// <summary>
    /// False unless the root panel lists this sub type; while false, OnActive does nothing at all.
    /// </summary>
    bool isActivePanel;

    CKSpecialChemistryInteractiveStepList stepList;
    CKSpecialChemistrySubModelMgr subModelMgr;

    protected Camera m_ModelCamera;
    protected Camera m_UICamera;
    protected GameObject m_ModelRoot;
    protected Animation m_ExperiAnim;

    CKSpecialChemistryCutomButton[] customButtons;

    /// <summary>
    /// Set to ResetModelCamera by SetFeatureCamera when no timed return is used; Update calls it
    /// once when the current animation stops, before playFinishAction.
    /// </summary>
    Action animFinishFeatureCameraAction;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(CKSpecialChemistrySubModelMgr subModelMgr_ , CKSpecialChemistryInteractiveStepList stepList_) {

        // The model root is the sub-model manager's own GameObject, and both cameras come from the
        // chemistry manager singleton.
        subModelMgr = subModelMgr_;
        m_ModelRoot = subModelMgr.gameObject;
        m_ModelCamera = MonoSingleton<CKSpecialChemistryManager>.GetInst().ModelCamera;
        m_UICamera = MonoSingleton<CKSpecialChemistryManager>.GetInst().UICamera;
        stepList = stepList_;
        // Without a root panel isActivePanel stays false, so the panel and its model are hidden
        // here and never shown again.
        interactRootPanel = GetComponentInParent<CKSpecialChemistryInteractiveRootPanel>();
        if (interactRootPanel != null) {
            isActivePanel = interactRootPanel.IsInActiveSubList(m_InterctSubType);
        }
        if (!isActivePanel) {
            gameObject.SetActive(false);
            if (m_ModelRoot != null) {
                m_ModelRoot.SetActive(false);
            }
            return;
        }
        if (m_ModelRoot == null) {
            Debug.LogError("m_ModelRoot is null!");
        }

        if(m_ModelRoot != null) {

            // Automatic play is turned off so that activating the model root does not start a clip
            // by itself; OnActive plays the start clip explicitly.
            m_ExperiAnim = m_ModelRoot.GetComponentInChildren<Animation>();
            if (m_ExperiAnim) {
                m_ExperiAnim.playAutomatically = false;
            }
        }

        // Items are collected including inactive ones, then the root is hidden until OnActive
        // shows it.
        allBaseItems = m_ModelRoot.GetComponentsInChildren<CKChemistryBaseItem>(true);
        m_ModelRoot.SetActive(false);
        if (m_ItemStartLabelRoot!= null) {
            m_ItemStartLabelRootRect = m_ItemStartLabelRoot.GetComponent<RectTransform>();
            m_ItemStartLabelText = m_ItemStartLabelRoot.GetComponentInChildren<Text>();
        }
        if (m_ItemFinishLabelRoot != null) {
            m_ItemFinishLabelRootRect = m_ItemFinishLabelRoot.GetComponent<RectTransform>();
            m_ItemFinishLabelText = m_ItemFinishLabelRoot.GetComponentInChildren<Text>();
        }

        if(m_ArrowRoot != null) {
            m_ArrowImage = m_ArrowRoot.GetComponentInChildren<Image>();
        }

        // The tip root is pinned top center 70 units down; the text stretches across it with
        // 30-unit side margins and its height follows its preferred size through a
        // ContentSizeFitter, which ShowStartTip reads after a forced rebuild.
        if (m_TipRoot != null) {
            m_tipRootRectTran = m_TipRoot.GetComponent<RectTransform>();
            if (m_tipRootRectTran != null) {
                m_tipRootRectTran.SetPivot(UIHelper.PivotPresets.TopCenter);
                m_tipRootRectTran.sizeDelta = new Vector2(1000, 200);
                m_tipRootRectTran.anchoredPosition = new Vector2(0, -70);
            }
            if (m_TipText != null) {

                var fitter = m_TipText.GetComponent<ContentSizeFitter>();
                if (fitter == null) {
                    fitter = m_TipText.gameObject.AddComponent<ContentSizeFitter>();
                }
                fitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
                fitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;

                m_TipText.rectTransform.SetPivot(UIHelper.PivotPresets.TopCenter);
                m_TipText.rectTransform.SetAnchor(UIHelper.AnchorPresets.HorStretchTop, 0, 0);
                m_TipText.rectTransform.offsetMin = new Vector2(30, 0);
                m_TipText.rectTransform.offsetMax = new Vector2(-30, -30);
            }
        }

        // Called without includeInactive, so only buttons active at this moment are collected;
        // OnActive forwards its state to each of them.
        customButtons = GetComponentsInChildren<CKSpecialChemistryCutomButton>();
    }

    /// <summary>
    /// Every panel instance registers for the same global chemistry events; handlers rely on
    /// m_IsActive to ignore events while this panel is not the one in use.
    /// </summary>
    private void Start() {

        Singleton<EventMgr>.GetInst().AddEventListener<eChemistryItemType, eChemistryItemType>(EventID.TP_Chemistry_Item_Action_End, NextState);
        Singleton<EventMgr>.GetInst().AddEventListener<string, bool, Action>(EventID.TP_Chemistry_Model_PlayAnimation, PlayAnimation);
        Singleton<EventMgr>.GetInst().AddEventListener<string, bool, string>(EventID.TP_Chemistry_Model_ShowTip, ShowStartTip);
        Singleton<EventMgr>.GetInst().AddEventListener<bool, SpecialChemistryItemLableInfo>(EventID.TP_Chemistry_Item_ShowLabel, ShowStartLabel);
        Singleton<EventMgr>.GetInst().AddEventListener<bool, SpecialChemistryItemLableInfo>(EventID.TP_Chemistry_Item_ShowFinishLabel, ShowFinishLabel);
        Singleton<EventMgr>.GetInst().AddEventListener<bool, Vector3>(EventID.TP_Chemistry_Item_ShowArrow, ShowArrow);
        Singleton<EventMgr>.GetInst().AddEventListener<float>(EventID.TP_Chemistry_EmptyActiveState, EmptyActiveState);
        Singleton<EventMgr>.GetInst().AddEventListener<string>(EventID.TP_Chemistry_FeatureCamera, SetFeatureCamera);
        Singleton<EventMgr>.GetInst().AddEventListener<float,Action>(EventID.TP_Chemistry_DelayAction, DelayAction);
    }
    /// <summary>
    /// Removes all nine listeners added in Start with the same generic signatures, then drops
    /// references and releases queued delayed actions so none of them runs.
    /// </summary>
    private void OnDestroy() {

        Singleton<EventMgr>.GetInst().RemoveEventListener<eChemistryItemType, eChemistryItemType>(EventID.TP_Chemistry_Item_Action_End, NextState);
        Singleton<EventMgr>.GetInst().RemoveEventListener<string, bool, Action>(EventID.TP_Chemistry_Model_PlayAnimation, PlayAnimation);
        Singleton<EventMgr>.GetInst().RemoveEventListener<string, bool, string>(EventID.TP_Chemistry_Model_ShowTip, ShowStartTip);
        Singleton<EventMgr>.GetInst().RemoveEventListener<bool, SpecialChemistryItemLableInfo>(EventID.TP_Chemistry_Item_ShowLabel, ShowStartLabel);
        Singleton<EventMgr>.GetInst().RemoveEventListener<bool, SpecialChemistryItemLableInfo>(EventID.TP_Chemistry_Item_ShowFinishLabel, ShowFinishLabel);
        Singleton<EventMgr>.GetInst().RemoveEventListener<bool, Vector3>(EventID.TP_Chemistry_Item_ShowArrow, ShowArrow);
        Singleton<EventMgr>.GetInst().RemoveEventListener<float>(EventID.TP_Chemistry_EmptyActiveState, EmptyActiveState);
        Singleton<EventMgr>.GetInst().RemoveEventListener<string>(EventID.TP_Chemistry_FeatureCamera, SetFeatureCamera);
        Singleton<EventMgr>.GetInst().RemoveEventListener<float, Action>(EventID.TP_Chemistry_DelayAction, DelayAction);

        playFinishAction = null;
        interactInfo = null;
        startLabelInfo = null;
        finishLabelInfo = null;
        interactRootPanel = null;
        stepList = null;
        subModelMgr = null;
        animFinishFeatureCameraAction = null;
        for (int i = 0; i < delayActionInfoList.Count; i++) {
            delayActionInfoList[i].OnRealese();
        }
        delayActionInfoList = null;
    }

    /// <summary>
    /// Actions queued by DelayAction; Update ticks them only while the panel is active and removes
    /// each once it has run.
    /// </summary>
    List<DelayActionInfo> delayActionInfoList = new List<DelayActionInfo>();

    /// <summary>
    /// Stores the experiment data and fills the start and finish tip texts, sizing both boxes
    /// 1200x200 and placing the finish tip 170 units down. It also marks the panel inactive and
    /// hides it, so OnActive(true) has to follow before anything is shown.
    /// </summary>
    public void SetInfo(CKSpecialChemistryInteratInfo info) {
        m_IsActive = false;
        interactInfo = info;
        if (m_ExperimentStartTip != null) {
            Text tip = m_ExperimentStartTip.GetComponentInChildren<Text>();
            if (tip) {
                tip.text = interactInfo.m_StartTip;
                m_ExperimentStartTip.GetComponent<RectTransform>().sizeDelta = new Vector2(1200, 200);
            }
        }
        if (m_ExperimentFinishTip != null) {
            Text tip = m_ExperimentFinishTip.GetComponentInChildren<Text>();
            if (tip) {
                tip.text = interactInfo.m_FinishTip;
                m_ExperimentFinishTip.GetComponent<RectTransform>().sizeDelta = new Vector2(1200, 200);
                m_ExperimentFinishTip.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -170);
            }

        }    
        gameObject.SetActive(false);

    }
    /// <summary>
    /// Three paths: with an empty step list it only toggles visibility, clears the UI and resets
    /// the scene; with no Animation it hides everything; otherwise it stops the animation, clears
    /// pending callbacks and invokes, and when activating restarts from state 0.
    /// </summary>
    public void OnActive(bool isActive , bool isStartInterative = true) {

        if (!isActivePanel) {
            return;
        }
        m_IsActive = isActive;

        for (int i = 0; i < customButtons.Length; i++) {
            customButtons[i].OnActive(m_IsActive);
        }

        // With no states there is no start clip and no state activation, so FinishState is never
        // reached on this path.
        if(stepList.stateLists.Count <= 0) {
            gameObject.SetActive(isActive);
            //小模型root无论是否更改状态都要设置，防止状态被记录住了
            if (m_ModelRoot != null) {
                m_ModelRoot.SetActive(isActive);
            }    
            ShowStartTip(null, false, null);
            ShowStartLabel(false, null);
            ShowFinishLabel(false, null);
            ShowArrow(false, Vector3.zero);
            ShowExperimentFinishTip(false);
            ShowExperimentStartTip(false);
            OnResetState();
            return;
        }

        // Panels with steps need the experiment Animation; without one the panel and model are
        // hidden even when isActive is true, and a warning names the object.
        if (m_ExperiAnim == null) {
            gameObject.SetActive(false);
            //小模型root无论是否更改状态都要设置，防止状态被记录住了
            if (m_ModelRoot != null) {
                m_ModelRoot.SetActive(false);
            }
            DebugHelper.LogWarning("m_ExperiAnim is null!" + gameObject.name);
            return;
        }

        gameObject.SetActive(m_IsActive);
        //小模型root无论是否更改状态都要设置，防止状态被记录住了
        if (m_ModelRoot != null) {
            m_ModelRoot.SetActive(m_IsActive);
        }
        if (m_ExperiAnim != null) {
            m_ExperiAnim.Stop();
        }

        // Callbacks left from a previous run are dropped so they cannot fire after the restart.
        playFinishAction = null;
        animFinishFeatureCameraAction = null;

        ShowStartTip(null, false, null);
        ShowStartLabel(false, null);
        ShowFinishLabel(false, null);
        ShowArrow(false, Vector3.zero);
        // Cancels every pending Invoke on this component: delayed labels, delayed state advances
        // and timed camera returns. Actions queued through DelayAction sit in a separate list and
        // are not cleared here.
        CancelInvoke();//防止因时间问题导致的问题
        // Order matters: the reset rewinds items, visibility, clips and camera first, then the
        // start clip plays without nextState, and only then state 0 is activated. With
        // isStartInterative false the index is still 0, but state 0's items are not activated.
        if (m_IsActive) {
            isPlaingAnim = false;
            isActiveNextState = false;
            OnResetState();
            PlayAnimation(m_StartAnimName, false, null);
            currentStateIdx = 0;
            ActiveState(currentStateIdx, isStartInterative);
            ShowExperimentFinishTip(false);
            ShowExperimentStartTip(true);
        }    
    }
    /// <summary>
    /// Puts the scene back to its start: items reset, start-hide and start-show lists applied,
    /// objects found by path under "GameManager/Main" toggled, each clip rewound to frame 0, the
    /// lab shown, the root panel reset and the camera returned. Hide lists run before show lists,
    /// so an object listed in both ends up shown.
    /// </summary>
    void OnResetState() {

        for (int i = 0; i < allBaseItems.Length; i++) {
            allBaseItems[i].OnReset();
        }
        // Null entries are logged and skipped, and the rest of the list is still applied.
        if (stepList.m_ModelStartHides.Length != 0) {

            for (int i = 0; i < stepList.m_ModelStartHides.Length; i++) {
                if (stepList.m_ModelStartHides[i] != null) {
                    stepList.m_ModelStartHides[i].gameObject.SetActive(false);
                }
                else {
                    DebugHelper.LogWarning("开始隐藏的物体为空！");
                }
            }

        }
        if (stepList.m_ModelStartShow.Length != 0) {
            for (int i = 0; i < stepList.m_ModelStartShow.Length; i++) {
                if (stepList.m_ModelStartShow[i] != null) {
                    stepList.m_ModelStartShow[i].gameObject.SetActive(true);
                }
                else {
                    DebugHelper.LogWarning("开始显示的物体为空！");
                }
            }

        }
        if (stepList.m_ModelStartHidesPath.Length != 0) {

            // The paths are looked up with Transform.Find relative to this object, so they must be
            // hierarchy paths below it.
            GameObject canvasRoot = GameObject.Find("GameManager/Main");//拿取UI Camera的Canvas的父物体
            for (int i = 0; i < stepList.m_ModelStartHidesPath.Length; i++) {
                if (!string.IsNullOrEmpty(stepList.m_ModelStartHidesPath[i])) {
                    //拿取路径记录的物体
                    Transform tran = canvasRoot.transform.Find(stepList.m_ModelStartHidesPath[i]);
                    if (tran != null) {
                        tran.gameObject.SetActive(false);
                    }
                    else {
                        DebugHelper.LogWarning("开始隐藏的物体为空！" + stepList.m_ModelStartHidesPath[i]);
                    }
                }
                else {
                    DebugHelper.LogWarning("开始隐藏的物体为空！");
                }
            }

        }
        if (stepList.m_ModelStartShowPath.Length != 0) {

            GameObject canvasRoot = GameObject.Find("GameManager/Main");//拿取UI Camera的Canvas的父物体
            for (int i = 0; i < stepList.m_ModelStartShowPath.Length; i++) {
                if (!string.IsNullOrEmpty(stepList.m_ModelStartShowPath[i])) {
                    //拿取路径记录的物体
                    Transform tran = canvasRoot.transform.Find(stepList.m_ModelStartShowPath[i]);
                    if (tran != null) {
                        tran.gameObject.SetActive(true);
                    }
                    else {
                        DebugHelper.LogWarning("开始显示的物体为空！" + stepList.m_ModelStartShowPath[i]);
                    }
                }
                else {
                    DebugHelper.LogWarning("开始显示的物体为空！");
                }
            }

        }

        if (m_ExperiAnim != null) {
            // Each clip is played, rewound, sampled and disabled through ResetAni, leaving the
            // model in the first-frame pose of the clips.
            foreach (AnimationState animationState in m_ExperiAnim) {
                ResetAni(m_ExperiAnim, animationState.name);
            }
        }
        // When the experiment names a lab, the manager shows it by that name.
        if (!string.IsNullOrEmpty(interactInfo.m_labName)) {
            MonoSingleton<CKSpecialChemistryManager>.GetInst().ShowLabGo(interactInfo.m_labName);
        }
        if (interactRootPanel != null) {
            interactRootPanel.OnReset();
        }
        ResetModelCamera();

    }

    /// <summary>
    /// Raises the reset-feature-camera event first, then moves the model camera back to the
    /// experiment's stored position and Euler rotation in degrees.
    /// </summary>
    void ResetModelCamera() {
        Singleton<EventMgr>.GetInst().EventTrigger(EventID.TP_Chemistry_ResetFeatureCamera);
        m_ModelCamera.transform.position = interactInfo.m_cameraPos;
        m_ModelCamera.transform.rotation = Quaternion.Euler(interactInfo.m_cameraRot);
    }

    /// <summary>
    /// Advances to the next state without an item action or animation. With a positive delay it
    /// schedules _EmptyActiveState and cancels any earlier pending call, so calls with 2 s and then
    /// 3 s advance only once, 3 s after the second. Example: index 2 becomes 3 and state 3's items
    /// activate; if there are 3 states, FinishState runs instead.
    /// </summary>
    void EmptyActiveState(float delayTime = 0) {

        if (delayTime > 0) {
            if (IsInvoking("_EmptyActiveState")) {
                CancelInvoke("_EmptyActiveState");
            }
            Invoke("_EmptyActiveState", delayTime);
            return;
        }          

        currentStateIdx++;
        ActiveState(currentStateIdx, true);
    }
    /// <summary>
    /// Invoke finds this method by its name string, so renaming it silently breaks the delayed
    /// advance.
    /// </summary>
    void _EmptyActiveState() {
        currentStateIdx++;
        ActiveState(currentStateIdx, true);
    }

    /// <summary>
    /// 根据状态表明该步骤的状态
    /// </summary>
    void ActiveState(int currentStateIdx_ , bool isActiveState = true) {
        // An index at or past the count ends the experiment; with 4 states, index 4 calls
        // FinishState. Otherwise every item whose ItemType matches any entry of the state is
        // activated, and an item matching two entries gets OnActive twice.
        if (!m_IsActive) {
            return;
        }
        if (currentStateIdx_ >= stepList.stateLists.Count) {
            FinishState();
            return;
        }
        // Leaving state 0 for state 1 hides the experiment start tip.
        if (currentStateIdx_ == 1) {//目前第一个状态中只有隐藏或显示提示
            ShowExperimentStartTip(false);
        }
        if (isActiveState) {
            ChemistryState chemistryState = stepList.stateLists[currentStateIdx_];
            for (int i = 0; i < allBaseItems.Length; i++) {
                for (int j = 0; j < chemistryState.States.Count; j++) {
                    if (allBaseItems[i].ItemType == chemistryState.States[j]) {
                        allBaseItems[i].OnActive();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears the tip and arrow, shows the finish tip and raises the finish event with this sub
    /// type. The index is not reset, so a further advance calls FinishState again.
    /// </summary>
    void FinishState() {

        if (!m_IsActive) {
            return;
        }
        ShowStartTip(null, false, null);
        ShowArrow(false, Vector3.zero);
        ShowExperimentFinishTip(true);
        Singleton<EventMgr>.GetInst().EventTrigger(EventID.TP_Chemistry_FinishChilidPanel, m_InterctSubType);
    }


    /// <summary>
    /// Per frame: delayed actions tick first, then the UI-pointer and camera-type checks may return
    /// early, then mouse input is handled, and last the animation end is polled. While the pointer
    /// is over UI and nothing is dragged, animation-end handling waits until the pointer leaves.
    /// </summary>
    void Update () {

        if (!m_IsActive) {
            return;
        }
        //逻辑更新

        if (DelayActionCount() > 0) {
            float timeDelta = Time.deltaTime;
            // Iterating backwards lets finished entries be removed without skipping any. A 0.5 s
            // delay at 60 fps finishes on about the 30th frame, and actions finishing on the same
            // frame run newest first.
            for (int i = DelayActionCount() - 1; i >= 0; i--) {

                delayActionInfoList[i].OnUpdate(timeDelta);
                if (delayActionInfoList[i].HasFinish()) {
                    delayActionInfoList[i].FinishAction();
                    delayActionInfoList.Remove(delayActionInfoList[i]);
                }
            }
        }

        // New presses over UI are ignored, but a drag already in progress keeps working over UI.
        if (EventSystem.current.IsPointerOverGameObject() && !isDrag) {
            return;
        }

        //不是GKC键盘操作是不能互动   
        if (CKnowledgeManager.instance.ckCameraActionType == 2) {
            return;
        }
        Ray ray = m_ModelCamera.ScreenPointToRay(Input.mousePosition);
        if (Input.GetMouseButtonDown(0)) {
            // Only colliders on the Default layer can be hit, because the mask is one bit set at
            // that layer's index.
            if (Physics.Raycast(ray, out raycastHit, Mathf.Infinity, 1 << LayerMask.NameToLayer("Default"))) {
                GameObject go = raycastHit.collider.gameObject;
                // The collider may sit on a child mesh, so the item is also searched for on its
                // parents.
                baseItem = go.GetComponent< CKChemistryBaseItem>();

                if (baseItem == null) {
                    baseItem = go.GetComponentInParent<CKChemistryBaseItem>();
                }

                // The item must report CanHandler. Drag items record their screen depth and grab
                // offset, click items start a click, and isDrag is set for both types.
                if (baseItem != null && baseItem.CanHandler) {
                    isDrag = true;
                    if(baseItem.InteractType == eInteractType.eDrag) {
                        baseItem.StartMove();
                        screenSpace = m_ModelCamera.WorldToScreenPoint(go.transform.position);
                        // Example: item at world (0,1,5) and pointer unprojected at the same depth
                        // to (0.2,1,5) give an offset of (-0.2,0,0), which keeps the item that far
                        // left of the pointer while it moves.
                        offset = go.transform.position - m_ModelCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));
                    }
                    else if(baseItem.InteractType == eInteractType.eClick) {
                        baseItem.StartClick();
                    }
                }
            }
        }
        // On release, HasFinish chooses between HandleFinish and ending the move or click;
        // baseItem is cleared so the next press raycasts again.
        if (Input.GetMouseButtonUp(0)) {
            isDrag = false;
            if (baseItem != null) {
                if (baseItem.HasFinish) {
                    baseItem.HandleFinish();//完成操作
                }
                else {
                    if (baseItem.InteractType == eInteractType.eDrag) {
                        baseItem.EndMove();//结束拖动操作
                    }
                    else if (baseItem.InteractType == eInteractType.eClick) {
                        baseItem.EndClick();//点击结束操作
                    }
                }
               
            }
            baseItem = null;

        }
        // Only drag-type items follow the pointer, at the screen depth recorded on mouse down, so
        // the item moves in a plane facing the camera.
        if (Input.GetMouseButton(0) && isDrag) {
            if (baseItem.InteractType== eInteractType.eDrag) {
                if (raycastHit.collider.gameObject != null) {
                    Vector3 currentScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z);
                    Vector3 curPosition = m_ModelCamera.ScreenToWorldPoint(currentScreenSpace) + offset;
                    baseItem.transform.position = curPosition;
                }
            }
        }
        // The end is found by polling isPlaying. The camera callback runs first, then the finish
        // action, then the state advance when nextState was requested; each callback is cleared
        // after one call.
        if(isPlaingAnim && !m_ExperiAnim.isPlaying) {
            isPlaingAnim = false;

            if(animFinishFeatureCameraAction != null) {
                animFinishFeatureCameraAction();
                animFinishFeatureCameraAction = null;
            }
            if(playFinishAction != null) {
                playFinishAction();
                playFinishAction = null;
            }

            if (isActiveNextState) {
                currentStateIdx++;
                ActiveState(currentStateIdx);
            }
        }
    }


    /// <summary>
    /// 完成当前操作，到下一个状态了
    /// </summary>
    void NextState(eChemistryItemType deActiveItem , eChemistryItemType activeItem) {

        // Deactivates the first item of deActiveItem's type and activates the first item of
        // activeItem's type; None skips either side. Only the first match of each type is
        // affected, and currentStateIdx does not change.
        if (!m_IsActive) {
            return;
        }
        if (deActiveItem != eChemistryItemType.None) {
            for (int i = 0; i < allBaseItems.Length; i++) {
                if (allBaseItems[i].ItemType == deActiveItem) {
                    allBaseItems[i].DeActive();
                    break;
                }
            }
        }
        if (activeItem != eChemistryItemType.None) {
            for (int j = 0; j < allBaseItems.Length; j++) {
                if (allBaseItems[j].ItemType == activeItem) {
                    allBaseItems[j].OnActive();
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Plays the clip, rewinds it to 0 and samples the pose at once, then disables the state so it
    /// holds that first frame. PlayAnimation calls it just before Play, which starts the clip again
    /// from the rewound time.
    /// </summary>
    private void ResetAni(Animation ani,string name) {
        AnimationState anim = ani[name];
        ani.Play(name);
        anim.time = 0;
        ani.Sample();
        anim.enabled = false;
    }

    #region UI

    /// <summary>
    /// 执行动画
    /// </summary>
    void PlayAnimation(string strAnimName, bool nextState, Action finishAction) {
        // A found clip restarts from frame 0, nextState tells Update to advance when it stops, and
        // finishAction replaces any earlier one. A missing clip logs a warning unless it is the
        // start clip, and the earlier callbacks are left as they were.
        if (!m_IsActive) {
            return;
        }
        if (m_ExperiAnim && !string.IsNullOrEmpty(strAnimName)) {
            AnimationClip clip = m_ExperiAnim.GetClip(strAnimName);
            if (clip != null) {
                m_AnimationCilp = clip;
                isPlaingAnim = true;
                ResetAni(m_ExperiAnim, strAnimName);
                m_ExperiAnim.Play(strAnimName);
                isActiveNextState = nextState;
                playFinishAction = null;
                if (finishAction != null) {
                    playFinishAction = finishAction;
                }
            }
            else {
                if (strAnimName != m_StartAnimName) {
                    DebugHelper.LogWarning("has no AnimationClip : " + strAnimName);
                    return;
                }
            }
        }
        else {
            DebugHelper.LogWarning("strAnimName is null : ");
        }
    }

    /// <summary>
    /// 显示开始提示
    /// </summary>
    void ShowStartTip(string tip ,bool isShow = true,string tipId = null) {
        // Tip text comes from TipInfoDic by tipId, with tip used otherwise. Root height is the
        // text height plus 60, with a minimum of 170: text 80 tall gives 140, raised to 170 with a
        // 50 top inset; text 150 tall gives 210 with a 30 inset. A sound event is raised only for
        // ids found in the dictionary.
        if (!m_IsActive) {
            return;
        }
        if (m_TipRoot != null) {
            if(isShow) {
                //提示信息
                if(!m_TipRoot.activeSelf) {
                    m_TipRoot.SetActive(true);
                }
                if (interactInfo.m_TipInfoDic.ContainsKey(tipId)) {
                    m_TipText.text = interactInfo.m_TipInfoDic[tipId].m_Text;
                }
                else {
                    m_TipText.text = tip;
                    DebugHelper.LogWarning("旧的提示:"+ tipId);
                }

                // The rebuild makes the ContentSizeFitter update the text's sizeDelta this frame,
                // before the height is read below.
                LayoutRebuilder.ForceRebuildLayoutImmediate(m_TipText.rectTransform);//立即处理布局

                Vector2 rootSize = m_tipRootRectTran.sizeDelta;
                rootSize.y = 60 + m_TipText.rectTransform.sizeDelta.y;
                bool isShowTip = false;
                if (rootSize.y < 170) {
                    isShowTip = true;
                    rootSize.y = 170;
                    m_TipText.rectTransform.offsetMax = new Vector2(-30, -50);
                }
                else {
                    m_TipText.rectTransform.offsetMax = new Vector2(-30, -30);
                }
                m_tipRootRectTran.sizeDelta = rootSize;

                if (interactInfo.m_TipInfoDic.ContainsKey(tipId)) {
                    string soundPath = interactInfo.m_TipInfoDic[tipId].m_SoundUrl;
                    Singleton<EventMgr>.GetInst().EventTrigger(EventID.TP_Chemistry_Play_Sound,soundPath);
                }
                else {
                    DebugHelper.LogWarning("声音不包含此id:" + tipId);
                }
            }
            else {
                if (m_TipRoot.activeSelf) {
                    m_TipRoot.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 显示道具开始标签
    /// </summary>
    void ShowStartLabel(bool isShow = true , SpecialChemistryItemLableInfo labelInfo =null) {
        // Needs both the label root and its text. A positive delay hides the label and schedules
        // _showStartLabel, restarting any pending one; otherwise the label shows at once with the
        // given anchor, position and size. isShow with null info leaves the label as it was.
        if (!m_IsActive) {
            return;
        }
        if (m_ItemStartLabelRoot != null && m_ItemStartLabelText != null){
            if(isShow) {
                startLabelInfo = labelInfo;
                if (startLabelInfo != null) {

                    if (startLabelInfo.m_DelayTime > 0) {
                        m_ItemStartLabelRoot.SetActive(false);
                        if (IsInvoking("_showStartLabel")) {
                            CancelInvoke("_showStartLabel");
                        }
                        Invoke("_showStartLabel", startLabelInfo.m_DelayTime);
                        return;
                    }

                    if (!m_ItemStartLabelRoot.activeSelf) {
                        m_ItemStartLabelRoot.SetActive(true);
                    }
                    m_ItemStartLabelText.text = startLabelInfo.m_Label;
                    m_ItemStartLabelRootRect.SetAnchor(startLabelInfo.m_Anchor, 0, 0);
                    m_ItemStartLabelRootRect.anchoredPosition = startLabelInfo.m_UIPos;
                    m_ItemStartLabelRootRect.sizeDelta = startLabelInfo.m_UISize;
                }
            }
            else {
                if (m_ItemStartLabelRoot.activeSelf) {
                    m_ItemStartLabelRoot.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Reads startLabelInfo when it fires, so info replaced during the delay is what gets shown.
    /// </summary>
    void _showStartLabel() {
        if (!m_IsActive) {
            return;
        }
        m_ItemStartLabelRoot.SetActive(true);

        if (startLabelInfo != null) {
            m_ItemStartLabelText.text = startLabelInfo.m_Label;
            m_ItemStartLabelRootRect.SetAnchor(startLabelInfo.m_Anchor, 0, 0);
            m_ItemStartLabelRootRect.anchoredPosition = startLabelInfo.m_UIPos;
            m_ItemStartLabelRootRect.sizeDelta = startLabelInfo.m_UISize;
        }
    }

    /// <summary>
    /// 显示道具结束标签
    /// </summary>
    void ShowFinishLabel(bool isShow = true, SpecialChemistryItemLableInfo labelInfo = null) {
        // Same flow as ShowStartLabel, with its own stored info and invoke name, so both labels
        // can wait independently.
        if (!m_IsActive) {
            return;
        }
        if (m_ItemFinishLabelRoot != null && m_ItemFinishLabelText != null) {
            if (isShow) {
                finishLabelInfo = labelInfo;
                if (finishLabelInfo != null) {

                    if (finishLabelInfo.m_DelayTime > 0) {
                        m_ItemFinishLabelRoot.SetActive(false);
                        if (IsInvoking("_showFinishLabel")) {
                            CancelInvoke("_showFinishLabel");
                        }
                        Invoke("_showFinishLabel", finishLabelInfo.m_DelayTime);
                        return;
                    }
                    if (!m_ItemFinishLabelRoot.activeSelf) {
                        m_ItemFinishLabelRoot.SetActive(true);
                    }
                    m_ItemFinishLabelText.text = finishLabelInfo.m_Label;
                    m_ItemFinishLabelRootRect.SetAnchor(finishLabelInfo.m_Anchor, 0, 0);
                    m_ItemFinishLabelRootRect.anchoredPosition = finishLabelInfo.m_UIPos;
                    m_ItemFinishLabelRootRect.sizeDelta = finishLabelInfo.m_UISize;
                }
            }
            else {
                if (m_ItemFinishLabelRoot.activeSelf) {
                    m_ItemFinishLabelRoot.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Reads finishLabelInfo when it fires, so the latest info set by ShowFinishLabel is shown.
    /// </summary>
    void _showFinishLabel() {
        if (!m_IsActive) {
            return;
        }
        m_ItemFinishLabelRoot.SetActive(true);

        if (finishLabelInfo != null) {
            m_ItemFinishLabelText.text = finishLabelInfo.m_Label;
            m_ItemFinishLabelRootRect.SetAnchor(finishLabelInfo.m_Anchor, 0, 0);
            m_ItemFinishLabelRootRect.anchoredPosition = finishLabelInfo.m_UIPos;
            m_ItemFinishLabelRootRect.sizeDelta = finishLabelInfo.m_UISize;
        }
    }

    /// <summary>
    /// 显示箭头
    /// </summary>
    void ShowArrow(bool isShow ,Vector3 pos) {
        // Shows or hides the arrow; when showing, it moves the arrow image to the projected world
        // point.
        if (!m_IsActive) {
            return;
        }
        if (m_ArrowRoot != null) {
            m_ArrowRoot.SetActive(isShow);
            if(isShow && m_ArrowImage != null) {
                SetArrowPos(m_CavasRectTransform, pos, m_ArrowImage.rectTransform);
            }

        }
    }
    /// <summary>
    /// Projects the world point to the screen through the model camera, converts it to a local
    /// point in the canvas rect through the UI camera, and adds the offset: local (200,100) becomes
    /// (150,50) with the default. When the conversion fails, the arrow keeps its last position.
    /// </summary>
    void SetArrowPos(RectTransform RectTrans, Vector3 worldPoint, RectTransform imgRect) {
        Vector2 pos= RectTransformUtility.WorldToScreenPoint(m_ModelCamera, worldPoint);
        Vector2 localPos;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(RectTrans, pos, m_UICamera, out localPos)) {
            localPos += m_ArrowOffsetPos;
            imgRect.anchoredPosition = localPos;
        }
    }

    /// <summary>
    /// Empty start-tip text always hides the tip whatever isShow asks.
    /// </summary>
    void ShowExperimentStartTip(bool isShow) {

        if (!m_IsActive) {
            return;
        }
        if (m_ExperimentStartTip != null) {
            if (string.IsNullOrEmpty(interactInfo.m_StartTip)) {
                m_ExperimentStartTip.SetActive(false);
                return;
            }
            m_ExperimentStartTip.SetActive(isShow);
        }
    }
    /// <summary>
    /// Empty finish-tip text always hides the tip whatever isShow asks.
    /// </summary>
    void ShowExperimentFinishTip(bool isShow) {

        if (!m_IsActive) {
            return;
        }
        if (m_ExperimentFinishTip != null) {
            if (string.IsNullOrEmpty(interactInfo.m_FinishTip)) {
                m_ExperimentFinishTip.SetActive(false);
                return;
            }
            m_ExperimentFinishTip.SetActive(isShow);
        }
    }

    /// <summary>
    /// Moves the camera to the named preset with field of view 20 and turns off the manager's move
    /// handle and new FOV control. A m_delayBackTime of exactly 1000 schedules no return; a
    /// positive value returns after that many seconds; zero or less returns when the current
    /// animation stops. Example: 2.5 calls ResetModelCamera 2.5 s later. Unknown ids only log a
    /// warning.
    /// </summary>
    void SetFeatureCamera(string cameraId) {
        if (!m_IsActive) {
            return;
        }
        if (interactInfo.m_FeatureCameraInfoDic.ContainsKey(cameraId)) {
            CKSpecialChemistryFeatureCameraInfo info = interactInfo.m_FeatureCameraInfoDic[cameraId];
            m_ModelCamera.transform.position = info.m_cameraPos;
            m_ModelCamera.transform.rotation = Quaternion.Euler(info.m_cameraRot);
            m_ModelCamera.fieldOfView = 20;
            MonoSingleton<CKSpecialChemistryManager>.GetInst().ToggleMoveHandle = false;
            MonoSingleton<CKSpecialChemistryManager>.GetInst().ActiveNewFovCtrol(false);
            if (info.m_delayBackTime != 1000) {

                if (info.m_delayBackTime > 0) {
                    animFinishFeatureCameraAction = null;
                    if (IsInvoking("_FeatureCameraBackDelayTime")) {
                        CancelInvoke("_FeatureCameraBackDelayTime");
                    }
                    Invoke("_FeatureCameraBackDelayTime", info.m_delayBackTime);
                    return;
                }
                animFinishFeatureCameraAction = ResetModelCamera;
            }
        }
        else {
            DebugHelper.LogWarning("has no featureCamera Id :" + cameraId);
        }
    }
    /// <summary>
    /// Invoke target of the timed camera return, found by its name string.
    /// </summary>
    void _FeatureCameraBackDelayTime() {
        if (!m_IsActive) {
            return;
        }
        ResetModelCamera();
    }

    /// <summary>
    /// Nothing is queued while inactive. A delay of zero or less runs on the next Update, since
    /// elapsed time is already at least the total.
    /// </summary>
    void DelayAction(float delayTime ,Action delayAction) {
        if (!m_IsActive) {
            return;
        }
        DelayActionInfo delayActionInfo = new DelayActionInfo(delayTime, delayAction);
        delayActionInfoList.Add(delayActionInfo);
    }
    int DelayActionCount() {
        return delayActionInfoList.Count;
    }

    /// <summary>
    /// Adds up frame time and is done once the elapsed time reaches the total delay; its action
    /// runs at most once.
    /// </summary>
    class DelayActionInfo {

        float m_TotalDelayTime;
        Action m_Action;
        float m_currentTime;

        public DelayActionInfo(float delayTime , Action action) {
            m_TotalDelayTime = delayTime;
            m_Action = action;
            m_currentTime = 0;
        }

        public void OnUpdate(float _timeDelta) {
            m_currentTime += _timeDelta;
        }
        public bool HasFinish() {
            return m_currentTime >= m_TotalDelayTime;
        }
        /// <summary>
        /// The action is cleared after it runs, so calling this again does nothing.
        /// </summary>
        public void FinishAction() {
            if (m_Action != null) {
                m_Action();
                m_Action = null;
            }
        }
        /// <summary>
        /// Drops the action without running it; OnDestroy uses this for entries still waiting.
        /// </summary>
        public void OnRealese() {
            m_Action = null;
        }
    }

    #endregion
}
