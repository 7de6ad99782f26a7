/*
 * Holds session state in one scene component reached through a static instance: the signed-in
 * user's record, the book, subject and knowledge currently open, order and reminder data, and the
 * sound toggle. Other code reads and writes its public fields directly.
 */
using UnityEngine;
using System.Collections.Generic;

public class CUserInfoManager : MonoBehaviour
{
	private bool loginStatus;
	public bool m_LoginStatus
	{
		get{return loginStatus;}
		// Assigns only when the value changes; with no side effects here, this behaves the same as
		// a plain assignment.
		set{
			if(loginStatus != value){
				loginStatus = value;
			}
		}
	}	
    public string m_CurrBookName = string.Empty;
    public string m_CurrSubjectName = string.Empty;
    public string m_CurrKnowledgeName = string.Empty;
    public string m_CurrKnowledgeVersion = string.Empty;
    public string m_nCurrKnowledgeType = string.Empty;
    public BookInfo m_CurrBookInfo = new BookInfo(); 

    public int m_CurrLID = 0;
    public int m_CurrKID = 0;
    //系统需要的声音训练专用
    public int m_CurrBID = 0;
    public int m_CurrSubjectID = 0;

    public List<ShopBookItem> m_DicBookInfo = new List<ShopBookItem>();//整整片储存的书籍数据

    public CUserInfo m_UserInfo = new CUserInfo();
    public CUserInfo m_TempUserInfo = new CUserInfo();
    public SettingXML m_Settinginfo = SettingXML.inst;
    List<CSubjectInfo> m_Subjects = new List<CSubjectInfo>();
    public List<CSubjectInfo> GetSubjects
    {
        get { return m_Subjects; }
    }

    private Dictionary<string, List<int>> m_SearchKeysMap = new Dictionary<string, List<int>>();
	private Dictionary<int, List<int>> m_SubjectBook = new Dictionary<int, List<int>>();
    public InitializeInfo m_InitializeInfo = new InitializeInfo();

    public OrderInfo m_OrderInfo = new OrderInfo();
    public OrderInfo m_OrderDetailInfo = new OrderInfo();

    public string m_LoadAppPath = string.Empty;

    public RemindInfo m_RemindInfo = new RemindInfo();

    public string m_LabelContent = string.Empty;

    public string m_BroadcastSportName = string.Empty;

    public bool isOrderEnterPay;
   
	public eRecordEnterKnowledgeType m_RecordEnterKnowledgeType;

    public bool m_IsFristFreePanelTipContent;

    #region 声音
    private bool isOpenVoice = true;
    public bool IsOpenVoice
    {
        get { return isOpenVoice;}
        set { isOpenVoice = value;}
    }
    #endregion

    public static CUserInfoManager instance;

    void Awake()
    {
        // The first component to wake becomes the instance, and later ones never replace it. The
        // instance stays null until some Awake has run.
        if (instance == null)
        {
            instance = this;
        }
    }

    public void SetUserInfo(CUserInfo Info)
    {
        // Replaces the reference rather than copying fields, so code still holding the previous
        // CUserInfo keeps seeing the old values.
        m_UserInfo = Info;
    }
}
