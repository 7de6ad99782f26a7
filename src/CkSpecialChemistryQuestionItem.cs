/*
 * Shows quiz prompts in shuffled order and accepts answers dropped onto it; a dropped answer is
 * right only when its Id equals the original index of the prompt on screen. Each correct answer
 * moves to the next prompt. After the last one the item hides itself and notifies the parent
 * panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 题目
/// 题目需要顺序回答
/// </summary>
public class CkSpecialChemistryQuestionItem : MonoBehaviour, IDropHandler
{
    private string[] m_QuestionStrList;
    private Text m_text;
    public GameObject cachedGameObject { get; private set; }

    private List<int> randomQuestion = new List<int>();
    private int CurrentQueIndex = 0;

    private CkSpecialChemistryQAPanel m_QAPanel;

    void Awake()
    {
        cachedGameObject = this.gameObject;
        m_text = this.GetComponentInChildren<Text>();
        m_QAPanel = this.GetComponentInParent<CkSpecialChemistryQAPanel>();
    }

    void Start()
    {

    }

    /// <summary>
    /// Must be called before OnActive(true), which reads this array and needs at least one entry.
    /// </summary>
    public void Init(string[] questionStrs)
    {
        m_QuestionStrList = questionStrs;
    }

    public void OnActive(bool isActive)
    {
        cachedGameObject.SetActive(isActive);
        if (isActive)
        {
            SetRamdonOrder();
            CurrentQueIndex = 0;
            m_text.text = m_QuestionStrList[randomQuestion[CurrentQueIndex]];
        }
    }

    void SetRamdonOrder()
    {
        // Draws indices without replacement to build a permutation; for 3 prompts it might give
        // [2, 0, 1], so prompt 2 is shown first.
        randomQuestion.Clear();
        List<int> L = new List<int>();
        for (int i = 0; i < m_QuestionStrList.Length; i++)
        {
            L.Add(i);
        }

        while (L.Count > 0)
        {
            int index = Random.Range(0, L.Count);

            randomQuestion.Add(L[index]);
            L.RemoveAt(index);
        }
    }

    public bool CheckAnser(int answer)
    {
        // Once the panel has finished, every answer is rejected, so OnDrop reports it as an error.
        if (CkSpecialChemistryQAPanel.HasFinish)
        {
            return false;
        }

        if (answer == randomQuestion[CurrentQueIndex])
        {
            UpdateQue();
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 更新题目
    /// </summary>
    public void UpdateQue()
    {
        ++CurrentQueIndex;
        // Past the last prompt the item hides and calls OnFinish; otherwise it shows the next
        // shuffled prompt.
        if (CurrentQueIndex >= m_QuestionStrList.Length)
        {
            cachedGameObject.SetActive(false);
            m_QAPanel.OnFinish();
        }
        else
        {
            m_text.text = m_QuestionStrList[randomQuestion[CurrentQueIndex]];
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        GameObject dragObj = eventData.pointerDrag;
        if (dragObj != null)
        {
            // Drops of objects without an answer component are ignored.
            CkSPecialChemistryAnswerItem ansItem = dragObj.GetComponent<CkSPecialChemistryAnswerItem>();
            if (ansItem != null)
            {
                //判断是否拖动到正确的试管
                if (CheckAnser(ansItem.Id))
                {
                    ansItem.AnswerRightAction();
                    m_QAPanel.AnswerAction(true);
                }
                else
                {
                    ansItem.AnswerErrorAction();
                    m_QAPanel.AnswerAction(false);
                }
            }
        }
    }
}
