/*
 * Runs a question-and-answer panel. Init passes the question list to the question item and one
 * answer string to each answer item. AnswerAction shows a right or wrong tip that Update hides
 * after m_ShowTime seconds. OnFinish shows the finish tip and sets HasFinish, which stops further
 * answer tips and the Update handling. OnActive(true) clears that state for a new round.
 */
using UnityEngine;
using UnityEngine.UI;

public class CkSpecialChemistryQAPanel : CKSpecialChemistryBasePanel
{
    /// <summary>
    /// Static, so a single flag is shared by every instance of this panel.
    /// </summary>
    public static bool HasFinish = false;
    [SerializeField]
    private GameObject m_AnswerTip;
    [ SerializeField ]
    private Color m_CorrectColor;
    [SerializeField]
    private Color m_ErrorColor;
    [SerializeField]
    private GameObject m_FinishTip;
    [SerializeField]
    private string[] m_QuestionList;
    [SerializeField]
    private string[] m_AnswerList;
    private CkSpecialChemistryQuestionItem m_QuestionItem;
    private CkSPecialChemistryAnswerItem[] m_AnswerItems;
    private Text m_AnswerTipText;
    private bool isShowAnswerTip=false;

    /// <summary>
    /// Seconds an answer tip stays visible before Update hides it.
    /// </summary>
    float m_ShowTime = 1.5f;
    private float m_currentTime = 0;






    protected override void Awake()
    {
        base.Awake();
        m_QuestionItem = GetComponentInChildren<CkSpecialChemistryQuestionItem>();
        // These lookups find only active children, so the question and answer items must be active
        // at Awake.
        m_AnswerItems = GetComponentsInChildren<CkSPecialChemistryAnswerItem>();
        m_AnswerTipText = m_AnswerTip.GetComponentInChildren<Text>();
    }
    private void Update()
    {
        // Once finished, Update returns here, so the tip timer and the F and D keys do nothing
        // until OnActive(true) clears HasFinish.
        if (HasFinish) return;
        if (isShowAnswerTip)
        {
            m_currentTime += Time.deltaTime;
            // For example, with m_ShowTime 1.5 at about 60 frames per second, the tip is hidden
            // after about 90 frames.
            if (m_currentTime >= m_ShowTime)
            {
                m_AnswerTip.SetActive(false);
                m_currentTime = 0;
                isShowAnswerTip = false;
            }
        }
        // Pressing F finishes the quiz, and pressing D restarts it through OnActive.
        if (Input.GetKeyDown(KeyCode.F))
        {
            OnFinish();
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            OnActive(true);
        }
    }
    public void Init()
    {
        m_QuestionItem.Init(m_QuestionList);
        for (int i = 0; i < m_AnswerItems.Length; i++)
        {
            // Answer item i gets m_AnswerList[i], so the list needs at least as many entries as
            // there are answer items.
            m_AnswerItems[i].Init(i,m_AnswerList[i]);
        }
        gameObject.SetActive(false);
    }

    public override void OnActive(bool isActive)
    {
        base.OnActive(isActive);
        if (isActive)
        {
            HasFinish = false;
            this.isShowAnswerTip = false;
            m_FinishTip.SetActive(false);
            m_AnswerTip.SetActive(false);
            m_QuestionItem.OnActive(isActive);
            for (int i = 0; i < m_AnswerItems.Length; i++)
            {
                m_AnswerItems[i].OnActive(isActive);
            }
        }
    }


    public void OnFinish()
    {
        
        m_FinishTip.SetActive(true);
        m_AnswerTip.SetActive(false);
        m_currentTime = 0;
        this.isShowAnswerTip = false;
        HasFinish = true;
    }

    /// <summary>
    /// Each call restarts the tip timer, so a second answer within 1.5 seconds keeps the tip up for
    /// a full new period with the new text and colour.
    /// </summary>
    public void AnswerAction(bool isCorrect)
    {
        if (HasFinish) return;
        m_AnswerTip.SetActive(true);
        m_currentTime = 0;
        isShowAnswerTip = true;
        m_AnswerTipText.text = isCorrect ? "答对了!" : "答错了!";
        m_AnswerTipText.color = isCorrect ? m_CorrectColor : m_ErrorColor;
    }
    

}
