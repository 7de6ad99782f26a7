/*
 * Holds the secondary sub-panels of an interactive step: a knowledge-text panel, a fill-in
 * question panel built from a prefab and JSON, and a custom panel. Awake finds the parent
 * CKSpecialChemistryInteractiveRootPanel. The knowledge close, fill close and confirmed send paths
 * all call its ResetBtnState, which restores the root's buttons. Init fills the content, and
 * ShowSubPanel then shows at most one sub-panel, chosen by a negative id.
 */
using LitJson;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CKSpecialChemistryInteractiveOtherPanel : MonoBehaviour
{
    #region 填选
    /// <summary>
    /// 填选面板
    /// </summary>
    public GameObject m_FillPanel;
    //填选问答面板
    private CKnowledgeQAPanelGap m_QAPanelGap;
    //填选关闭按钮
    private Button m_FillQACloseBtn;

    #endregion

    #region 知识点
    /// <summary>
    /// 知识点
    /// </summary>
    public GameObject m_KnowledgeInfoPanel;
    /// <summary>
    /// 知识点文本
    /// </summary>
    public Text m_KnowledgeTxt;
    /// <summary>
    /// 关闭按钮
    /// </summary>
    public Button m_KnowledgeCloseBtn;
    #endregion

    #region 自定义
    /// <summary>
    /// 自定义的按钮
    /// </summary>
    public GameObject m_CustomPanel;
    #endregion

    private CKSpecialChemistryInteractiveRootPanel rootPanel;

    private Button m_FillQASendBtn;

    private void Awake()
    {
        // GetComponentInParent returns null when no parent has the component, and RestBtnState
        // relies on this reference.
        rootPanel = GetComponentInParent<CKSpecialChemistryInteractiveRootPanel>();
    }

    void Start()
    {
        //知识点关闭
        m_KnowledgeCloseBtn.onClick.AddListener(() =>
        {
            m_KnowledgeInfoPanel.SetActive(false);

            RestBtnState();
        });
    }

    /// <summary>
    /// 初始化其它交互的面板
    /// </summary>
    /// <param name="info"></param>
    public void Init(CKSpecialChemistryInteratOtherInfo info)
    {
        //1.知识点
        if (info.m_ShowKnowledgeInfo)
        {
            m_KnowledgeTxt.text = info.m_KnowledgeInfoStr;
            // Forces the text's layout to recompute now, so its size matches the new string.
            LayoutRebuilder.ForceRebuildLayoutImmediate(m_KnowledgeTxt.rectTransform);
        }

        //2.填选
        if (info.m_ShowFillQA)
        {
            JsonData json = info.m_FillQAJson;
            if (json != null)
            {
                // If the JSON is null or the prefab is missing from Resources, m_FillPanel gets no
                // content and m_QAPanelGap stays unset.
                GameObject prefab = Resources.Load("K/Experiment/FillAnPanel") as GameObject;
                if (prefab != null)
                {
                    //实例化填选界面
                    prefab = Instantiate(prefab, m_FillPanel.transform);
                    // prefab now refers to the instance created under m_FillPanel, not to the
                    // loaded asset.
                    m_QAPanelGap = prefab.GetComponent<CKnowledgeQAPanelGap>();

                    if (m_QAPanelGap)
                    {
                        m_QAPanelGap.gameObject.SetActive(true);
                        m_QAPanelGap.SetPanelInfo(json);

                        // The Close button hides the whole fill panel and resets the root's
                        // buttons.
                        m_FillQACloseBtn = m_QAPanelGap.transform.Find("Close").GetComponent<Button>();
                        if (m_FillQACloseBtn)
                        {
                            m_FillQACloseBtn.onClick.AddListener(() =>
                            {
                                m_FillPanel.SetActive(false);

                                RestBtnState();
                            });
                        }

                        // The same field is reused for the send button. The listener reads the
                        // field when clicked, and by then it holds this send button.
                        m_FillQACloseBtn = m_QAPanelGap.transform.Find("btnSend").GetComponent<Button>();
                        if (m_FillQACloseBtn)
                        {
                            // A send resets the root's buttons only when the button's child Text
                            // reads the confirm label; other labels leave them unchanged.
                            m_FillQACloseBtn.onClick.AddListener(() =>
                            {
                                //该点击按钮为 确定，才可点击
                                if (m_FillQACloseBtn.GetComponentInChildren<Text>().text == "确定")
                                {
                                    RestBtnState();
                                }
                            });
                        }

                    }
                }
            }
        }

        //3.自定义的，由具体类处理
    }

    /// <summary>
    /// 激活子面板
    /// </summary>
    /// <param name="id">-1.填选，-2.知识点，-3.自定义</param>
    public void ShowSubPanel(int id, bool isActive)
    {
        // Each sub-panel is active only when its id matches and isActive is true. ShowSubPanel(-2,
        // true) shows only the knowledge panel, and any id with false hides all three.
        m_FillPanel.SetActive(id == -1 && isActive);

        if (m_QAPanelGap)
        {
            m_QAPanelGap.gameObject.SetActive(id == -1 && isActive);
        }

        m_KnowledgeInfoPanel.SetActive(id == -2 && isActive);

        m_CustomPanel.SetActive(id == -3 && isActive);
    }

    /// <summary>
    /// 隐藏子面板
    /// </summary>
    public void HideAllSubPanel()
    {
        // m_QAPanelGap's own active state is left as it is here; ShowSubPanel sets it again.
        m_FillPanel.SetActive(false);
        m_KnowledgeInfoPanel.SetActive(false);
        m_CustomPanel.SetActive(false);
    }

    #region 其他函数
    /// <summary>
    /// 重置父面板的所有按钮，防止死锁
    /// </summary>
    void RestBtnState()
    {
        rootPanel.ResetBtnState();


    }

    #endregion

    private void OnDestroy()
    {
        m_QAPanelGap = null;
        rootPanel = null;
    }
}
