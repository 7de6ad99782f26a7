/*
 * Lets the user change the display name of their account. Start fills the input from the shared
 * user record in CUserInfoManager. Save sends the whole stored profile back through
 * PostMgr.UpdateUserInfo with only the name taken from the field, and ResolverJson writes the
 * server's reply into that same shared record. On success it stores the returned token, redraws
 * the user-centre widget, raises the user-info-updated event and closes the panel. On a non-zero
 * code it only redraws the widget and the panel stays open.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
public class ModifyUserName : MonoBehaviour {

    public Button btnSave;
    public Button btnCancel;
    public Text tip;
    public InputField userNameIF;
    /// <summary>
    /// Start replaces this fresh object with the shared instance, so later writes change the record
    /// the other widgets read.
    /// </summary>
    CUserInfo m_UserInfo = new CUserInfo();
    private bool isCanSave = false;
    private string m_strUserName = string.Empty;
    void Start () {
        // Any keystroke hides the validation tip, so an old error goes away as soon as the user
        // types again.
        userNameIF.onValueChanged.AddListener((a)=> { OnValueUser();});
        userNameIF.onEndEdit.AddListener((a) => { OnEditUser();});
        userNameIF.text = CUserInfoManager.instance.m_UserInfo.StrName;
        m_UserInfo = CUserInfoManager.instance.m_UserInfo;
        btnSave.onClick.AddListener(Save);
        btnCancel.onClick.AddListener(Cancel);
	}

    private void OnValueUser()
    {
        if (tip.gameObject.activeSelf)
        {
            tip.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Runs when editing ends and is also called by Save. It keeps the text, and for an empty field
    /// it shows the empty-account tip; otherwise it does nothing.
    /// </summary>
    private void OnEditUser()
    {
        m_strUserName = userNameIF.text;
        if (m_strUserName.Length <= 0)
        {
            tip.gameObject.SetActive(true);
            tip.text = "账号不能为空！";
            return;
        }

    }
    private void Save()
    {
        // An empty name never reaches the server: OnEditUser shows the tip and the save stops
        // here.
        if(userNameIF.text.Length <= 0)
        {
            OnEditUser();
            return;
        }
        string strJobID = m_UserInfo.StrJobID;
        string strSchool = m_UserInfo.StrSchoolID;
        string strSchoolName = m_UserInfo.StrSchoolName;
        string strMail = m_UserInfo.m_strMail;
        string USerCardURL = m_UserInfo.m_strCardURL;
        string strInvitation = m_UserInfo.m_strInvitation;
        // Every argument except the new name comes from the stored profile, so the request sends
        // the current values back unchanged. The school ID fills two positions and "cn" is a fixed
        // argument.
        Singleton<PostMgr>.GetInst().UpdateUserInfo(m_UserInfo.StrUserID, m_UserInfo.StrPhoneNumber, userNameIF.text, m_UserInfo.StrUserAccount, m_UserInfo.StrUserName, m_UserInfo.m_strMail, m_UserInfo.m_strGrade, "cn", m_UserInfo.m_strPCdoe, m_UserInfo.m_strCityCdoe, m_UserInfo.m_strDistrictCode, strSchool, m_UserInfo.m_strFocusCateId, m_UserInfo.m_strClassName, string.Empty, strSchool, strJobID, USerCardURL,strInvitation, string.Empty,ResolverJson);
    }
    private void Cancel()
    {
        Destroy(this.gameObject);
    }
    private void ResolverJson(JsonData json)
    {
        // The code is parsed as an integer, and any non-zero value is handled as failure.
        int code = int.Parse(json["code"].ObjToString(string.Empty));
        if (code != 0)
        {
            string strError = json["msg"].ObjToString(string.Empty);
            CDebug.Log("ResolverJobList Error!" + strError);
            CHomePageWindow.instance.m_UserInfoCenterWidget.InitUserInfoCenterWidget(CUserInfoCenterWidget.UserInfoCenterWidgetInfo.UserInfo);
            return;
        }
        JsonData data = json["data"];
        // Reloads the shared record so each field below lands on the same object the rest of the
        // app reads.
        m_UserInfo = CUserInfoManager.instance.m_UserInfo;
        m_UserInfo.StrUserID = data["Id"].ObjToString(string.Empty);
        m_UserInfo.StrUserName = data["UserName"].ObjToString(string.Empty);
        m_UserInfo.StrName = data["Name"].ObjToString(string.Empty);
        m_UserInfo.StrPhoneNumber = data["Phone"].ObjToString(string.Empty);
        m_UserInfo.m_strMail = data["Email"].ObjToString(string.Empty);
        m_UserInfo.m_strInvitation = data["InviteCode"].ObjToString(string.Empty);
        m_UserInfo.StrJobName = data["Role"].ObjToString(string.Empty);
        m_UserInfo.StrJobID = data["RoleId"].ObjToString(string.Empty);
        m_UserInfo.StrSchoolName = data["SchoolName"].ObjToString(string.Empty);
        m_UserInfo.StrSchoolID = data["DepartmentId"].ObjToString(string.Empty);
        // bool.Parse accepts only "True" or "False", ignoring case; any other text throws.
        m_UserInfo.IsTeacher = bool.Parse(data["IsTeacher"].ObjToString(""));
        // VipCode is read only for teachers, so for other users the value already in the record
        // stays as it was.
        if (m_UserInfo.IsTeacher)
        {
            m_UserInfo.m_strVipCode = data["VipCode"].ObjToString(string.Empty);
        }
        m_UserInfo.m_strCardURL = data["CardImgUrl"].ObjToString(string.Empty);
        m_UserInfo.m_teacherInviteCode = data["TeacherInviteCode"].ObjToString(string.Empty);
        m_UserInfo.m_strClassName = data["ClassName"].ObjToString(string.Empty);
        m_UserInfo.m_strGrade = data["Grade"].ObjToString(string.Empty);
        m_UserInfo.m_strFocusCateId = data["FocusCateId"].ObjToString("");
        m_UserInfo.m_strPCdoe = data["PCode"].ObjToString("");
        m_UserInfo.m_strPName = data["PName"].ObjToString("");
        m_UserInfo.m_strCCdoe = data["CCode"].ObjToString("");
        m_UserInfo.m_strCityName = data["CityName"].ObjToString("");
        m_UserInfo.m_strCityCdoe = data["CityCode"].ObjToString("");
        m_UserInfo.m_strDistrictCode = data["DistrictCode"].ObjToString("");
        m_UserInfo.m_strDistrictName = data["DistrictName"].ObjToString("");
       
        // The new token is persisted through CXMLInfoManager and the login flag is set before the
        // UI is refreshed.
        string token = data["Token"].ObjToString(string.Empty);
        CUserInfoManager.instance.m_LoginStatus = true;
        CXMLInfoManager.instance.UpdateTokenXMLInfo(token);
        CHomePageWindow.instance.m_UserInfoCenterWidget.InitUserInfoCenterWidget(CUserInfoCenterWidget.UserInfoCenterWidgetInfo.UserInfo);
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange((int)eEventsInHomePage.EVENT_UPDATE_USER_INFO);
        // Destroys this panel, closing it after a successful update.
        Cancel();
    }
    /// <summary>
    /// Puts the server's message in the tip when the code is non-zero; otherwise it sets isCanSave.
    /// </summary>
    private void ResolverCheckUserNameJson(JsonData json)
    {
        int code = int.Parse(json["code"].ObjToString(string.Empty));
        if (code != 0)
        {
            tip.gameObject.SetActive(true);
            string strError = json["msg"].ObjToString(string.Empty);
            tip.text = strError;
            CDebug.LogError("ResolverCheckUserNameJson Error!" + strError);
            return;
        }
        isCanSave = true;
    }

}
