/*
 * Runs the dialog that changes the account's phone number. A number is checked locally when
 * editing ends and then by the server, a verification code is requested with a 60-second countdown
 * on the request button, and saving posts the whole current profile with the new number and the
 * code. Because the server phone check is asynchronous, m_isCanGetCode is false while it is
 * pending, and a get-code click made then is parked in m_GetCodeCallback, to be replayed or
 * dropped by ResolverCheckPhoneJson. A successful save rebuilds the user info from the response,
 * refreshes the user center, notifies listeners, shows the success panel and destroys the window
 * three seconds later.
 */
using LitJson;
using System;
using UnityEngine;
using UnityEngine.UI;

public class CChangePhoneNumberWindow : MonoBehaviour
{
    //更改
    public GameObject m_ChangeWidget;
    //成功
    public GameObject m_SucceedWidget;

    public Button m_btnClose;
    public Text m_lbPhoneTips;
    public Text m_lbCodeTips;
    
    public InputField m_InputFieldPhoneNumber;
    public InputField m_InputFieldCode;

    public Button m_btnSave;

    public Button m_btnReturn;
    public Button m_GetCode;
    public Text m_lbCodeButtonTips;

    private string m_strPhoneNumber = string.Empty;
    private string m_strCode = string.Empty;
    private string m_strTargetCode =  string.Empty;
    /// <summary>
    /// Length of the resend countdown in seconds, since GetCodeAgain runs once per second and
    /// lowers m_ncurrTime by one each time.
    /// </summary>
    private int m_nTime = 60;
    // 发送验证码到计时全局变量
    private int m_ncurrTime;
    /// <summary>
    /// False only from the end of a phone edit until the server check answers, and while false,
    /// code requests are parked instead of sent.
    /// </summary>
    private bool m_isCanGetCode = true;
    private bool m_isTruePhone;
    /// <summary>
    /// Holds at most one pending code request, and a later parked request overwrites an earlier
    /// one.
    /// </summary>
    private Action m_GetCodeCallback;

    /// <summary>
    /// Close and Return both destroy the window. Value-change handlers only hide tips, while
    /// end-edit handlers do the validation.
    /// </summary>
    void Start()
    {
        m_btnClose.onClick.AddListener(() => 
        {
            CloseWindow();
        });
        m_btnReturn.onClick.AddListener(() => 
        {
            CloseWindow();
        });
        m_btnSave.onClick.AddListener(() => 
        {
            SaveChangePhoneNumber();
        });
        m_GetCode.onClick.AddListener(() => 
        {
            OnClickGetCodeButtom();
        });
        m_InputFieldPhoneNumber.onValueChanged.AddListener((string a)=> { PhoneNumberInputChange(); });
        m_InputFieldCode.onValueChanged.AddListener((string a)=> { CodeChange(); });
        m_InputFieldPhoneNumber.onEndEdit.AddListener((string a)=> { PhoneNumberEndEdit(); });
        m_InputFieldCode.onEndEdit.AddListener((string a)=> {CodeEndEdit(); });
        m_ChangeWidget.gameObject.SetActive(true);
        m_SucceedWidget.gameObject.SetActive(false);
    }

