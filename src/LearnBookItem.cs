/*
 * Shows one book row in a learning list. InitLearnBookItem shows either the finished view or the
 * in-progress view. The in-progress view has a progress bar, a percentage, the last knowledge
 * point's name and a cover image loaded by URL. The button jumps to the book's last knowledge
 * point.
 */
using UnityEngine;
using UnityEngine.UI;

public class LearnBookItem : MonoBehaviour
{
    public LearnBookInfo m_LearnBookInfo;//书籍信息
    public Button m_btnBook;//按钮
    //学习完成
    public Text m_lbBookName;//学习完成的书籍的名称

    //学习中
    public GameObject m_LearnOver;
    public GameObject m_LearnIng;//学习中节点
    public Text m_lbProgress;//进度
    public Slider m_sldProgress;//进度条
    public Text m_KPName;//知识点
    public Image m_BookImage;
    
    void Start ()
    {
	    m_btnBook.onClick.RemoveAllListeners();
	    m_btnBook.onClick.AddListener(() =>
	    {
            // A book whose last knowledge point ID is 0 or below ignores the click.
            if (m_LearnBookInfo.m_LastNodeKPID <= 0)
	        {
	            return;
	        }
	        // The current knowledge ID, book ID and book name are stored before the event fires,
	        // so listeners reading them see this book.
	        CUserInfoManager.instance.m_CurrKID = m_LearnBookInfo.m_LastNodeKPID;
	        CUserInfoManager.instance.m_CurrBID = m_LearnBookInfo.m_BID;
	        CUserInfoManager.instance.m_CurrBookName = m_LearnBookInfo.m_strName;//设置当前书籍名称
            Singleton<EventMgr>.GetInst().EventTrigger<int>(ListenTypeEnum.MSG_VIEW_WINDOW.CHANGE, m_LearnBookInfo.m_LastNodeKPID);
        });
	}

    public void InitLearnBookItem(LearnBookInfo info)
    {
        //处理学习类型（完成还是未完成）
        gameObject.SetActive(true);
        m_LearnBookInfo = info;

        // Only exactly 1 counts as finished; any lower value shows the in-progress view.
        bool isOver = info.m_fPercent == 1f ? true : false;
        if (isOver)
        {
            m_LearnOver.SetActive(true);//显示OVER界面
            m_LearnIng.SetActive(false);//隐藏学习中界面
            m_lbBookName.text = info.m_strName;
        }
        else
        {
            m_LearnOver.SetActive(false);//隐藏OVER界面
            m_LearnIng.SetActive(true);//显示学习中界面
            m_lbBookName.text = info.m_strName;
            m_sldProgress.value = info.m_fPercent;
            // The fraction is scaled to a percentage; for example, 0.5 shows "50%".
            m_lbProgress.text = string.Format("{0}%",info.m_fPercent*100);//设置百分比进度条
            m_KPName.text = info.m_strLastNodeKPName;//查看知识点
            // The image stays hidden until LoadImage hands its sprite to SetBookImage.
            m_BookImage.gameObject.SetActive(false);
            Singleton<PostMgr>.GetInst().LoadImage(info.m_ImgUrl, SetBookImage);

        }
    }

    private void SetBookImage(Sprite sprite)
    {
        m_BookImage.gameObject.SetActive(true);
        m_BookImage.sprite = sprite;
    }
}
