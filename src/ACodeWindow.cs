/*
 * Dialog that checks an invite code with the server and then uploads the pending registration
 * profile along with it. Editing the field clears the validated flag, and finishing an edit or
 * pressing Sure asks PostMgr to check the code; the reply either sets the flag or shows the tip.
 * Once the code is validated, Sure sends the manager's temporary user plus the code. ResolverJson
 * then copies the returned profile into that object, installs it as the current user, stores the
 * token, announces the change, opens ActivateTip and closes the window. Cancel discards the
 * temporary user.
 */
using EasyAR;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using LitJson;

public class ACodeWindow : MonoBehaviour
{
    public Button btnCancel;
    public Button btnSure;
    public InputField inputcode;
    public Text tip;
    /// <summary>
    /// True only after the server has accepted the current input text as a valid code; any edit
    /// clears it, and Sure uploads only while it is true.
    /// </summary>
    bool isSsu;
    /// <summary>
    /// Start replaces this with the manager's temporary user object itself, so ResolverJson fills
    /// that shared instance before installing it as the current user.
    /// </summary>
    private CUserInfo m_UserInfo = new CUserInfo();
    
    private void Start()
    {
        //按下回车
        inputcode.onEndEdit.AddListener((string _s) =>
        {
            CheckCode();
        });

        inputcode.onValueChanged.AddListener((string _s) =>
        {
            isSsu = false;
            HideTip();
        });
        btnCancel.onClick.AddListener(Cancel);
        btnSure.onClick.AddListener(Sure);

        m_UserInfo = CUserInfoManager.instance.m_TempUserInfo;

        // A user who already holds a code sees it read-only; Sure then just closes the window.
        if (CUserInfoManager.instance.m_UserInfo.m_strInvitation.Length > 0)
        {
            inputcode.text = CUserInfoManager.instance.m_UserInfo.m_strInvitation;
            inputcode.interactable = false;
        }
        else
        {
            inputcode.interactable = true;
        }
    }
    void HideTip()
    {
        if (tip.gameObject.activeSelf)
        {
            tip.gameObject.SetActive(false);
        }
    }
    void Cancel()
    {
        // Discards the pending profile by giving the manager a fresh temporary object, both after
        // a successful upload and on a plain cancel.
        CUserInfoManager.instance.m_TempUserInfo = new CUserInfo();
        Destroy(gameObject);
    }

    void Sure()
    {
        if (CUserInfoManager.instance.m_UserInfo.m_strInvitation.Length > 0)
        {
            Cancel();
            return;
        }
        // An unvalidated code only starts a validation request here; the user has to press Sure
        // again after the reply sets isSsu.
        if (!isSsu)
        {
            CheckCode();
            return;
        }
        
        // Sends the pending profile fields together with the entered code; ResolverJson handles
        // the reply.
        Singleton<PostMgr>.GetInst().UpdateUserInfo(m_UserInfo.StrUserID, m_UserInfo.StrPhoneNumber, m_UserInfo.StrName, m_UserInfo.StrUserAccount, m_UserInfo.StrUserName, m_UserInfo.m_strMail, m_UserInfo.m_strGrade, "cn", m_UserInfo.m_strPCdoe, m_UserInfo.m_strCityCdoe, m_UserInfo.m_strDistrictCode, m_UserInfo.StrSchoolName, m_UserInfo.m_strFocusCateId, m_UserInfo.m_strClassName, string.Empty, m_UserInfo.StrSchoolID, m_UserInfo.StrJobID, m_UserInfo.m_strCardURL, inputcode.text, string.Empty, ResolverJson);

    }