    void OnClickGetCodeButtom()
    {
        // Checks only the length of the number stored by PhoneNumberEndEdit, which is cleared to
        // empty when the local check fails, so such numbers are rejected here too. For example, a
        // 10-digit entry fails and a valid 11-digit one passes.
        if(m_strPhoneNumber.Length != 11)
        {
            m_lbPhoneTips.gameObject.SetActive(true);
            m_lbPhoneTips.text = "请输入有效的手机号！";
            m_strPhoneNumber = string.Empty;
            return;
        }

        // The button stays disabled until an error response, a failed server phone check or the
        // end of the countdown turns it back on.
        m_GetCode.interactable = false;
        m_ncurrTime = m_nTime;
        GetValidatePhoneAsync(m_strPhoneNumber);
    }
    private void SaveChangePhoneNumber()
    {
        // Save needs only non-empty fields. The code goes to the server as entered, because
        // CodeEndEdit's comparison only shows a tip.
        if (m_strPhoneNumber.Length <= 0) {
            m_lbPhoneTips.gameObject.SetActive(true);
            m_lbPhoneTips.text = "手机号不能为空！";
            return;
        }
        if (m_strCode.Length <= 0) {
            m_lbCodeTips.gameObject.SetActive(true);
            m_lbCodeTips.text = "验证码不能为空！";
            return;
        }
        // Re-enabled by ResolverSaveChangePhoneNumber, so a second save cannot be sent while one
        // is in flight.
        m_btnSave.interactable = false;
        CUserInfo userInfo = CUserInfoManager.instance.m_UserInfo;

        string strJobID = userInfo.StrJobID;
        string strSchoolID = userInfo.StrSchoolID;
        string strSchoolName = userInfo.StrSchoolName;

        string mail = userInfo.m_strMail;
        string cardUrl = userInfo.m_strCardURL;
        string strInvitation = userInfo.m_strInvitation;
        // Every profile field is copied from the current user info except the new number, which is
        // passed in two positions, the fixed "cn" value, an empty string argument and the entered
        // code before the callback.
        Singleton<PostMgr>.GetInst().UpdateUserInfo(userInfo.StrUserID,
                                                    m_strPhoneNumber,
                                                    userInfo.StrName,
                                                    userInfo.StrUserAccount,
                                                    m_strPhoneNumber,
                                                    userInfo.m_strMail,
                                                    userInfo.m_strGrade,
                                                    "cn",
                                                    userInfo.m_strPCdoe,
                                                    userInfo.m_strCityCdoe,
                                                    userInfo.m_strDistrictCode,
                                                    strSchoolName,
                                                    userInfo.m_strFocusCateId,
                                                    userInfo.m_strClassName,
                                                    string.Empty,
                                                    strSchoolID,
                                                    strJobID,
                                                    cardUrl,
                                                    strInvitation,
                                                    m_strCode,
                                                    ResolverSaveChangePhoneNumber);
    }

