/*
 * Shows one book's learning progress in a list row and, when tapped, opens the knowledge point
 * window at the book's last studied node. InitLearnBookItem fills the row and stores the LearnInfo
 * that the click handler later reads, so it must run before any click. The cover stays hidden
 * until the asynchronous image load calls SetBookImage.
 */
using UnityEngine;
using UnityEngine.UI;
public class LearnItem : MonoBehaviour
{
    public LearnInfo m_LearnBookInfo;
    public Button m_btnBook;
    public Text m_lbBookName;
    public Text m_lbProgress;
    public Image m_sldProgress;
    public Text m_KPName;
    public Image m_BookImage;

    private void Start()
    {
        m_btnBook.onClick.RemoveAllListeners();
        m_btnBook.onClick.AddListener(delegate () {
            // With a last-node id of zero or below, the click does nothing and the shared current
            // ids stay unchanged.
            if (m_LearnBookInfo.m_LastNodeKPID <= 0)
            {
                return;
            }
            // The current knowledge id, book id and book name are written to the shared user info
            // before the event is raised.
            CUserInfoManager.instance.m_CurrKID = m_LearnBookInfo.m_LastNodeKPID;
            CUserInfoManager.instance.m_CurrBID = m_LearnBookInfo.m_BID;
            CUserInfoManager.instance.m_CurrBookName = m_LearnBookInfo.m_strName;
            Singleton<EventMgr>.GetInst().EventTrigger<int>(EventDefine.Event_OpenKnowledgePointWindow, m_LearnBookInfo.m_LastNodeKPID);
        });
    }

    public void InitLearnBookItem(LearnInfo info)
    {
        this.gameObject.SetActive(true);
        m_LearnBookInfo = info;
        m_lbBookName.text = info.m_strName;
        m_sldProgress.fillAmount = info.m_fPercent;
        // m_fPercent is used as a 0–1 fraction: 0.5 fills half the bar and prints 50%. No rounding
        // is applied.
        m_lbProgress.text = string.Format("{0}%",info.m_fPercent *100);
        m_KPName.text = info.m_strLastNodeKPName;
        // The image is hidden until SetBookImage receives the loaded sprite, so a reused pooled
        // item does not show its old cover meanwhile.
        m_BookImage.gameObject.SetActive(false);
        Singleton<PostMgr>.GetInst().LoadImage(info.m_ImgUrl, SetBookImage);
    }

    private void SetBookImage(Sprite sprite)
    {
        m_BookImage.gameObject.SetActive(true);
        m_BookImage.sprite = sprite;
    }
}
