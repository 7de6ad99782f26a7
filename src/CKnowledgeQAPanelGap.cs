using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A fill-in-the-blanks question: the question text and one field per blank. "btnSend" first checks
/// the answers (提交), marking the panel right or wrong, and then reads 确定; "Close" closes it.
/// The JSON gives "question" and the blanks' answers in "answer".
/// </summary>
public class CKnowledgeQAPanelGap : MonoBehaviour
{
    public Text m_QuestionText;
    public InputField m_InputTarget;
    public Text m_ResultText;
    public Button btnSend;

    private List<string> m_Answers = new List<string>();
    private List<InputField> m_Inputs = new List<InputField>();

    void Start()
    {
        // Added in Start, after the owner's own listener, so the owner sees the label before it
        // changes to 确定.
        btnSend.onClick.AddListener(OnSend);
    }

    public void SetPanelInfo(JsonData json)
    {
        m_QuestionText.text = json.TryParse("question");
        m_Answers.Clear();
        for (int i = 0; i < m_Inputs.Count; i++)
        {
            Destroy(m_Inputs[i].gameObject);
        }
        m_Inputs.Clear();
        m_InputTarget.gameObject.SetActive(false);
        if (json.Contains("answer"))
        {
            JsonData answers = json["answer"];
            for (int i = 0; i < answers.Count; i++)
            {
                m_Answers.Add(answers[i].ToString());
                GameObject input = UIHelper.AddUIChild(m_InputTarget.gameObject, m_InputTarget.transform.parent.gameObject);
                input.name = "input" + i;
                input.SetActive(true);
                m_Inputs.Add(input.GetComponent<InputField>());
            }
        }
        m_ResultText.text = "";
        btnSend.GetComponentInChildren<Text>(true).text = "提交";
    }

    private void OnSend()
    {
        Text label = btnSend.GetComponentInChildren<Text>();
        if (label.text == "确定")
        {
            return;
        }
        bool isRight = true;
        for (int i = 0; i < m_Answers.Count; i++)
        {
            if (m_Inputs[i].text.Trim() != m_Answers[i])
            {
                isRight = false;
            }
        }
        m_ResultText.text = isRight ? "回答正确" : "回答错误";
        label.text = "确定";
    }
}
