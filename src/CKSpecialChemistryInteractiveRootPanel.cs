/*
 * Builds the button bar for the interactive experiment view and routes clicks to one child
 * sub-experiment panel or to the extra panel. Init reads the sub-experiment infos, makes one
 * button per entry named by its id, and records the valid ids in ActiveSubIteractList. It then
 * adds optional buttons with the negative ids -1, -2 and -3. ActiveBtnList parses a button's name
 * back to its id and shows the matching child panel, or forwards negative ids to m_OtherPanel. A
 * finish event from a child panel either changes the single start button's caption or moves the
 * arrow to the next button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class CKSpecialChemistryInteractiveRootPanel : CKSpecialChemistryBasePanel
{
    [SerializeField]
    protected CKSpecialChemistryInteractiveOtherPanel m_OtherPanel;
    [SerializeField]
    protected GameObject m_ButtonRoot;
    [SerializeField]
    protected Button m_ButtonPrefab;
    /// <summary>
    /// Child sub-experiment panels, found in Init with inactive children included; their order
    /// pairs them with subModels and stepList by index.
    /// </summary>
    CKSpecialChemistryInteractivePanel[] interactSubPanels;
    List<CKSpecialChemistryInteratInfo> csInfos = new List<CKSpecialChemistryInteratInfo>();
    List<CKSpecialChemistryInteractiveStepList> stepList = new List<CKSpecialChemistryInteractiveStepList>();
    List<Button> m_Buttons = new List<Button>();
    CKSpecialChemistryInteratOtherInfo otherInfo;


    /// <summary>
    /// Sub-experiment types that Init accepted, with each value at most once and only in the range
    /// 0 to 3.
    /// </summary>
    protected List<eCSInteractSubType> ActiveSubIteractList = new List<eCSInteractSubType>();
    /// <summary>
    /// Toggle states of the fill-QA (-1) and knowledge (-2) extra panels; at most one is true after
    /// any click.
    /// </summary>
    bool isActiveFillQAPanel, isActiveKnowledgePanel;

    /// <summary>
    /// False only when there is a single entry whose caption is "开始实验", so that showing the panel
    /// selects the first sub panel without starting it.
    /// </summary>
    bool isStartActiveInterative=true;



    /// <summary>
    /// The shared model root stays hidden until OnActive shows it.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        if (MonoSingleton<CKSpecialChemistryManager>.GetInst().ModelRoot != null)
        {
            MonoSingleton<CKSpecialChemistryManager>.GetInst().ModelRoot.SetActive(false);
        }

    }

    protected override void Start()
    {
        base.Start();
        // Start registers this finish-event listener, and OnDestroy removes the same one.
        Singleton<EventMgr>.GetInst().AddEventListener<eCSInteractSubType>(EventID.TP_Chemistry_FinishChilidPanel, InteratorFinish);
    }


    public void Init(CKSpecialChemistryInteratOtherInfo otherInfo_, List<CKSpecialChemistryInteratInfo> infos_,List<CKSpecialChemistryInteractiveStepList> stepList_, CKSpecialChemistrySubModelMgr[] subModels)
    {
        // Init does nothing unless the base panel's isActivePanel flag is set.
        if (!isActivePanel) return;
        interactSubPanels = GetComponentsInChildren<CKSpecialChemistryInteractivePanel>(true);
        otherInfo = otherInfo_;
        csInfos = infos_;
        stepList = stepList_;

        if (m_ButtonPrefab != null)
        {
            m_ButtonPrefab.gameObject.SetActive(false);
            // With more than one entry, a copy of the first child panel's Arrow_1 is added to the
            // prefab, so each button made from the prefab below has a hidden child named Arrow
            // that InteratorFinish can switch on.
            if (csInfos.Count > 1)
            {
                GameObject arrowGo = interactSubPanels[0].m_ArrowRoot.transform.Find("Arrow_1").gameObject;
                if (arrowGo != null)
                {
                    GameObject go1 = Instantiate(arrowGo);
                    go1.name = "Arrow";
                    go1.transform.SetParent(m_ButtonPrefab.transform);
                    go1.transform.localScale = Vector3.one;
                    // Places the arrow 300 units to the left of the button's anchor.
                    go1.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-300f, 0, 0);
                    go1.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            Debug.LogWarning("m_ButtonPrefab is null");
            return;
        }
        if (csInfos.Count > 0)
        {
            // A single entry only gets a button when its caption is "开始实验"; any other single entry
            // gets no button but is still registered below.
            if (csInfos.Count == 1)
            {
                if (csInfos[0].m_btnName == "开始实验")
                {
                    isStartActiveInterative = false;
                    GameObject inst_ = UIHelper.AddUIChild(m_ButtonPrefab.gameObject, m_ButtonRoot);
                    if (inst_ != null)
                    {
                        // The button's name stores the sub-experiment id; the click handler reads
                        // it back with int.Parse, so the id must be a plain integer string.
                        inst_.name = csInfos[0].m_interactSubId;
                        inst_.SetActive(true);
                        Button btn_ = inst_.GetComponent<Button>();
                        if (btn_ != null)
                        {
                            btn_.GetComponentInChildren<Text>().text = csInfos[0].m_btnName;
                            btn_.GetComponentInChildren<Text>().resizeTextForBestFit = true;
                            btn_.onClick.AddListener(() =>
                            {
                                // Passing true starts the sub experiment on click, while OnActive
                                // may open it with isStartActiveInterative set to false.
                                ActiveBtnList(int.Parse(inst_.name),true);
                            });
                            m_Buttons.Add(btn_);
                        }
                    }
                }
            }
            else if (csInfos.Count > 1)
            {
                for (int i = 0; i < csInfos.Count; i++)
                {
                    GameObject inst_ = UIHelper.AddUIChild(m_ButtonPrefab.gameObject, m_ButtonRoot);
                    if (inst_ != null)
                    {
                        inst_.name = csInfos[i].m_interactSubId;
                        inst_.SetActive(true);
                        Button btn_ = inst_.GetComponent<Button>();
                        if (btn_ != null)
                        {
                            btn_.GetComponentInChildren<Text>().text = csInfos[i].m_btnName;
                            btn_.GetComponentInChildren<Text>().resizeTextForBestFit = true;
                            btn_.onClick.AddListener(() =>
                            {
                                ActiveBtnList(int.Parse(inst_.name), true);
                            });
                            m_Buttons.Add(btn_);
                            // Arrows are stored in csInfos order, so arrow index i belongs to the
                            // i-th button.
                            m_ArrowGoList.Add(btn_.transform.Find("Arrow").gameObject);
                        }
                    }
                }
            }

            for (int i = 0; i < csInfos.Count; i++)
            {
                // Enum.Parse accepts either an enum name or a numeric string; values outside 0 to
                // 3 are logged and skipped, and a repeat is logged and added only once.
                eCSInteractSubType type_ = (eCSInteractSubType)Enum.Parse(typeof(eCSInteractSubType), csInfos[i].m_interactSubId);
                if ((int)type_ < 0 || (int)type_ >= 4)
                {
                    DebugHelper.LogError("子实验id错误: " + (int)type_);
                    continue;
                }
                if (!ActiveSubIteractList.Contains(type_))
                {
                    ActiveSubIteractList.Add(type_);
                }
                else
                {
                    DebugHelper.LogError("子实验id重复");
                }
            }
 
            // Every child panel is initialised, so subModels and stepList need at least as many
            // entries as there are child panels.
            for (int i = 0; i < interactSubPanels.Length; i++)
            {
                interactSubPanels[i].Init(subModels[i], stepList[i]);
            }
            // Only the first csInfos.Count child panels receive an info.
            for (int i = 0; i < csInfos.Count; i++)
            {
                interactSubPanels[i].SetInfo(csInfos[i]);
            }

        }

        // The extra buttons use the names -1, -2 and -3, which ActiveBtnList treats as extra
        // panels and not as sub-experiment types.
        if (otherInfo.m_ShowFillQA)
        {
            GameObject inst_ = UIHelper.AddUIChild(m_ButtonPrefab.gameObject, m_ButtonRoot);
            if (inst_ != null)
            {
                inst_.name = "-1";
                inst_.SetActive(true);
                Button btn_ = inst_.GetComponent<Button>();
                if (btn_ != null) {
                    btn_.GetComponentInChildren<Text>().text = "实验现象";
                    btn_.onClick.AddListener(()=> {
                        // Clicking the same button twice shows and then hides its extra panel;
                        // clicking it also clears the knowledge toggle, so only one of the two
                        // stays on.
                        isActiveFillQAPanel = !isActiveFillQAPanel;
                        isActiveKnowledgePanel = false;
                        ActiveBtnList(int.Parse(inst_.name),true);
                    });
                    m_Buttons.Add(btn_);
                }
            }
        }
        if (otherInfo.m_ShowKnowledgeInfo)
        {
            GameObject inst_ = UIHelper.AddUIChild(m_ButtonPrefab.gameObject, m_ButtonRoot);
            if (inst_ != null)
            {
                inst_.name = "-2";
                inst_.SetActive(true);
                Button btn_ = inst_.GetComponent<Button>();
                if (btn_ != null)
                {
                    btn_.GetComponentInChildren<Text>().text = "知识点";
                    btn_.onClick.AddListener(() => {
                        isActiveKnowledgePanel = !isActiveKnowledgePanel;
                        isActiveFillQAPanel = false;
                        ActiveBtnList(int.Parse(inst_.name),true);
                    });
                    m_Buttons.Add(btn_);
                }
            }
        }
        if (otherInfo.m_ShowCustomPanel)
        {
            GameObject inst_ = UIHelper.AddUIChild(m_ButtonPrefab.gameObject, m_ButtonRoot);
            if (inst_ != null)
            {
                inst_.name = "-3";
                inst_.SetActive(true);
                Button btn_ = inst_.GetComponent<Button>();
                if (btn_ != null)
                {
                    btn_.GetComponentInChildren<Text>().text = otherInfo.m_CustomPanelBtnName;
                    btn_.onClick.AddListener(()=> {
                        ActiveBtnList(int.Parse(inst_.name),true);
                    });
                    m_Buttons.Add(btn_);
                }
            }

        }
        if (m_OtherPanel != null)
        {
            m_OtherPanel.Init(otherInfo);
        }

        // The panel stays hidden until OnActive shows it.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Clears both extra-panel toggles, so the next click on either button shows its panel instead
    /// of hiding it.
    /// </summary>
    public void ResetBtnState()
    {
        isActiveFillQAPanel = false;
        isActiveKnowledgePanel = false;

    }


  
    /// <summary>
    /// Negative ids go to the extra panel with their toggle state: -1 passes the fill-QA flag, and
    /// the other negative ids pass the knowledge flag. Non-negative ids are cast to the
    /// sub-experiment type and ignored unless Init registered that type.
    /// </summary>
    private void ActiveBtnList(int id,bool isStartInterative=true)
    {
        if (id == -1 || id == -2 || id == -3)
        {
            if (m_OtherPanel != null)
            {
                bool isAActive = false;
                if (id == -1)
                {
                    isAActive = isActiveFillQAPanel;
                }
                else
                {
                    isAActive = isActiveKnowledgePanel;
                }
                m_OtherPanel.ShowSubPanel(id, isAActive);
            }
            
            
        }
        else
        {
            eCSInteractSubType type_ = (eCSInteractSubType)id;
            if (IsInActiveSubList(type_))
            {
                // Every child panel is turned off first, then only the first panel whose type
                // matches is turned on, so at most one sub experiment shows at a time.
                for (int i = 0; i < interactSubPanels.Length; i++)
                {
                    interactSubPanels[i].OnActive(false, true);
                }
                for (int i = 0; i < interactSubPanels.Length; i++)
                {
                    if (interactSubPanels[i].m_InterctSubType == type_)
                    {
                        interactSubPanels[i].OnActive(true, isStartInterative);
                        break;
                    }
                }
                if (m_OtherPanel != null)
                {
                    // Showing a sub experiment hides any extra panel and clears both toggles,
                    // keeping them in step with what is on screen.
                    m_OtherPanel.HideAllSubPanel();
                }
                isActiveFillQAPanel = false;
                isActiveKnowledgePanel = false;

            }
        }
       
    }

    public override void OnActive(bool isActive)
    {
        base.OnActive(isActive);
        if (!isActivePanel) return;
        if (MonoSingleton<CKSpecialChemistryManager>.GetInst().ModelRoot != null)
        {
            // The shared model root is shown and hidden together with this panel.
            MonoSingleton<CKSpecialChemistryManager>.GetInst().ModelRoot.SetActive(isActive);
        }

        if (isActive)
        {
            if (csInfos.Count > 0)
            {
                // Selects sub-experiment type 0 on every show; this has an effect only if type 0
                // was registered in Init.
                ActiveBtnList(0, isStartActiveInterative);
            }
            if (m_OtherPanel != null)
            {
                m_OtherPanel.HideAllSubPanel();
            }

            for (int i = 0; i < m_Buttons.Count; i++)
            {
                // Puts the "再看一次" caption that InteratorFinish set back to "开始实验", so each new
                // showing starts in the start state.
                if (m_Buttons[i].GetComponentInChildren<Text>().text == "再看一次")
                {
                    m_Buttons[i].GetComponentInChildren<Text>().text = "开始实验";
                }
            }
        }
        else
        {
            // On hide, every child panel is turned off with the same arguments ActiveBtnList uses.
            for (int i = 0; i < interactSubPanels.Length; i++)
            {
                interactSubPanels[i].OnActive(false, true);
            }
        }
    }



    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Removes the listener that Start added, so the event manager keeps no reference to this
        // destroyed panel.
        Singleton<EventMgr>.GetInst().RemoveEventListener<eCSInteractSubType>(EventID.TP_Chemistry_FinishChilidPanel, InteratorFinish);
        csInfos = null;
        stepList = null;
        m_Buttons = null;
        ActiveSubIteractList = null;
        interactSubPanels = null;
        otherInfo = null;
        m_ArrowGoList = null;
    }


    /// <summary>
    /// Linear search over the registered types; an empty list returns false.
    /// </summary>
    public bool IsInActiveSubList(eCSInteractSubType subType)
    {
        if (ActiveSubIteractList.Count == 0) return false;
        for (int i = 0; i < ActiveSubIteractList.Count; i++)
        {
            if (ActiveSubIteractList[i] == subType)
            {
                return true;
            }
        }
        return false;
    }



    List<GameObject> m_ArrowGoList = new List<GameObject>();
    /// <summary>
    /// Handles the finish event of a child panel. With one entry, the caption "开始实验" becomes
    /// "再看一次". With several entries, the arrow moves to the next button: for example, type 1
    /// finishing turns on arrow index 2 and turns off the others. eInterctSubType3 turns all arrows
    /// off.
    /// </summary>
    private void InteratorFinish(eCSInteractSubType interactorSubType)
    {
        if (csInfos.Count == 1)
        {
            if (csInfos[0].m_btnName == "开始实验")
            {
                for (int i = 0; i < m_Buttons.Count; i++)
                {
                    if (m_Buttons[i].GetComponentInChildren<Text>().text == "开始实验")
                    {
                        m_Buttons[i].GetComponentInChildren<Text>().text = "再看一次";
                    }
                }
            }
        }
        else if(csInfos.Count > 1)
        {
            if (interactorSubType != eCSInteractSubType.eInterctSubType3)
            {
                // The index counts positions in m_ArrowGoList, which follows csInfos order, so the
                // right button lights up only when csInfos is listed in type order.
                int index = (int)interactorSubType + 1;
                for (int i = 0; i < m_ArrowGoList.Count; i++)
                {
                    m_ArrowGoList[i].SetActive(i==index);
                }
               
            }
            else
            {
                for (int i = 0; i < m_ArrowGoList.Count; i++)
                {
                    m_ArrowGoList[i].SetActive(false);
                }
            }
        }
        
    }

    /// <summary>
    /// Hides all arrows so no next-step hint is left over; an empty list does nothing.
    /// </summary>
    public void OnReset()
    {
        if (m_ArrowGoList.Count > 0)
        {
            for (int i = 0; i < m_ArrowGoList.Count; i++)
            {
                m_ArrowGoList[i].SetActive(false);
            }
        }

    }

   
}