    /// <summary>
    /// A non-zero code means failure: the error is logged, the user center is redrawn from the
    /// unchanged info and the get-code button is freed.
    /// </summary>
    private void ResolverSaveChangePhoneNumber(JsonData json)
    {
        m_btnSave.interactable = true;
        int code = int.Parse(json["code"].ObjToString());
        if (0 != code)
        {
            string strMassage = json["msg"].ObjToString();
            CDebug.Log("ResolverJobList Error!" + strMassage);
            CHomePageWindow.instance.m_UserInfoCenterWidget.InitUserInfoCenterWidget(CUserInfoCenterWidget.UserInfoCenterWidgetInfo.UserInfo);
            m_GetCode.interactable = true;
            return;
        }

        JsonData data = json["data"];
        // A new CUserInfo replaces the manager's object, so any field not read from the response
        // keeps whatever the CUserInfo constructor gives it.
        CUserInfo userInfo = new CUserInfo();
        userInfo.StrUserID = data["Id"].ObjToString();
        userInfo.StrUserName = data["UserName"].ObjToString();
        userInfo.StrName = data["Name"].ObjToString();
        userInfo.StrPhoneNumber = data["Phone"].ObjToString();
        userInfo.m_strMail = data["Email"].ObjToString();
        userInfo.m_strInvitation = data["InviteCode"].ObjToString();
        userInfo.StrJobName = data["Role"].ObjToString();
        userInfo.StrJobID = data["RoleId"].ObjToString();
        userInfo.StrSchoolName = data["SchoolName"].ObjToString();
        userInfo.StrSchoolID = data["DepartmentId"].ObjToString();

        // bool.Parse accepts only "True" or "False" text, in any case, and throws on anything
        // else.
        userInfo.IsTeacher = bool.Parse(data["IsTeacher"].ObjToString());

        // VipCode is read only for teachers.
        if (userInfo.IsTeacher)
        {
            userInfo.m_strVipCode = data["VipCode"].ObjToString();
        }
        userInfo.m_strCardURL = data["CardImgUrl"].ObjToString();
        userInfo.m_teacherInviteCode = data["TeacherInviteCode"].ObjToString();

        userInfo.m_strClassName = data["ClassName"].ObjToString();
        userInfo.m_strGrade = data["Grade"].ObjToString();
        userInfo.m_strFocusCateId = data["FocusCateId"].ObjToString();

        userInfo.m_strPCdoe = data["PCode"].ObjToString();
        userInfo.m_strPName = data["PName"].ObjToString();
        userInfo.m_strCCdoe = data["CCode"].ObjToString();
        userInfo.m_strCityName = data["CityName"].ObjToString();
        userInfo.m_strCityCdoe = data["CityCode"].ObjToString();
        userInfo.m_strDistrictCode = data["DistrictCode"].ObjToString();
        userInfo.m_strDistrictName = data["DistrictName"].ObjToString();

        string strToken = data["Token"].ObjToString();
        userInfo.m_Token = strToken;
        // 试听天数
        float freeDay = float.Parse(data["LeftDays"].ObjToString());
        // Partial days round up, so 2.3 becomes 3 and 0 stays 0.
        userInfo.m_FreeDay = (int)Math.Ceiling(freeDay);

        CUserInfoManager.instance.m_UserInfo = userInfo;
      
        CUserInfoManager.instance.m_LoginStatus = true;

        // Persists the new token so later sessions use it.
        CXMLInfoManager.instance.UpdateTokenXMLInfo(strToken);
        var widget = CHomePageWindow.instance.m_UserInfoCenterWidget;
        widget.InitUserInfoCenterWidget(CUserInfoCenterWidget.UserInfoCenterWidgetInfo.UserInfo);

        // Tells other listeners that the user info changed, so they can refresh.
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange((int)SyncListenEventManager.ListenEvnetType.ET_ChangeInfoSaveChange);

        m_ChangeWidget.gameObject.SetActive(false);
        m_SucceedWidget.gameObject.SetActive(true);
        CHomePageWindow.instance.m_UserInfoCenterWidget.InitUserInfoCenterWidget(CUserInfoCenterWidget.UserInfoCenterWidgetInfo.UserInfo);

        // Invoke looks the method up by name, so this string must match CloseWindow for the
        // auto-close to happen.
        Invoke("CloseWindow", 3);
    }

    /// <summary>
    /// Any edit to the number hides the old tip and lets code requests go straight through again.
    /// </summary>
    private void PhoneNumberInputChange()
    {
        m_lbPhoneTips.gameObject.SetActive(false);
        m_isCanGetCode = true;
    }

    /// <summary>
    /// Blocks code requests until the server check answers. A non-empty message from
    /// Utils.ChecckPhone means the number failed the local check, so the stored number is cleared
    /// and requests are unblocked.
    /// </summary>
    private void PhoneNumberEndEdit()
    {
        m_isCanGetCode = false;
        m_strPhoneNumber = m_InputFieldPhoneNumber.text;
        string PhoneNumberMessage = Utils.ChecckPhone(m_strPhoneNumber);
        if(PhoneNumberMessage.Length > 0)
        {
            m_lbPhoneTips.gameObject.SetActive(true);
            m_lbPhoneTips.text = PhoneNumberMessage;
            m_strPhoneNumber = string.Empty;
            m_isCanGetCode = true;
            return;
        }
        m_lbPhoneTips.gameObject.SetActive(false);

        // The server check answers in ResolverCheckPhoneJson, which settles any parked code
        // request.
        Singleton<PostMgr>.GetInst().GetCheckPhone(m_strPhoneNumber, ResolverCheckPhoneJson);
    }

