/*
 * Plays a timed question-and-answer discussion from a CKSpecialChemistryDiscussInfo. Init stores
 * the data and hides the panel. OnActive(true) shows the first question and resets the stage, and
 * Update then steps through the question, answer and pause stages using Time.deltaTime. Unity
 * calls Update only while the object is active, so time passes only while the panel is shown.
 * After the last pair, FinishDiscuss calls OnActive(true), which starts the sequence again from
 * the first question.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 讨论Panal
/// </summary>
public class CKSpecialChemistryDiscussPanel : CKSpecialChemistryBasePanel
{
    #region 数据
    /// <summary>
    /// 提问
    /// </summary>
    [SerializeField]
    private GameObject m_QuestionGo;

    /// <summary>
    /// 回答
    /// </summary>
    [SerializeField]
    private GameObject m_AnswerGo;

    [SerializeField]
    private Text m_QuestionText;

    [SerializeField]
    private Text m_AnserText;

    [SerializeField]
    private Animation m_AnswerAnimation;

    /// <summary>
    /// 讨论信息
    /// </summary>
    private CKSpecialChemistryDiscussInfo m_info;
    /// <summary>
    /// 提问的时间间隔
    /// </summary>
    private float m_QuestionDeltaTime = 2f;
    /// <summary>
    /// 回答问题的时间间隔
    /// </summary>
    private float m_AnswerDeltaTime = 2f;
    /// <summary>
    /// 下一步的时间间隔
    /// </summary>
    private float m_NextrDeltaTime = 1f;

    /// <summary>
    /// 当前的状态的总预估计时间
    /// </summary>
    private float m_CurrentDeltaTime = 0f;

    /// <summary>
    /// 当前下标
    /// </summary>
    private int m_currentIndex = 0;

    /// <summary>
    /// 当前状态
    /// </summary>
    private eSCDiscussStage m_Stage = eSCDiscussStage.eQuestion;
    /// <summary>
    /// Update does nothing until Init has supplied m_info.
    /// </summary>
    private bool hasInit = false;
    #endregion

    #region unity 相关
    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="info"></param>
    public void Init(CKSpecialChemistryDiscussInfo info)
    {
        hasInit = true;
        m_info = info;

        gameObject.SetActive(false);
    }

    /// <summary>
    /// 激活panel
    /// </summary>
    /// <param name="isActive"></param>
    public override void OnActive(bool isActive)
    {
        base.OnActive(isActive);

        if (isActive)
        {
            if (m_QuestionText != null)
            {
                // m_info must already be set by Init, and m_question needs at least one entry. The
                // answer text starts empty so the question shows alone.
                m_QuestionText.text = m_info.m_question[0];
                m_AnserText.text = "";
                m_QuestionGo.SetActive(true);
                m_AnswerGo.SetActive(true);

                m_AnswerAnimation.Play();
            }

            // Stage, timer and index are reset on every activation, even when the question text is
            // missing.
            m_Stage = eSCDiscussStage.eQuestion;
            m_CurrentDeltaTime = 0f;
            m_currentIndex = 0;

        }
    }

    /// <summary>
    /// 这是重复运行的
    /// </summary>
    void Update()
    {
        if (!hasInit)
            return;

        if (m_Stage == eSCDiscussStage.eFinish)
            return;

        //一直有提问
        if (m_Stage == eSCDiscussStage.eQuestion)
        {
            //问题结束，回答
            m_CurrentDeltaTime += Time.deltaTime;
            // Each stage resets the timer as it ends, so the next stage measures from zero. With
            // the defaults one pair takes 2 + 2 + 1 = 5 s, so three questions finish after about
            // 15 s of visible time.
            if (m_CurrentDeltaTime >= m_QuestionDeltaTime)
            {
                m_CurrentDeltaTime = 0f;

                m_Stage = eSCDiscussStage.eAnswer;
                // m_answer is read with the question index, so it needs at least as many entries
                // as m_question.
                m_AnserText.text = m_info.m_answer[m_currentIndex];
            }
        }
        else if (m_Stage == eSCDiscussStage.eAnswer)
        {
            //回答结束
            m_CurrentDeltaTime += Time.deltaTime;
            if (m_CurrentDeltaTime >= m_AnswerDeltaTime)
            {
                m_CurrentDeltaTime = 0f;

                m_Stage = eSCDiscussStage.eNext;
                m_QuestionText.text = "";
                m_AnserText.text = "";
            }
        }
        else if (m_Stage == eSCDiscussStage.eNext)
        {
            m_CurrentDeltaTime += Time.deltaTime;
            if (m_CurrentDeltaTime >= m_NextrDeltaTime)
            {
                m_CurrentDeltaTime = 0f;
                m_currentIndex++;

                // The index is advanced before this check: with two questions, index 2 fails it
                // and the discussion finishes.
                if (m_currentIndex < m_info.m_question.Count)
                {
                    m_Stage = eSCDiscussStage.eQuestion;
                    m_QuestionText.text = m_info.m_question[m_currentIndex];
                }
                else
                {
                    m_Stage = eSCDiscussStage.eFinish;
                    FinishDiscuss();
                }
            }
        }
    }
    #endregion

    private void FinishDiscuss()
    {

        // OnActive(true) resets the stage to eQuestion and the index to 0, so the discussion
        // begins again.
        OnActive(true);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_info = null;
    }
}