    void ResolverJson(JsonData json)
    {
        // int.Parse throws if the code field is missing or not numeric, because the fallback is an
        // empty string.
        int state = int.Parse(ObjectExt.ObjToString(json["code"], string.Empty));
        if (state != 0)
        {

            string _error = ObjectExt.ObjToString(json["msg"], string.Empty);
            CDebug.Log("ResolverJobList Error!" + _error);
            // On a rejected update the code is checked again, which refreshes isSsu and may show
            // the tip.
            CheckCode();
            return;
        }
        JsonData dataJson = json["data"];

        m_UserInfo.StrUserID = ObjectExt.ObjToString(dataJson["Id"], string.Empty);

        m_UserInfo.StrUserName = ObjectExt.ObjToString(dataJson["UserName"], string.Empty);
        m_UserInfo.StrName = ObjectExt.ObjToString(dataJson["Name"], string.Empty);
        m_UserInfo.StrPhoneNumber = ObjectExt.ObjToString(dataJson["Phone"], string.Empty);
        m_UserInfo.m_strMail = ObjectExt.ObjToString(dataJson["Email"], string.Empty);

        m_UserInfo.m_strInvitation = ObjectExt.ObjToString(dataJson["InviteCode"], string.Empty);
        m_UserInfo.StrJobName = ObjectExt.ObjToString(dataJson["Role"], string.Empty);
        m_UserInfo.StrJobID = ObjectExt.ObjToString(dataJson["RoleId"], string.Empty);
        m_UserInfo.StrSchoolName = ObjectExt.ObjToString(dataJson["SchoolName"], string.Empty);
        m_UserInfo.StrSchoolID = ObjectExt.ObjToString(dataJson["DepartmentId"], string.Empty);
        // bool.Parse accepts only true or false in any letter case, so an empty or missing
        // IsTeacher value throws here.
        m_UserInfo.IsTeacher = bool.Parse(ObjectExt.ObjToString(dataJson["IsTeacher"], string.Empty));
        if (m_UserInfo.IsTeacher)
        {
            // For non-teachers VipCode is not read and keeps whatever value the object already
            // had.
            m_UserInfo.m_strVipCode = ObjectExt.ObjToString(dataJson["VipCode"], string.Empty);
        }
        m_UserInfo.m_strCardURL = ObjectExt.ObjToString(dataJson["CardImgUrl"], string.Empty);


        m_UserInfo.m_teacherInviteCode = ObjectExt.ObjToString(dataJson["TeacherInviteCode"], string.Empty);

        m_UserInfo.m_strClassName = ObjectExt.ObjToString(dataJson["ClassName"], string.Empty);
        m_UserInfo.m_strGrade = ObjectExt.ObjToString(dataJson["Grade"], string.Empty);
        m_UserInfo.m_strFocusCateId = ObjectExt.ObjToString(dataJson["FocusCateId"], string.Empty);

        m_UserInfo.m_strPCdoe = ObjectExt.ObjToString(dataJson["PCode"], string.Empty);
        m_UserInfo.m_strPName = ObjectExt.ObjToString(dataJson["PName"], string.Empty);
        m_UserInfo.m_strCCdoe = ObjectExt.ObjToString(dataJson["CCode"], string.Empty);
        m_UserInfo.m_strCityName = ObjectExt.ObjToString(dataJson["CityName"], string.Empty);
        m_UserInfo.m_strCityCdoe = ObjectExt.ObjToString(dataJson["CityCode"], string.Empty);
        m_UserInfo.m_strDistrictCode = ObjectExt.ObjToString(dataJson["DistrictCode"], string.Empty);
        m_UserInfo.m_strDistrictName = ObjectExt.ObjToString(dataJson["DistrictName"], string.Empty);
        string token = ObjectExt.ObjToString(dataJson["Token"], string.Empty);
        m_UserInfo.m_Token = token;

        float m_leftDays = float.Parse(ObjectExt.ObjToString(dataJson["LeftDays"], string.Empty));
        // Remaining days are rounded up: 2.1 becomes 3, and 0 stays 0.
        m_UserInfo.m_FreeDay = (int)Math.Ceiling(m_leftDays);

        // Reads the manager's user before the assignment below, so it prints the previous user's
        // values.
        CDebug.Log("----------------------->" + CUserInfoManager.instance.m_UserInfo.IsTeacher + CUserInfoManager.instance.m_UserInfo.StrJobName);
        CUserInfoManager.instance.m_LoginStatus = true;
        CXMLInfoManager.instance.UpdateTokenXMLInfo(token);
        CUserInfoManager.instance.m_UserInfo = m_UserInfo;
        CUserInfoManager.instance.m_TempUserInfo = new CUserInfo();
        // The new user, token and login flag are all in place before listeners are told about
        // change 1002.
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(1002);
        MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("ActivateTip", UILAYER.MID);
        Cancel();
    }
    void CheckCode()
    {
        Singleton<PostMgr>.GetInst().GetValidInviteCode(inputcode.text, ResolverInviteCodeJson);
    }
    void ResolverInviteCodeJson(JsonData json)
    {
        int state = int.Parse(ObjectExt.ObjToString(json["code"], string.Empty));
        if (state != 0)
        {

            string _error = ObjectExt.ObjToString(json["msg"], string.Empty);
            // The tip stays visible until the next edit hides it.
            tip.text = "激活码不存在";
            tip.gameObject.SetActive(true);
            CDebug.Log("ResolverLearnCollection Error!" + _error);
            isSsu = false;
            return;
        }
        isSsu = true;
        string dataJson = ObjectExt.ObjToString(json["data"], string.Empty);
    }
}
