/*
 * Pops up a tip with a scale-in tween after a profile change. A teacher with no invitation code
 * gets a pending-review message and everyone else gets a success message, and the background or
 * the close button destroys the popup.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ChangeUserInfoTipsWidget : MonoBehaviour
{

    public Button m_btnBG;
    public Button m_btnClose;
    public Text m_lbTips;
    public GameObject m_Widget;

	// Use this for initialization
	void Start ()
    {
        m_Widget.transform.localScale = Vector3.zero;
        m_Widget.transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack);
        m_btnBG.onClick.AddListener(() => Close());
        m_btnClose.onClick.AddListener(() => Close());
	    CUserInfo userInfo = CUserInfoManager.instance.m_UserInfo;
        if (userInfo.IsTeacher && userInfo.m_strInvitation.Length <= 0)
        {
            m_lbTips.text = string.Format("您的信息已经提交，我们会在1个工作日内审核您的资料信息，请您耐心等待！");
        }
        else
        {
            m_lbTips.text = string.Format("修改成功！");
        }
	}
    private void Close()
    {
        Destroy(gameObject);
    }
}
