/*
 * Shows the trial-period notice as soon as it is created, reading the remaining free days and
 * school name from the shared user info. A positive day count shows the days-left panel. Zero or
 * less shows the expired panel, whose text and extra button depend on whether a school name is on
 * record. Every button ends by destroying the notice.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class TrialTipsWidget : MonoBehaviour
{
    public GameObject m_Overtips;
    public GameObject m_Freetips;
    public GameObject m_Widget;
    public Text m_Day;
    public Text m_FreeDayTips;
    public Text m_OvertipsText;
    public Button m_btnClose;
    public Button m_btnFeedback;
    public Button m_btnCarryon;
    public Button m_btnCompleteUinfo;
    void Start()
    {
        InitWidget();
    }

    private void InitWidget()
    {
        var day = CUserInfoManager.instance.m_UserInfo.m_FreeDay;
        var schoolName = CUserInfoManager.instance.m_UserInfo.StrSchoolName;
        // The notice starts at zero scale and grows over 0.4 s. The OutBack ease briefly
        // overshoots full size before settling.
        m_Widget.transform.localScale = Vector3.zero;
        m_Widget.transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack);
        m_Overtips.gameObject.SetActive(day <= 0);
        m_Freetips.gameObject.SetActive(day > 0);
        m_Day.text = day.ToString();
        if(day > 0)
        {
            m_FreeDayTips.text = string.Format("您的试用期限还剩余<size=18><color=#ff5b75>{0}</color></size>天，我们真诚期待您的反馈", day);
        }
        // An empty school name counts as incomplete info. schoolName must not be null, or Length
        // throws.
        if (day <= 0 && schoolName.Length <= 0)
        {
            m_btnCompleteUinfo.gameObject.SetActive(true);
            m_OvertipsText.text = string.Format("您的试用期已用完,\n如需继续学习,请先完善您的个人信息,请移步购买后学习");
            m_btnCompleteUinfo.onClick.AddListener(CompleteInfo);

        }
        if (day <= 0 && schoolName.Length > 0)
        {
            m_OvertipsText.text = string.Format(" 你的试用期限已经使用完,\n我们将只开放免费试用的章节，如需继续学习，请移步购买后学习");

        }


        m_btnFeedback.onClick.AddListener(Feedback);
        m_btnCarryon.onClick.AddListener(Close);
        m_btnClose.onClick.AddListener(Close);
    }

    private void Feedback()
    {
        // The feedback window is opened and the Tab window closed before the notice destroys
        // itself.
        MonoSingleton<UIMgr>.GetInst().PushPanel("UserFeedBackPanel");
        MonoSingleton<UIMgr>.GetInst().CloseTopOrMidUI("Tab", UILAYER.MID);
        Close();
    }
    private void Close()
    {
        Destroy(gameObject);
    }

    private void CompleteInfo()
    {
        Close();
    }
}
