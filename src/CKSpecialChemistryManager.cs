/*
 * Runs a step-by-step chemistry lesson scene whose panels are shown one step at a time. Awake
 * collects the cameras, panels, interactive step lists, sub-model managers and Canvas/Window
 * controls from the serialized roots and wires the buttons and toggles. Start parses the global
 * CGameManager.strJson into info objects in ResolverSpecialChemistryPanel, which then calls Init
 * to hand the data to each panel and show the first entry of ActiveStepList. Previous/next
 * navigation moves m_currentStepIndex through ActiveStepList, and OnActivePanel activates only the
 * panels for that step. Sounds requested through EE_PlayKSoundOrAudio are downloaded, cached by
 * URL and played only while still the latest request, so Awake must run before the parsed data
 * reaches Init.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 特殊化学
/// </summary>
public class CKSpecialChemistryManager : MonoSingleton<CKSpecialChemistryManager>
{
    /// <summary>
    /// Awake moves this camera to the Default layer and sets its field of view, and its optional
    /// CKSpecialChemistryNewFovControl's base FOV, to 20.
    /// </summary>
    [Header("模型相机"), SerializeField]
    protected Camera m_ModelCamera;

    /// <summary>
    /// Awake moves this camera to the UI layer.
    /// </summary>
    [Header("UI相机"), SerializeField]
    protected Camera m_UICamera;

    /// <summary>
    /// Awake searches this root, inactive children included, for the
    /// CKSpecialChemistryInteractiveStepList components that are passed to the interactive panel in
    /// Init.
    /// </summary>
    [Header("交互根节点"), SerializeField]
    protected GameObject m_InterativeRoot;

    /// <summary>
    /// Holds the CKSpecialChemistrySubModelMgr components (four are expected) and a child named
    /// LabRoot.
    /// </summary>
    [Header("模型根节点"), SerializeField]
    protected GameObject m_ModelRoot;

    /// <summary>
    /// Source of every panel, every Text for the font setup, and the controls under Canvas/Window.
    /// Awake expects back, Btn_pre, Btn_next, Nav and Image/toggle_scale, toggle_move and
    /// toggle_voice to exist there, because it calls GetComponent directly on the Find results.
    /// </summary>
    [Header("UI根节点"), SerializeField]
    protected GameObject m_UIRoot;

    /// <summary>
    /// Order of this list is the navigation order: Init shows index 0, next goes forward and wraps
    /// to 0 after the last entry. It must hold at least one step by the time Init runs, since
    /// GetActiveStep indexes it directly.
    /// </summary>
    [Header("激活的步骤列表"), SerializeField]
    protected List<eSpecialChemistryStep> ActiveStepList = new List<eSpecialChemistryStep>();

    /// <summary>
    /// 模型相机
    /// </summary>
    public Camera ModelCamera
    {
        get
        {
            return m_ModelCamera;
        }
    }

    /// <summary>
    /// UI相机
    /// </summary>
    public Camera UICamera
    {
        get
        {
            return m_UICamera;
        }
    }

    /// <summary>
    /// 模型根
    /// </summary>
    public GameObject ModelRoot
    {
        get
        {
            return m_ModelRoot;
        }
    }

    /// <summary>
    /// UI根
    /// </summary>
    public GameObject UIRoot
    {
        get
        {
            return m_UIRoot;
        }
    }

    /// <summary>
    /// Every panel under the UI root, inactive ones included; OnActivePanel walks this list to show
    /// the current step's panels and hide the rest.
    /// </summary>
    private List<CKSpecialChemistryBasePanel> allBasePanelList = new List<CKSpecialChemistryBasePanel>();
    /// <summary>
    /// Passed as a whole to the interactive panel in Init.
    /// </summary>
    private List<CKSpecialChemistryInteractiveStepList> allInteractiveStepList = new List<CKSpecialChemistryInteractiveStepList>();

    /// <summary>
    /// Lab scene objects found under "Main/" by the lab names parsed from the interact data;
    /// ShowLabGo toggles among them.
    /// </summary>
    protected List<GameObject> labGameObjectList = new List<GameObject>();

    /// <summary>
    /// Interact entries parsed from chemistry_interact_info, each carrying its tips and feature
    /// cameras; filled before Init and read by GetFeatureCameraInfo.
    /// </summary>
    protected List<CKSpecialChemistryInteratInfo> interactInfos = new List<CKSpecialChemistryInteratInfo>();
    /// <summary>
    /// Downloaded clips keyed by URL, so a repeated request plays at once without downloading
    /// again; cleared only in OnDestroy.
    /// </summary>
    protected Dictionary<string, AudioClip> m_AudioClipDic = new Dictionary<string, AudioClip>();
    /// <summary>
    /// URL of the most recent PlaySound request. The download callback plays its clip only if this
    /// still equals its URL, and StopPlaySound sets it to null so no pending download starts
    /// playing after a step change.
    /// </summary>
    private string m_PendingSoundUrl;
    CKnowledgeQAPanelCartoonByChemistry cartoonPanel;
    CKSpecialChemistryIntroducePanel introducePanel;
    CKSpecialChemistryInteractiveRootPanel interactivePanel;
    CkSpecialChemistryQAPanel QAPanel;
    CKSpecialChemistryDiscussPanel discussPanel;
    CKSPecialChemistrySummaryPanel summayPanel;

    private Button m_btnQuit;
    private Button m_PreBtn;
    private Button m_NextBtn;
    private Text knowledgeNameText;
    private Toggle m_ToggleScale;
    private Toggle m_ToggleMove;
    private Toggle m_ToggleVoice;
    private Image m_ImageViocePlay;
    private Image m_ImageVioceStop;
    GameObject m_TopGo;
    /// <summary>
    /// Index into ActiveStepList; the previous and next buttons change it, Init resets it to 0 and
    /// GetActiveStep wraps it back to 0 when it passes the end.
    /// </summary>
    private int m_currentStepIndex = 0;
    /// <summary>
    /// Lights captured by Init; the quit button re-enables the directional ones among them before
    /// quitting.
    /// </summary>
    private Light[] m_lights;

    protected Transform m_LabRoot;

    /// <summary>
    /// Filled in Awake from the model root and handed to the interactive panel; Awake only warns
    /// when the count differs from four.
    /// </summary>
    protected CKSpecialChemistrySubModelMgr[] subModelMgrArray;
    protected AudioSource m_AudioSource;
    /// <summary>
    /// Null when the model camera has no such component, so every use checks for null first.
    /// </summary>
    protected CKSpecialChemistryNewFovControl newFovCtrol;//观察视角

    private bool m_ToggleMoveHandle = true;//平移手势操作
    /// <summary>
    /// The setter also makes the move toggle interactable or not, so m_ToggleMove must have been
    /// found in Awake before this property is set.
    /// </summary>
    public bool ToggleMoveHandle { get { return m_ToggleMoveHandle; } set { m_ToggleMoveHandle = value; m_ToggleMove.interactable = m_ToggleMoveHandle; } }

    /// <summary>
    /// Collects every scene reference and wires the UI; it must run before Init because Init and
    /// OnActivePanel rely on the panels, buttons and step lists gathered here.
    /// </summary>
    private void Awake()
    {
        // Reuses an existing AudioSource or adds one, so m_AudioSource is non-null for PlaySound
        // and the voice toggle.
        m_AudioSource = gameObject.GetComponent<AudioSource>();
        if (m_AudioSource == null)
        {
            m_AudioSource = gameObject.AddComponent<AudioSource>();
        }

        if (m_ModelCamera != null)
        {
            m_ModelCamera.gameObject.layer = LayerMask.NameToLayer("Default");
            newFovCtrol = m_ModelCamera.GetComponent<CKSpecialChemistryNewFovControl>();
            if (newFovCtrol != null)
            {
                // Giving the FOV control the same base value as the camera keeps a later DoReset
                // consistent with the starting view.
                newFovCtrol.BaseFov = 20;
            }

            m_ModelCamera.fieldOfView = 20;
            m_ModelCamera.allowMSAA = true;
        }

        if (m_UICamera != null)
        {
            m_UICamera.gameObject.layer = LayerMask.NameToLayer("UI");
        }

        if (m_InterativeRoot != null)
        {
            //获取所有步骤面板
            CKSpecialChemistryInteractiveStepList[] interactiveStepArray = m_InterativeRoot.GetComponentsInChildren<CKSpecialChemistryInteractiveStepList>(true);
            allInteractiveStepList.AddRange(interactiveStepArray);
        }
        else
        {
            DebugHelper.LogError("m_InterativeRoot is null");
        }

        if (m_ModelRoot != null)
        {
            subModelMgrArray = m_ModelRoot.GetComponentsInChildren<CKSpecialChemistrySubModelMgr>(true);
            // A wrong count is only logged; the array is still used as found.
            if (subModelMgrArray.Length != 4)
            {
                Debug.LogWarning("ModelRootMgr is Error!");
            }
            // Null when no child named LabRoot exists.
            m_LabRoot = m_ModelRoot.transform.Find("LabRoot");
        }
        else
        {
            DebugHelper.LogError("m_ModelRoot is null");
        }

        if (m_UIRoot != null)
        {
            // Reuses or adds a SetTextFont on the UI root and feeds it every Text, inactive ones
            // included, before applying the font.
            SetTextFont setTextFont = m_UIRoot.GetComponent<SetTextFont>();
            if (setTextFont == null)
            {
                setTextFont = m_UIRoot.AddComponent<SetTextFont>();

            }
            Text[] textArray = m_UIRoot.GetComponentsInChildren<Text>(true);
            setTextFont.m_TextToMSYH.AddRange(textArray);
            setTextFont.SetFont();

            // Each lookup returns the first matching panel, inactive ones included, or null; Init
            // skips any panel that is null.
            cartoonPanel = m_UIRoot.GetComponentInChildren<CKnowledgeQAPanelCartoonByChemistry>(true);
            introducePanel = m_UIRoot.GetComponentInChildren<CKSpecialChemistryIntroducePanel>(true);
            interactivePanel = m_UIRoot.GetComponentInChildren<CKSpecialChemistryInteractiveRootPanel>(true);
            summayPanel = m_UIRoot.GetComponentInChildren<CKSPecialChemistrySummaryPanel>(true);
            discussPanel = m_UIRoot.GetComponentInChildren<CKSpecialChemistryDiscussPanel>(true);
            QAPanel = m_UIRoot.GetComponentInChildren<CkSpecialChemistryQAPanel>(true);

            //存储所有面板
            CKSpecialChemistryBasePanel[] basePanelArray = m_UIRoot.GetComponentsInChildren<CKSpecialChemistryBasePanel>(true);
            allBasePanelList.AddRange(basePanelArray);

            // The controls below are looked up by fixed paths relative to Canvas/Window.
            Transform canvas = m_UIRoot.transform.Find("Canvas/Window");
            //退出按钮
            m_btnQuit = canvas.Find("back").GetComponent<Button>();

            m_PreBtn = canvas.Find("Btn_pre").GetComponent<Button>();
            m_NextBtn = canvas.Find("Btn_next").GetComponent<Button>();
            // The knowledge name label is a child of the quit button.
            knowledgeNameText = m_btnQuit.transform.Find("knowledgeText").GetComponent<Text>();

            m_TopGo = canvas.Find("Nav").gameObject;
            m_ToggleScale = canvas.Find("Image/toggle_scale").GetComponent<Toggle>();
            m_ToggleMove = canvas.Find("Image/toggle_move").GetComponent<Toggle>();
            m_ToggleVoice = canvas.Find("Image/toggle_voice").GetComponent<Toggle>();

            // The label starts empty and gets a ContentSizeFitter with preferred vertical size and
            // a top-left pivot at (100, 20) with a 500 by 100 size, so a long knowledge name grows
            // downward from a fixed top-left corner.
            if (knowledgeNameText != null)
            {
                knowledgeNameText.text = "";
                ContentSizeFitter contentSizeFitter = knowledgeNameText.GetComponent<ContentSizeFitter>();
                if (contentSizeFitter == null)
                {
                    contentSizeFitter = knowledgeNameText.gameObject.AddComponent<ContentSizeFitter>();
                }
                contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;
                contentSizeFitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
                var knowledgeRectTransform = knowledgeNameText.GetComponent<RectTransform>();
                UIHelper.SetPivot(knowledgeRectTransform, UIHelper.PivotPresets.TopLeft);
                knowledgeRectTransform.anchoredPosition = new Vector2(100, 20);
                knowledgeRectTransform.sizeDelta = new Vector2(500, 100);
            }
            // Before quitting, turns back on every directional light that Init recorded, which
            // includes the parentless ones Init switched off.
            m_btnQuit.onClick.AddListener(delegate
            {
                if (m_lights != null && m_lights.Length > 0)
                {
                    for (int i = 0; i < m_lights.Length; i++)
                    {
                        if (m_lights[i] != null && m_lights[i].type == LightType.Directional)
                        {
                            m_lights[i].gameObject.SetActive(true);
                        }
                    }
                }
                Utils.Quit();
            });
            // Steps back one entry and shows it; the button is hidden on eLearn by OnActivePanel.
            m_PreBtn.onClick.AddListener(delegate
            {
                m_currentStepIndex--;
                OnActivePanel(true, GetActiveStep());
            });
            m_PreBtn.gameObject.SetActive(false);
            // Steps forward one entry; GetActiveStep wraps past the end, e.g. with three steps
            // index 2 becomes 3 and is reset to 0.
            m_NextBtn.onClick.AddListener(delegate
            {
                m_currentStepIndex++;
                OnActivePanel(true, GetActiveStep());
            });
            if (m_TopGo != null)
            {
                m_TopGo.SetActive(false);
            }
            if (m_ToggleScale != null)
            {
                m_ToggleScale.gameObject.SetActive(false);
            }
            if (m_ToggleMove != null)
            {
                m_ToggleMove.gameObject.SetActive(true);
                // Switches the shared camera action type between Move and Idle as the move toggle
                // changes.
                m_ToggleMove.onValueChanged.AddListener(delegate (bool isOn)
                {
                    CKnowledgeManager.instance.ckCameraActionType = isOn ? CKCameraActionType.Move : CKCameraActionType.Idle;
                });
                m_ToggleMove.isOn = false;
            }
            if (m_ToggleVoice != null)
            {
                m_ToggleVoice.gameObject.SetActive(true);
                m_ImageViocePlay = m_ToggleVoice.transform.Find("Image_play").GetComponent<Image>();
                m_ImageVioceStop = m_ToggleVoice.transform.Find("Image_stop").GetComponent<Image>();
                // Stores the voice preference, swaps the play/stop icons and pauses or resumes the
                // current clip without restarting it.
                m_ToggleVoice.onValueChanged.AddListener(delegate (bool isOn)
                {
                    CUserInfoManager.instance.IsOpenVoice = isOn;
                    m_ImageViocePlay.enabled = CUserInfoManager.instance.IsOpenVoice;
                    m_ImageVioceStop.enabled = !CUserInfoManager.instance.IsOpenVoice;
                    if (isOn)
                    {
                        m_AudioSource.Play();
                    }
                    else
                    {
                        m_AudioSource.Pause();
                    }
                });
                // The toggle and icons start from the stored preference; the icons are set here
                // directly as well, so they match even when assigning isOn does not change the
                // value.
                m_ToggleVoice.isOn = CUserInfoManager.instance.IsOpenVoice;
                m_ImageViocePlay.enabled = CUserInfoManager.instance.IsOpenVoice;
                m_ImageVioceStop.enabled = !CUserInfoManager.instance.IsOpenVoice;
            }
        }
        else
        {
            DebugHelper.LogError("m_UIRoot is null");
        }
        // Closes every panel open in the general UI manager before this scene's own panels take
        // over.
        MonoSingleton<UIMgr>.GetInst().PopAllPanel_interface();
    }

    /// <summary>
    /// Wraps an index past the end back to 0 before reading, e.g. with four steps index 4 reads
    /// entry 0; the list must not be empty.
    /// </summary>
    private eSpecialChemistryStep GetActiveStep()
    {
        if (m_currentStepIndex > (ActiveStepList.Count - 1))
        {
            m_currentStepIndex = 0;
        }
        return ActiveStepList[m_currentStepIndex];
    }

    /// <summary>
    /// Parsing runs first and ends in Init, then the sound and camera-reset listeners are
    /// registered; OnDestroy removes the same two listeners.
    /// </summary>
    private void Start()
    {
        GetJsonData();
        //监听库室操作，播放声音
        Singleton<EventMgr>.GetInst().AddEventListener<string>((int)eEvents.EE_PlayKSoundOrAudio, PlaySound);
        Singleton<EventMgr>.GetInst().AddEventListener((int)eEvents.EE_ResetModelCamera, ResetModelCamera);
    }

    /// <summary>
    /// Called from ResolverSpecialChemistryPanel once parsing succeeds. It passes each piece of
    /// parsed data to the panel that shows it, skipping panels not found in Awake, then shows the
    /// first active step, hides top-level directional lights and sets the knowledge name label.
    /// </summary>
    public void Init(CKSecialChemistryBaseInfo baseInfo, CKSecialChemistryGuidInfo guidInfo, List<CKSpecialChemistryIntruduceInfo> infos, 
        CKSpecialChemistryInteratOtherInfo interactOtherInfo, List<CKSpecialChemistryInteratInfo> interactInfos,
        string summayPath, CKSpecialChemistryDiscussInfo discussInfo)
    {
        //CartoonPanel
        if (cartoonPanel)
        {
            cartoonPanel.Init(guidInfo);
        }

        //介绍界面
        if (introducePanel)
        {
            introducePanel.Init(infos);
        }

        //交互步骤
        if (interactivePanel)
        {
            interactivePanel.Init(interactOtherInfo, interactInfos, allInteractiveStepList, subModelMgrArray);
        }

        //随堂提问
        if (QAPanel)
        {
            QAPanel.Init();
        }

        //回答问题
        if (discussPanel)
        {
            discussPanel.Init(discussInfo);
        }

        if (summayPanel)
        {
            summayPanel.Init(summayPath);
        }

        // Always restarts at the first entry of ActiveStepList.
        m_currentStepIndex = 0;
        OnActivePanel(true, GetActiveStep());

        // Records all lights returned by FindObjectsOfType, which the quit button later uses to
        // restore directional ones.
        m_lights = Light.FindObjectsOfType(typeof(Light)) as Light[];
        //隐藏顶层的平行光源
        for (int i = 0; i < m_lights.Length; i++)
        {
            // Only directional lights with no parent are hidden; lights nested inside the lesson
            // models stay on.
            if (m_lights[i] != null && m_lights[i].type == LightType.Directional && m_lights[i].transform.parent == null)
            {
                m_lights[i].gameObject.SetActive(false);
            }
        }


        if (!string.IsNullOrEmpty(baseInfo.m_knowledgeName))
        {
            if (knowledgeNameText != null)
            {
                knowledgeNameText.text = baseInfo.m_knowledgeName;
            }
        }
        else
        {
            Debug.LogWarning("knowledgeName is null!");
        }
    }

    /// <summary>
    /// Stops the current sound first, which also cancels any pending download, then calls
    /// OnActive(isActive) on panels whose step matches and OnActive(false) on all others. The
    /// navigation buttons are updated by step: eLearn hides the previous button, e总结 only relabels
    /// the next button, and every other step shows the previous button.
    /// </summary>
    public void OnActivePanel(bool isActive, eSpecialChemistryStep step)
    {
        StopPlaySound();
        allBasePanelList.ForEach(delegate (CKSpecialChemistryBasePanel basePanel) {
            if (basePanel.SpecialChemistryStep == step)
            {
                basePanel.OnActive(isActive);
            }
            else
            {
                basePanel.OnActive(false);
            }
        });

        if (step == eSpecialChemistryStep.eLearn)
        {
            m_PreBtn.gameObject.SetActive(false);
            m_NextBtn.GetComponentInChildren<Text>().text = "学一学";
        }
        else if (step == eSpecialChemistryStep.e总结)
        {
            m_NextBtn.GetComponentInChildren<Text>().text = "重新开始";
        }
        else
        {
            m_PreBtn.gameObject.SetActive(true);
            m_NextBtn.GetComponentInChildren<Text>().text = "下一步";
        }
    }

    /// <summary>
    /// Reads the JSON already held by CGameManager.strJson.
    /// </summary>
    private void GetJsonData()
    {
        ResolverJsonData(CGameManager.strJson);
    }

    /// <summary>
    /// Needs a Base node holding every listed key; if any is missing nothing is parsed, Init is not
    /// called and no lab objects are collected. panel_list_gap and the feature camera info are
    /// optional, and only the first panel_list_gap element is used.
    /// </summary>
    private void ResolverJsonData(JsonData json)
    {
        JsonData baseJosn = json["Base"];
        if (baseJosn.Contains("chemistry_base_info") && baseJosn.Contains("guideInfo") 
            && baseJosn.Contains("chemistry_experiment_panel")
            && baseJosn.Contains("chemistry_interact_info") && baseJosn.Contains("chemistry_summary_panel") 
            && baseJosn.Contains("chemistry_discuss_panel") && baseJosn.Contains("chemistry_interact_tip_info")
            && baseJosn.Contains("chemistry_interact_tip_info"))
        {
            bool hasGapJson = baseJosn.Contains("panel_list_gap");
            JsonData gapJson = null;
            if(hasGapJson)
                gapJson = baseJosn["panel_list_gap"][0];
            bool hasFeatureCameraJson = baseJosn.Contains("chemistry_interact_feature_camera_info");
            JsonData featureCameraJson = null;
            if(hasFeatureCameraJson)
                featureCameraJson = baseJosn["chemistry_interact_feature_camera_info"];
            ResolverSpecialChemistryPanel(gapJson,baseJosn["chemistry_base_info"], baseJosn["guideInfo"], 
                baseJosn["chemistry_experiment_panel"], baseJosn["chemistry_interact_info"], 
                baseJosn["chemistry_summary_panel"], baseJosn["chemistry_discuss_panel"], 
                baseJosn["chemistry_interact_tip_info"],featureCameraJson, delegate () {
                    //收集实验场景对象
                    for (int i = 0; i < interactInfos.Count; i++)
                    {
                        if (!string.IsNullOrEmpty(interactInfos[i].m_labName))
                        {
                            GameObject subLabGo = GameObject.Find("Main/" + interactInfos[i].m_labName);
                            if (subLabGo != null && !labGameObjectList.Contains(subLabGo))
                            {
                                labGameObjectList.Add(subLabGo);
                            }
                        }
                    }

                    // On platform type "4" only, a DebugSetCamera prefab is loaded from Resources
                    // and placed as the last child of GameManager/Main.
                    if (Singleton<PostMgr>.GetInst().GetPlatformType == "4")
                    {
                        GameObject content = GameObject.Find("GameManager/Main");
                        //plug
                        string pluginsPath = "K/DebugSetCamera";
                        GameObject m_pPlugin = null;
                        m_pPlugin = Resources.Load(pluginsPath) as GameObject;
                        if (m_pPlugin == null)
                        {
                            DebugHelper.LogWarning("Resources Load is null：" + pluginsPath);
                            // Leaves the callback when the prefab cannot be loaded.
                            return;
                        }
                        GameObject go = Instantiate(m_pPlugin);
                        go.transform.SetParent(content.transform);
                        go.transform.SetAsLastSibling();
                    }

                });
        }
    }

    /// <summary>
    /// Builds the lesson data from the JSON nodes in nested stages; Init is reached only when the
    /// base, step, summary, discuss and interact arrays are all non-empty. Whatever happens, the
    /// callback runs at the end.
    /// </summary>
    private void ResolverSpecialChemistryPanel(JsonData fillQAJson, JsonData baseJson, JsonData guideJson, JsonData stepJson,
        JsonData interactJson, JsonData summaryJson, JsonData discussJson, JsonData interactTipJson,JsonData featureCameraInfoJson, Action callback = null)
    {
        //基础信息
        if (baseJson.Count > 0)
        {
            // Only the first element of the base and guide arrays is used.
            var baseInfoJson = baseJson[0];
            JsonData cartoonInfoJson = guideJson[0];
            // Knowledge targets are reset and the creation events are raised before the rest of
            // the data is read.
            CKnowledgeManager.instance.ResetAllKnowledgeTargrts();//重置知识目标
            CKEventManager.instance.NotifyKListener(CEventType.ChangeSubjectCteateSuccess);
            Singleton<EventMgr>.GetInst().EventTrigger<bool>((int)eEvents.EE_KnowledgeCreateCartoon,true);

            var panelCount = stepJson.Count;
            if (panelCount > 0)
            {
                List<CKSpecialChemistryIntruduceInfo> infoList = new List<CKSpecialChemistryIntruduceInfo>();
                for (int i = 0; i < panelCount; i++)
                {
                    CKSpecialChemistryIntruduceInfo info = new CKSpecialChemistryIntruduceInfo();
                    var stepInfoJson = stepJson[i];
                    // int.Parse throws if button_id is not an integer string.
                    info.m_btnId = int.Parse(stepInfoJson.TryParse("button_id"));
                    info.m_btnName = stepInfoJson.TryParse("button_name");
                    info.m_content = stepInfoJson.TryParse("content");
                    infoList.Add(info);
                }

                if (summaryJson.Count > 0)
                {
                    string summayImgPath = summaryJson[0].TryParse("img_url");

                    int discussCount = discussJson.Count;
                    if (discussCount > 0)
                    {
                        CKSpecialChemistryDiscussInfo disInfo = new CKSpecialChemistryDiscussInfo();
                        for (int i = 0; i < discussCount; i++)
                        {
                            var json = discussJson[i];
                            // An entry counts as a question only when is_qeustion is exactly
                            // "true"; any other value puts the content into the answers.
                            bool isQuestion = json.TryParse("is_qeustion").CompareTo("true") == 0 ? true : false;
                            string info = json.TryParse("content");
                            if (isQuestion)
                            {
                                disInfo.m_question.Add(info);
                            }
                            else
                            {
                                disInfo.m_answer.Add(info);
                            }
                        }

                        CKSecialChemistryBaseInfo baseInfo = new CKSecialChemistryBaseInfo();
                        baseInfo.m_knowledgeName = baseInfoJson.TryParse("knowledgeName");
                        if (!string.IsNullOrEmpty(baseInfo.m_knowledgeName))
                        {
                            // Spaces are removed from the knowledge name before it is shown.
                            baseInfo.m_knowledgeName = baseInfo.m_knowledgeName.Replace(" ", "");
                        }
                        CKSecialChemistryGuidInfo guidInfo = new CKSecialChemistryGuidInfo();
                        guidInfo.m_textInfo = cartoonInfoJson.TryParse("textinfo");
                        // Spaces are removed from the audio path.
                        guidInfo.m_audiopath = cartoonInfoJson.TryParse("audiopath").Replace(" ", "");
                        CKSpecialChemistryInteratOtherInfo interactOtherInfo = new CKSpecialChemistryInteratOtherInfo();
                        // These flags are true only for the exact string "true"; the fill-in JSON
                        // is attached only when the fill flag is set.
                        interactOtherInfo.m_ShowFillQA = baseInfoJson.TryParse("is_show_fill").Equals("true");
                        if (interactOtherInfo.m_ShowFillQA)
                        {
                            interactOtherInfo.m_FillQAJson = fillQAJson;
                        }
                        interactOtherInfo.m_ShowKnowledgeInfo = baseInfoJson.TryParse("is_show_knowledge").Equals("true");
                        interactOtherInfo.m_KnowledgeInfoStr = baseInfoJson.TryParse("knowledge_info");
                        var interactCount = interactJson.Count;
                        if (interactCount > 0)
                        {
                            for (int i = 0; i < interactCount; i++)
                            {
                                var json = interactJson[i];
                                CKSpecialChemistryInteratInfo info = new CKSpecialChemistryInteratInfo();
                                info.m_interactSubId = json.TryParse("m_interactId");
                                info.m_btnName = json.TryParse("btn_name");
                                // camera_pos and camera_rot are read with JsonToVector3 from each
                                // entry.
                                info.m_cameraPos = json["camera_pos"].JsonToVector3();
                                info.m_cameraRot = json["camera_rot"].JsonToVector3();
                                info.m_StartTip = json.TryParse("start_tip");
                                info.m_FinishTip = json.TryParse("finish_tip");
                                // lab_name is optional; entries without it take no part in lab
                                // object collection.
                                if (json.Contains("lab_name"))
                                {
                                    info.m_labName = json.TryParse("lab_name");
                                }

                                // Each entry is appended to the interactInfos field that the
                                // callback, Init and GetFeatureCameraInfo read.
                                interactInfos.Add(info);
                            }
                            // Each tip is attached to every interact entry whose m_interactId
                            // string matches. A repeated tip id on the same entry is logged and
                            // skipped, and tips matching no entry are dropped.
                            int tipCount = interactTipJson.Count;
                            if (tipCount > 0)
                            {
                                for (int i = 0; i < tipCount; i++)
                                {
                                    var tipJson = interactTipJson[i];
                                    for (int j = 0; j < interactInfos.Count; j++)
                                    {
                                        if (tipJson.TryParse("m_interactId") == interactInfos[j].m_interactSubId)
                                        {
                                            string tipid = tipJson.TryParse("m_TipId");

                                            if (!interactInfos[j].m_TipInfoDic.ContainsKey(tipid))
                                            {
                                                CKSpecialChemistryInteractTipInfo tipInfo = new CKSpecialChemistryInteractTipInfo();
                                                tipInfo.m_TipId = tipid;
                                                tipInfo.m_Text = tipJson.TryParse("m_Text");
                                                // Spaces are removed from the tip sound URL.
                                                tipInfo.m_SoundUrl = tipJson.TryParse("m_SoundUrl").Replace(" ", "");

                                                interactInfos[j].m_TipInfoDic.Add(tipid, tipInfo);
                                            }
                                            else
                                            {
                                                DebugHelper.LogWarning("提示有相同的id :" + tipid);
                                            }
                                        }
                                    }
                                }
                            }
                            //特写镜头 
                            if(featureCameraInfoJson!=null){
                            int featureCameraInfoCount = featureCameraInfoJson.Count;
                            if(featureCameraInfoCount>0){
                                for(int i =0;i<featureCameraInfoCount;i++){
                                    var featureCameraInfoJsonInfo = featureCameraInfoJson[i];
                                    for(int j =0 ;j <interactInfos.Count;j++){
                                    if(featureCameraInfoJsonInfo.TryParse("m_interactId") == interactInfos[j].m_interactSubId){
                                        string cameraId = featureCameraInfoJsonInfo.TryParse("m_cameraId");
                                        if(!interactInfos[j].m_FeatureCameraInfoDic.ContainsKey(cameraId)){
                                            CKSpecialChemistryFeatureCameraInfo featureCameraInfo = new CKSpecialChemistryFeatureCameraInfo();
                                            featureCameraInfo.m_cameraId = cameraId;
                                            // If m_delayBackTime does not parse, float.TryParse
                                            // leaves the delay at 0.
                                            float.TryParse(featureCameraInfoJsonInfo.TryParse("m_delayBackTime"),out featureCameraInfo.m_delayBackTime); 
                                            featureCameraInfo.m_cameraPos = featureCameraInfoJsonInfo["m_cameraPos"].JsonToVector3();
                                            featureCameraInfo.m_cameraRot = featureCameraInfoJsonInfo["m_cameraRot"].JsonToVector3();
                                            
                                            interactInfos[j].m_FeatureCameraInfoDic.Add(cameraId,featureCameraInfo);
                                        }else{
                                            DebugHelper.LogWarning("特写镜头有相同的id :" + cameraId);
                                        }
                                    }
                                    }
                                }
                            }
                            }
                            // All data is ready here, so the panels are initialised and the first
                            // step is shown.
                            Init(baseInfo, guidInfo, infoList, interactOtherInfo,
                                interactInfos, summayImgPath, disInfo);
                        }
                    }
                }
            }
        }

        // The callback runs even when parsing stopped early, so it collects labs from whatever
        // interactInfos holds.
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Linear search of the configured steps; an empty list gives false.
    /// </summary>
    public bool IsInActiveStepList(eSpecialChemistryStep step)
    {
        if (ActiveStepList.Count == 0)
        {
            return false;
        }

        for (int i = 0; i < ActiveStepList.Count; i++)
        {
            if (ActiveStepList[i] == step)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 显示特殊化学实验
    /// </summary>
    /// <param name="labName">实验名称</param>
    public void ShowLabGo(string labName)
    {
        for (int i = 0; i < labGameObjectList.Count; i++)
        {
            if (labGameObjectList[i] != null)
            {
                labGameObjectList[i].SetActive(labGameObjectList[i].name == labName);
            }
        }
    }

    /// <summary>
    /// 播放声音
    /// </summary>
    /// <param name="url"></param>
    private void PlaySound(string url)
    {
        if (!string.IsNullOrEmpty(url))
        {
            if (m_AudioSource != null)
            {
                m_PendingSoundUrl = url;
                if (!m_AudioClipDic.ContainsKey(url))
                {
                    Singleton<NetworkMgr>.GetInst().GetAudioClip(url, delegate (bool isSuccess, string msg, AudioClip clip)
                    {
                        // The download is asynchronous; when it completes the clip is cached, and
                        // it is set and played only if it is still the latest requested sound.
                        if (clip != null)
                        {
                            m_AudioClipDic[url] = clip;
                            if (m_PendingSoundUrl != url)
                            {
                                return;
                            }
                            m_AudioSource.clip = clip;
                            // Plays only when voice is enabled; the clip is still assigned, so
                            // turning voice on later resumes it through the voice toggle.
                            if (m_AudioSource.clip != null && CUserInfoManager.instance.IsOpenVoice)
                            {
                                m_AudioSource.time = 0;
                                m_AudioSource.Play();
                            }
                        }
                        else
                        {
                            DebugHelper.LogError("特殊化学音频加载失败： " + url);
                        }
                    }, AudioType.OGGVORBIS);
                }
                else
                {
                    m_AudioSource.clip = m_AudioClipDic[url];
                    if (m_AudioSource.clip != null && CUserInfoManager.instance.IsOpenVoice)
                    {
                        m_AudioSource.time = 0;
                        m_AudioSource.Play();
                    }
                }
            }
        }
        else
        {
            DebugHelper.LogWarning("特殊化学声音为空！");
        }
    }

    /// <summary>
    /// Clearing the pending URL stops a download in flight from playing its clip when it arrives;
    /// the cache is kept.
    /// </summary>
    private void StopPlaySound()
    {
        m_PendingSoundUrl = null;
        if (m_AudioSource != null)
        {
            m_AudioSource.Stop();
        }
    }

    /// <summary>
    /// Handler for EE_ResetModelCamera. It makes the move toggle usable again, resets the FOV
    /// control, returns the camera action to Idle with the toggle off and re-enables the FOV
    /// control.
    /// </summary>
    private void ResetModelCamera()
    {
        ToggleMoveHandle = true;
        if (newFovCtrol != null)
        {
            newFovCtrol.DoReset();
        }

        if (m_ToggleMove != null)
        {
            CKnowledgeManager.instance.ckCameraActionType = CKCameraActionType.Idle;
            m_ToggleMove.isOn = false;
        }
        ActiveNewFovCtrol(true);
    }

    /// <summary>
    /// 获取特写镜头位置
    /// </summary>
    /// <param name="interactorId">交互Id</param>
    /// <param name="cameraId">特写镜头id</param>
    /// <returns></returns>
    public CKSpecialChemistryFeatureCameraInfo GetFeatureCameraInfo(int interactorId,int cameraId){
        CKSpecialChemistryFeatureCameraInfo featureInfo = null;
        for(int i =0 ;i < interactInfos.Count;i++){
            if(interactInfos[i].m_interactSubId == interactorId.ToString() && interactInfos[i].m_FeatureCameraInfoDic.ContainsKey(cameraId.ToString())){
                featureInfo = interactInfos[i].m_FeatureCameraInfoDic[cameraId.ToString()];
                break;
            }
        }
        return featureInfo;
    }
    
    /// <summary>
    /// 激活NewFov
    /// </summary>
    /// <param name="isActive"></param>
    public void ActiveNewFovCtrol(bool isActive){
        // Does nothing when the model camera had no CKSpecialChemistryNewFovControl, since
        // newFovCtrol is then null.
        if (newFovCtrol != null)
        {
            newFovCtrol.enabled = isActive;
        }
    }

    /// <summary>
    /// Drops the references this manager does not own, clears the clip cache and removes the two
    /// event listeners added in Start.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        //释放不属于自己的资源
        cartoonPanel = null;
        introducePanel = null;
        interactivePanel = null;
        QAPanel = null;
        discussPanel = null;
        summayPanel = null;
        subModelMgrArray = null;
        labGameObjectList = null;
        interactInfos = null;
        m_lights = null;
        newFovCtrol = null;
        allBasePanelList = null;
        allInteractiveStepList = null;
        m_AudioClipDic.Clear();
        Singleton<EventMgr>.GetInst().RemoveEventListener<string>((int)eEvents.EE_PlayKSoundOrAudio, PlaySound);
        Singleton<EventMgr>.GetInst().RemoveEventListener((int)eEvents.EE_ResetModelCamera, ResetModelCamera);
    }
}
