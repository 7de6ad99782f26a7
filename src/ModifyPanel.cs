/*
 * Edits one field group of the user profile at a time on a private deep copy of CUserInfoManager's
 * user info, and writes the copy back only after the server accepts it. InitModifyPanel fills the
 * inputs and shows the target object for the chosen OpenState. Save then sends the work to one of
 * three paths: password, phone, or a general info update. Province, city, school, grade and ID
 * pickers report choices through sync events 6010 to 6015, which write straight into the copy.
 * Changing the phone number first checks the number, then requests an SMS code, and runs a
 * 60-second countdown during which that code stays valid.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ModifyPanel : MonoBehaviour
{
    /// <summary>
    /// Working copy of the user info. Edits go here, and CUserInfoManager's copy is replaced only
    /// when a save succeeds.
    /// </summary>
    private CUserInfo m_Info = new CUserInfo();

    public Button btnBack;

    public Button btnSave;

    public CustomInputText inputName;

    public CustomInputText inputAccount;
    public CustomInputText inputMail;

    public CustomInputText inputClass;

    [Header("修改手机号码")]
    public CustomInputText inputNewPhone;

    public CustomInputText inputNewPhoneCode;

    public Button btnGetCode;

    /// <summary>
    /// Seconds left in the current code countdown, started from m_nTime.
    /// </summary>
    private int m_nCurrTime;

    [Header("修改密码")]
    public CustomInputText inputOldPass;

    public CustomInputText inputNewPass;

    public CustomInputText inputNewConPass;

    public MsgTip msgTip;

    [Header("修改学校")]
    public Text textProvince;

    public GameObject provinceListGo;

    public Text textCity;

    public CityController cityController;

    public CustomInputText inputSchool;

    public SchoolController schoolController;

    [Header("更改年级")]
    public GradeController gradeController;

    public Text textGrade;

    [Header("修改身份")]
    public IDController idController;

    public CustomInputText inputCode;

    public Text textID;


    [Header("---OPEN TARGET GO")]
    public List<GameObject> targetList = new List<GameObject>();

    [SerializeField]
    private OpenState nowState;

    public AccountPanel accountPanel;

    /// <summary>
    /// Length of the code countdown in seconds.
    /// </summary>
    private int m_nTime = 60;

    /// <summary>
    /// Number sent for checking whose reply is still pending.
    /// </summary>
    private string checkingPhone = string.Empty;

    /// <summary>
    /// Number that passed the check and received the current code; ChangePhone requires the field
    /// to still match it.
    /// </summary>
    private string validatePhone = string.Empty;

    /// <summary>
    /// Code returned by the server. It is cleared when the countdown ends or a new check succeeds,
    /// so an empty value means no usable code.
    /// </summary>
    private string validatePhoneCode = string.Empty;


    /// <summary>
    /// Activates the target whose name equals the given string and deactivates every other non-null
    /// target. With a name that matches nothing, all targets end up hidden.
    /// </summary>
    private void ContainsGo(string name)
    {
        foreach (var go in targetList)
        {
            if (go != null)
                go.SetActive(go.name.Equals(name));
        }
    }

    /// <summary>
    /// Reloads the working copy each time the panel opens, so edits left over from an earlier
    /// unsaved session are dropped.
    /// </summary>
    public void InitModifyPanel(OpenState openState)
    {
        inputNewPhone.characterLimit = 11;
        inputNewPhoneCode.characterLimit = 11;

        inputOldPass.characterLimit = 18;
        inputNewPass.characterLimit = 18;
        inputNewConPass.characterLimit = 18;
        inputCode.characterLimit = 10;

        // Deep copy, so picker edits never touch the live user info before a save succeeds.
        m_Info = Utils.DeepCopy(CUserInfoManager.instance.m_UserInfo);

        inputName.text = m_Info.StrName;
        inputAccount.text = m_Info.StrUserAccount;
        inputMail.text = m_Info.m_strMail;
        inputClass.text = m_Info.m_strClassName;
        SetText(m_Info.m_strPName, textProvince);
        SetText(m_Info.m_strCityName, textCity);
        inputSchool.text = m_Info.StrSchoolName;
        SetText(m_Info.m_strGrade, textGrade);
        inputCode.text = m_Info.m_strInvitation;
        SetText(m_Info.StrJobName, textID);
        // nowState also chooses the save path in Start's btnSave handler. An OpenState not listed
        // here leaves the targets as they were.
        nowState = openState;
        switch (nowState)
        {
            case OpenState.UPDATE_NAME:
                ContainsGo(OpenState.UPDATE_NAME.ToString());
                break;
            case OpenState.UPDATE_ACCOUNT:
                ContainsGo(OpenState.UPDATE_ACCOUNT.ToString());
                break;
            case OpenState.UPDATE_PHONE:
                ContainsGo(OpenState.UPDATE_PHONE.ToString());
                break;
            case OpenState.UPDATE_SCHOOL:
                ContainsGo(OpenState.UPDATE_SCHOOL.ToString());
                break;
            case OpenState.UPDATE_ID:
                ContainsGo(OpenState.UPDATE_ID.ToString());
                break;
            case OpenState.UPDATE_GRADE:
                ContainsGo(OpenState.UPDATE_GRADE.ToString());
                break;
            case OpenState.UPDATE_CLASS:
                ContainsGo(OpenState.UPDATE_CLASS.ToString());
                break;
            case OpenState.UPDATE_EMAIL:
                ContainsGo(OpenState.UPDATE_EMAIL.ToString());
                break;
            case OpenState.UPDATE_PASS:
                ContainsGo(OpenState.UPDATE_PASS.ToString());
                break;
            default: break;
        }
    }

    void Start()
    {
        // Hides every picker together with the panel, then asks AccountPanel to refresh its view.
        btnBack.onClick.AddListener(() =>
        {
            cityController.gameObject.SetActive(false);
            provinceListGo.SetActive(false);
            schoolController.gameObject.SetActive(false);
            gradeController.gameObject.SetActive(false);
            idController.gameObject.SetActive(false);
            this.gameObject.SetActive(false);
            if (accountPanel != null)
            {
                accountPanel.InitAccountPanel();
            }
        });

        // Password and phone use their own requests. The other states fall through to
        // ChangeUserInfo, including school, grade and ID, whose values the picker events have
        // already written into m_Info.
        btnSave.onClick.AddListener(()=> 
        {
            if (nowState == OpenState.UPDATE_PASS)
            {
                ChangePassword();
                return;
            }
            if (nowState == OpenState.UPDATE_PHONE)
            {
                ChangePhone();
                return;
            }
            ChangeUserInfo();
        });

        // The button is disabled only after the format check passes. The reply handlers enable it
        // again.
        btnGetCode.onClick.AddListener(() =>
        {
            string phone = inputNewPhone.text.Trim();
            if (!Utils.CheckPhone(phone))
            {
                OpenTip("请输入正确的手机号码");
                return;
            }
            btnGetCode.interactable = false;
            GetValidatePhoneAsync(phone);
        });

        // An empty school field hides the list. InitController runs on every change, and it
        // fetches only when the text is non-empty.
        inputSchool.onValueChanged.AddListener((string s)=> 
        {
            if (!schoolController.gameObject.activeSelf)
            {
                schoolController.gameObject.SetActive(true);
            }
            if (inputSchool.text.Length <= 0)
            {
                schoolController.gameObject.SetActive(false);
            }
            schoolController.InitController(inputSchool.text);
        });

        // Listeners added here are removed in OnDestroy with the same ids.
        EventManager.instance.getSyncListenEventManager.AddListener<ProvinceItem>(6010, ChangeProvince, false);
        EventManager.instance.getSyncListenEventManager.AddListener<CityItem>(6012, ChangeCity, false);
        EventManager.instance.getSyncListenEventManager.AddListener<SchoolItem>(6013, ChangeSchool, false);
        EventManager.instance.getSyncListenEventManager.AddListener<GradeSItem>(6014, ChangeGrade, false);
        EventManager.instance.getSyncListenEventManager.AddListener<IDItem>(6015, ChangeID, false);
    }

    /// <summary>
    /// Checks run in order: a code must have been received, the typed code must equal it, and the
    /// number field must still equal validatePhone. Example: a code is fetched for one number and
    /// the user then edits the number, so the third check fails and a new code is needed.
    /// </summary>
    private void ChangePhone()
    {
        if (string.IsNullOrEmpty(validatePhoneCode))
        {
            OpenTip("需要先获取验证码");
            return;
        }

        string validatePhoneCodeToSend = inputNewPhoneCode.text.Trim();
        if (string.IsNullOrEmpty(validatePhoneCodeToSend) || !this.validatePhoneCode.Equals(validatePhoneCodeToSend))
        {
            OpenTip("请输入正确的验证码");
            return;
        }

        // The raw field text is compared here, while the number was trimmed before it was stored
        // in validatePhone.
        string phoneToSend = inputNewPhone.text;
        if (!this.validatePhone.Equals(phoneToSend))
        {
            OpenTip("输入的手机已更改，请重新获取验证码");
            return;
        }
        // The code and number go out inside the user info update itself, not as a separate
        // request.
        m_Info.m_strCode = validatePhoneCode;
        m_Info.StrPhoneNumber = validatePhone;

        Singleton<PostMgr>.GetInst().UpdateUserInfo(m_Info, ResolverJsonSave);
    }

    /// <summary>
    /// Only name, account, class and email are checked for emptiness. Any other state sends m_Info
    /// unchanged by this method.
    /// </summary>
    private void ChangeUserInfo()
    {
        string result = string.Empty;
        string tempStr = string.Empty;
        switch (nowState)
        {
            case OpenState.UPDATE_NAME:
                tempStr = inputName.text.Trim();
                if (string.IsNullOrEmpty(tempStr))
                {
                    result = "名字不能为空";
                }
                else
                {
                    m_Info.StrName = tempStr;
                }
                break;
            case OpenState.UPDATE_ACCOUNT:
                tempStr = inputAccount.text.Trim();
                if (string.IsNullOrEmpty(tempStr))
                {
                    result = "账号不能为空";
                }
                else
                {
                    m_Info.StrUserAccount = tempStr;
                }
                break;
            case OpenState.UPDATE_CLASS:
                tempStr = inputClass.text.Trim();
                if (string.IsNullOrEmpty(tempStr))
                {
                    result = "班级不能为空";
                }
                else
                {
                    m_Info.m_strClassName = tempStr;
                }
                break;
            case OpenState.UPDATE_EMAIL:
                tempStr = inputMail.text.Trim();
                if (string.IsNullOrEmpty(tempStr))
                {
                    result = "邮箱不能为空";
                }
                else
                {
                    m_Info.m_strMail = tempStr;
                }
                break;
            default: break;
        }
        if (!string.IsNullOrEmpty(result))
        {
            OpenTip(result);
            return;
        }
        Singleton<PostMgr>.GetInst().UpdateUserInfo(m_Info, ResolverJsonSave);
    }

    /// <summary>
    /// Passes the province code to the city picker so the city list belongs to this province.
    /// </summary>
    private void ChangeProvince(ProvinceItem s)
    {
        textProvince.text = s.name;
        m_Info.m_strPCdoe = s.code;
        cityController.pCode = s.code;
        provinceListGo.SetActive(false);
    }

    /// <summary>
    /// Passes the city code on to the school picker, which uses it as pCode when it fetches.
    /// </summary>
    private void ChangeCity(CityItem s)
    {
        textCity.text = s.name;
        m_Info.m_strCityCdoe = s.code;
        schoolController.pCode = s.code;
        cityController.gameObject.SetActive(false);
    }

    /// <summary>
    /// Called on event 6013, which SchoolCell raises when a school row is clicked. Both id and name
    /// are stored.
    /// </summary>
    private void ChangeSchool(SchoolItem s)
    {
        inputSchool.text = s.name;
        m_Info.StrSchoolID = s.code;
        m_Info.StrSchoolName = s.name;
        schoolController.gameObject.SetActive(false);
    }

    private void ChangeGrade(GradeSItem s)
    {
        m_Info.m_strGrade = s.name;
        textGrade.text = s.name;
        gradeController.gameObject.SetActive(false);
    }

    private void ChangeID(IDItem s)
    {
        m_Info.StrJobID = s.code;
        m_Info.StrJobName = s.name;
        textID.text = s.name;
        idController.gameObject.SetActive(false);
    }

    /// <summary>
    /// Unregisters the listeners from Start so the event manager keeps no callbacks to this
    /// destroyed panel.
    /// </summary>
    private void OnDestroy()
    {
        EventManager.instance.getSyncListenEventManager.RemoveListener<ProvinceItem>(6010, ChangeProvince);
        EventManager.instance.getSyncListenEventManager.RemoveListener<CityItem>(6012, ChangeCity);
        EventManager.instance.getSyncListenEventManager.RemoveListener<SchoolItem>(6013, ChangeSchool);
        EventManager.instance.getSyncListenEventManager.RemoveListener<GradeSItem>(6014, ChangeGrade);
        EventManager.instance.getSyncListenEventManager.RemoveListener<IDItem>(6015, ChangeID);
    }

    #region 保存json
    /// <summary>
    /// On failure the working copy is reset from the live info, which throws away the edits. On
    /// success the live info gets a deep copy, so later edits to m_Info stay local until the next
    /// save.
    /// </summary>
    private void ResolverJsonSave(JsonData jsonData)
    {
        int result = int.Parse(jsonData["code"].ToString());
        if (result != 0)
        {
            m_Info = Utils.DeepCopy(CUserInfoManager.instance.m_UserInfo);
            OpenTip("保存失败");
            return;
        }
        Debug.Log(m_Info.StrJobName);
        CUserInfoManager.instance.m_UserInfo = Utils.DeepCopy(m_Info);
        OpenTip("修改成功");
    }
    #endregion

    private void OpenTip(string s)
    {
        msgTip.InitMsgTip(s);
        msgTip.gameObject.SetActive(true);
    }

    /// <summary>
    /// An empty value leaves the label's current text as it is.
    /// </summary>
    private void SetText(string s,Text _text)
    {
        if (s.Length > 0)
        {
            _text.text = s;
        }
    }

    #region 获取手机验证相关
    /// <summary>
    /// First step of getting a code: remembers the number sent so the reply handler can promote it.
    /// </summary>
    private void GetCheckPhone(string phone)
    {
        checkingPhone = phone;
        Singleton<PostMgr>.GetInst().GetCheckPhone(phone, ResolverCheckPhoneJson);
    }

    /// <summary>
    /// On success the checked number becomes validatePhone, any old code is discarded, and a
    /// running countdown is stopped before a new code is requested. On failure the button is
    /// enabled again and the server message is shown.
    /// </summary>
    private void ResolverCheckPhoneJson(JsonData json)
    {
        int result = int.Parse(json["code"].ToString());
        if (result != 0)
        {
            btnGetCode.interactable = true;
            string msg = json["msg"].ToString();
            OpenTip(msg);
            return;
        }
        validatePhone = checkingPhone;
        checkingPhone = string.Empty;

        validatePhoneCode = string.Empty;

        this.CancelInvoke("GetCodeAgain");

        Singleton<PostMgr>.GetInst().GetValidatePhoneAsync(validatePhone, "1", ResolverValidateCodeJson);
    }

    /// <summary>
    /// If a code is still held for this same number, no request is made.
    /// </summary>
    private void GetValidatePhoneAsync(string phone)
    {
        checkingPhone = string.Empty;
        if (!string.IsNullOrEmpty(validatePhoneCode) && !string.IsNullOrEmpty(validatePhone) && validatePhone.Equals(phone))
        {
            return;
        }
        GetCheckPhone(phone);
    }

    /// <summary>
    /// The button is enabled again whatever the result. On success the returned code is stored and
    /// a countdown starts, ticking immediately and then once a second.
    /// </summary>
    private void ResolverValidateCodeJson(JsonData json)
    {
        btnGetCode.interactable = true;
        int result = int.Parse(ObjectExt.ObjToString(json["code"], string.Empty));

        if (result != 0)
        {
            string msg = ObjectExt.ObjToString(json["msg"], string.Empty);
            OpenTip(msg);
            return;
        }
        string validateCode = json["data"].ToString();
        this.validatePhoneCode = validateCode;
        m_nCurrTime = m_nTime;
        this.InvokeRepeating("GetCodeAgain", 0, 1);
    }

    /// <summary>
    /// Counts down once per tick. Example: with m_nTime 60, the first tick shows 59 and about a
    /// minute later the count reaches 0. At 0 the code is cleared, so ChangePhone rejects it, and
    /// the button label is restored.
    /// </summary>
    private void GetCodeAgain()
    {
        m_nCurrTime--;
        if (m_nCurrTime <= 0)
        {
            btnGetCode.interactable = true;
            validatePhoneCode = string.Empty;
            btnGetCode.GetComponentInChildren<Text>().text = "获取验证码";
            this.CancelInvoke("GetCodeAgain");
        }
        else
        {
            btnGetCode.GetComponentInChildren<Text>().text = string.Format("{0}s后重新获取", m_nCurrTime);
        }
    }

    /// <summary>
    /// Each of the three fields must be non-empty and 6 to 18 characters after trimming. The input
    /// limits set in InitModifyPanel cap entry at 18.
    /// </summary>
    private void ChangePassword()
    {
        //判断原始密码
        string oldpass = inputOldPass.text.Trim();
        if (string.IsNullOrEmpty(oldpass))
        {
            OpenTip("原始密码不能为空！");
            return;
        }
        if (oldpass.Length < 6 || oldpass.Length > 18)
        {
            OpenTip("请输入6-18位长度的原始密码！");
            return;
        }
        string newpass = inputNewPass.text.Trim();
        if (string.IsNullOrEmpty(newpass))
        {
            OpenTip("新密码不能为空！");
            return;
        }
        if (newpass.Length < 6 || newpass.Length > 18)
        {
            OpenTip("请输入6-18位长度的新密码！");
            return;
        }
        string confrinnewpass = inputNewConPass.text.Trim();
        if (string.IsNullOrEmpty(confrinnewpass))
        {
            OpenTip("确认密码不能为空！");
            return;
        }
        if (confrinnewpass.Length < 6 || confrinnewpass.Length > 18)
        {
            OpenTip("请输入6-18位长度的确认密码！");
            return;
        }
        // The request uses the account name from the live user info, not the working copy.
        Singleton<PostMgr>.GetInst().GetChangePassword(CUserInfoManager.instance.m_UserInfo.StrUserName, oldpass, newpass, confrinnewpass, ResolverChangePasswordJson);
    }

    /// <summary>
    /// Shows the server's own message on failure. The user info is not changed either way.
    /// </summary>
    private void ResolverChangePasswordJson(JsonData json)
    {
        int result = int.Parse(json["code"].ToString());
        if (result != 0)
        {
            string msg = json["msg"].ToString();
            OpenTip(msg);
            return;
        }
        OpenTip("密码修改成功");
    }
    #endregion
}
