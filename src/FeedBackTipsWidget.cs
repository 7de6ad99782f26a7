/*
 * Pops up a feedback box that scales in, sends the typed text with the user's real ID through
 * PostMgr.GetSubmitComment, and destroys itself once the server answers or when nothing was typed.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using LitJson;

public class FeedBackTipsWidget : MonoBehaviour {

    public GameObject m_Widget;

    public Button m_btnFeedBack;
    public Button m_btnClose;
    public InputField m_FeedbackDetails;

    // Use this for initialization
    void Start() {
        InitWidget();
    }

    ///初始化所有组件
    void InitWidget() {
        m_Widget.transform.localScale = Vector3.zero;
        // Scale starts at zero and grows to full size over 0.4 seconds with an overshooting
        // OutBack ease.
        m_Widget.transform.DOScale(Vector3.one, 0.4f).SetEase(DG.Tweening.Ease.OutBack);
        m_btnFeedBack.onClick.AddListener(Feedback);
        m_btnClose.onClick.AddListener(Close);
        
    }
    void  Feedback() {
        // Empty text sends nothing and just closes the box.
        if (m_FeedbackDetails.text.Length > 0) {
            string strCommitId = m_FeedbackDetails.text;
            string userId = CUserInfoManager.instance.m_UserInfo.m_realID.ToString();
            Debug.Log("Feedback:" + userId);
            Singleton<PostMgr>.GetInst().GetSubmitComment(userId, strCommitId, ResolverJson);
        }
        else
        {
            Close();
        }
    }

    void ResolverJson(JsonData jsonData) {
        // Every path through this callback ends in Close; a non-zero code only adds logging of msg
        // first.
        int code = int.Parse(jsonData["code"].ToString());
        if (code != 0) {
            string strError = jsonData["msg"].ToString();
            CDebug.Log(strError);
            Close();
            return;
        }
        Close();
    }

    void Close() {
        Destroy(gameObject);
    }
}