    private void ResolverCheckPhoneJson(JsonData json)
    {
        int code = int.Parse(json["code"].ToString());
        if (0 != code)
        {
            string strMassage = json["msg"].ToString();
            m_lbPhoneTips.gameObject.SetActive(true);
            m_lbPhoneTips.text = strMassage;
            Debug.Log("注册提示---------------------->" + strMassage);
            m_isTruePhone = false;
            m_isCanGetCode = true;
            // A get-code click that waited on this check is dropped, and its button freed.
            if (m_GetCodeCallback != null)
            {
                m_GetCodeCallback = null;
                m_GetCode.interactable = true;
            }
            return;
        }
        // Success unblocks requests, and a parked click is replayed now that m_isCanGetCode is
        // true.
        m_isTruePhone = true;
        m_isCanGetCode = true;

        if (m_GetCodeCallback != null)
        {
            // The replayed call uses the number captured when the button was clicked.
            m_GetCodeCallback();
            m_GetCodeCallback = null;
        }
    }
    private void CodeChange()
    {
        m_lbCodeTips.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only shows or hides tips, and neither the result nor the mismatch blocks saving.
    /// </summary>
    private void CodeEndEdit()
    {

        m_strCode = m_InputFieldCode.text;
        if (m_strCode.Length <= 0)
        {
            m_lbCodeTips.gameObject.SetActive(true);
            m_lbCodeTips.text = "验证码不能为空！";
            return;
        }
        //输入验证码不正确--提示
        if (m_strTargetCode.CompareTo(m_strCode) != 0)
        {
            m_lbCodeTips.gameObject.SetActive(true);
            m_lbCodeTips.text = "请输入正确的验证码！";
            return;
        }
        
        m_lbCodeTips.gameObject.SetActive(false);
    }

    /// <summary>
    /// 获取验证码
    /// </summary>
    /// <param name="phone">手机号</param>
    private void GetValidatePhoneAsync(string phone)
    {
        // While a phone check is pending, the request is wrapped in a closure and replayed by
        // ResolverCheckPhoneJson.
        if (!m_isCanGetCode)
        {
            m_GetCodeCallback = () => {
                GetValidatePhoneAsync(phone);
            };
            return;
        }
        m_GetCode.interactable = false;
        Singleton<PostMgr>.GetInst().GetValidatePhoneAsync(phone, "1", ResolverJson);
    }

    /// <summary>
    /// An error frees the button at once. Success stores the received code here and in the user
    /// info, then starts the countdown.
    /// </summary>
    private void ResolverJson(JsonData json)
    {
        int code = int.Parse(json["code"].ToString());
        if (0 != code)
        {
            string strMassage = json["msg"].ToString();
            Debug.Log("Error!" + strMassage);

            m_GetCode.interactable = true;
            return;
        }

        string strValidatePhone = json["data"].ToString();
        m_strTargetCode = strValidatePhone;
        m_strCode = m_InputFieldCode.text;

        m_ncurrTime = m_nTime;
        CUserInfoManager.instance.m_UserInfo.m_strCode = m_strTargetCode;
        // With a zero delay the first tick runs at once. From 60 the label reads "59s" first, and
        // the 60th tick, about 59 seconds later, reaches 0 and frees the button.
        InvokeRepeating("GetCodeAgain", 0, 1);
    }

    private void GetCodeAgain()
    {
        m_ncurrTime--;
        if (m_ncurrTime <= 0)
        {
            m_GetCode.interactable = true;
            m_lbCodeButtonTips.text = "获取验证码";
            StopCoroutine("GetCodeAgain");
            // CancelInvoke ends the one-second repetition started in ResolverJson.
            CancelInvoke("GetCodeAgain");
        }
        else
        {
            m_lbCodeButtonTips.text = string.Format("{0}s后重新获取", m_ncurrTime);
        }
    }

    /// <summary>
    /// Destroys the whole window. It is reached from both close buttons and from the delayed Invoke
    /// after a save.
    /// </summary>
    private void CloseWindow()
    {
        if (gameObject != null)
        {
            Destroy(gameObject);
        }
    }
}
