/// <summary>
/// 有关用户的信息类
/// </summary>

public class CUserInfo
{
    public float m_FreeDay;
    public bool m_IsFree;

    /// <summary>
    /// Both account IDs start empty rather than null, like most string fields in this class, so
    /// string comparisons on a fresh instance need no null check.
    /// </summary>
    public string m_realID = string.Empty; // 真实的web 账户、
    public string m_guID = string.Empty;  // 游客账户
    /// <summary>
    /// Reads and writes m_idCard01 directly, so this property and that public field are the same
    /// stored value.
    /// </summary>
    public string Str_idCard01 //头像文件路径
    {
        get { return m_idCard01; }
        set { m_idCard01 = value; }
    }

    string m_strUserID = string.Empty;
    public string StrUserID
    {
        get { return m_strUserID; }
        set { m_strUserID = value; }
    }
    string strUserName = string.Empty;

	public string StrPhoneNumber
	{
		get { return strPhoneNumber; }
		set { strPhoneNumber = value; }
	}
	public string StrSchoolID
	{
		get { return strSchoolID; }
		set { strSchoolID = value; }
	}
	public string StrJobID
	{
		get { return strJobID; }
		set { strJobID = value; }
	}
	public string StrSchoolName
	{
		get { return strSchoolName; }
		set { strSchoolName = value; }
	}
	public string StrJobName
	{
		get { return strJobName; }
		set { strJobName = value; }
	}
    string strName = string.Empty;
	string strUserAccount = string.Empty;
	string strPhoneNumber = string.Empty;
	/// <summary>
	/// Kept as text, not a number, so comparisons against it must use string values such as "1".
	/// </summary>
	string strSchoolID = "1";//0: 学校   1     老师
	string strSchoolName  = string.Empty;
	string strJobID = "0";//岗位ID 1：学科组长，2：普通老师
	string strJobName = string.Empty;
    public string StrUserName
    {
        get { return strUserName; }
        set { strUserName = value; }
    }
	public string StrUserAccount
	{
		get{ return strUserAccount;}
		set{ strUserAccount = value;}
	}
    public bool IsTeacher
    {
        get { return isTeacher; }
        set { isTeacher = false; }
    }
    public bool isCheckingTeacher;
    private bool isTeacher;
    public string StrName
    {
        get { return strName; }
        set { strName = value; }
    }  
    /// <summary>
    /// Unlike the string fields, these auto-properties start as null on a new instance, so readers
    /// must allow for null until they are first assigned.
    /// </summary>
    public string StrAddress { get; set; }  
    public bool IsValidatePhone { get; set; }  
    public string StrOpenCount { get; set; }  
    public string StrPicture { get; set; } 
          
    public string m_strMail = string.Empty;
    public string m_strCode = string.Empty;
    public string m_strInvitation = string.Empty;
    public string m_Token = string.Empty;

    public string m_strPCdoe = string.Empty;
    public string m_strPName = string.Empty;

    public string m_strCityCdoe = string.Empty;
    public string m_strCityName = string.Empty;

    public string m_strCCdoe = string.Empty;
    public string m_strDistrictCode = string.Empty;
    public string m_strDistrictName = string.Empty;

    public string m_strClassName = string.Empty;
    /// <summary>
    /// The grade ID starts at -1 alongside a prompt string as the grade name, so a new instance
    /// carries no chosen grade until both are set.
    /// </summary>
    public string m_strGradeID = "-1";
    public string m_strGradeName = "请选择年级";
    
    public string m_strFocusCateId = string.Empty;

    public string m_strGrade = string.Empty;       // 年级名称(旧版资料)
    public string m_strVipCode = string.Empty;     // 教师VIP码
    public string m_strCardURL = string.Empty;     // 证件照片地址
    public string m_teacherInviteCode = string.Empty; // 教师邀请码

    /// <summary>
    /// Backing value for Str_idCard01. Because it is public, it can also be set without going
    /// through the property.
    /// </summary>
    public string m_idCard01 = string.Empty;
    public string m_idCard02 = string.Empty;
    public string m_idCardUrl01 = string.Empty;
    public string m_idCardUrl02 = string.Empty;
}
