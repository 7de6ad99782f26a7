/*
 * One subject tab: when its toggle turns on, it stores the subject ID in CUserInfoManager and
 * raises event 1001, which CorsePanel answers by loading that subject's books.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubjectsItem : MonoBehaviour
{
    private CSubjectInfo m_SubjectInfo;
    public Text m_lbSubjectName;
    public Toggle m_SubjectToggle;

    private bool isStarted;
    void Start()
    {
        isStarted = true;
        if (m_SubjectToggle != null)
        {
            m_SubjectToggle.onValueChanged.AddListener((bool value) =>
            {
                OnToggleClick(value);
            });
        }
        // InitSubjectsItem sets isOn before this listener exists, so Start applies the current
        // state once: it sets the label, and a tab that starts on raises 1001.
        OnToggleClick(m_SubjectToggle.isOn);
    }

    public void OnToggleClick(bool value)
    {
        // Negative IDs are refused. Turning a toggle off only refreshes the label.
        if (m_SubjectInfo.m_nSubjectID < 0)
        {
            Debug.Log("Error SubjectsItem ID");
            return;
        }
        if (value)
        {
            CUserInfoManager.instance.m_CurrSubjectID = m_SubjectInfo.m_nSubjectID;
            EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(1001, m_SubjectInfo.m_nSubjectID);
        }
        m_lbSubjectName.text = m_SubjectInfo.m_strSubjectName;
    }

    public void InitSubjectsItem(CSubjectInfo info)
    {
        m_SubjectInfo = info;
        m_SubjectToggle.isOn = m_SubjectInfo.m_nSubjectID == CUserInfoManager.instance.m_CurrSubjectID ? true : false;
    }

    public void SetSelectedItem()
    {
        if (m_SubjectInfo != null)
        {
            m_SubjectToggle.isOn = m_SubjectInfo.m_nSubjectID == CUserInfoManager.instance.m_CurrSubjectID ? true : false;
        }
    }
}
