/*
 * Collects a new user's profile from input fields, dropdowns and subject toggles, checks each
 * field when editing ends, and sends the profile to a web service. Start wires each field's
 * end-edit event to a check that sets a pass flag and shows or hides its tip text. The account and
 * invite-code checks finish later, in their response callbacks. InitRegisterTwo must run before
 * each use: it clears all state, re-hooks the dropdown choose callbacks and stores the callback
 * that ResolverJson calls once the server accepts the profile. Teachers may also pick an image
 * file, which is loaded and uploaded to get a card URL that goes with the profile.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class RegisterTwo : MonoBehaviour
{
    public InputField userAccountIF;
    public InputField userNameIF;
    public InputField schoolNameIF;
    public InputField classIF;
    public InputField emailIF;
    public InputField inviteCodeIF;
    public InputField workUnitIF;
    public InputField imgURLIF;
    public Button btnWhatISInviteCode;
    public Button btnWhatISInviteCodeTips;
    public Button btnWhyPutID;
    public Button btnWhyPutIDTips;
    public Button btnSaveInfo;
    public Button btnSelectFile;
    public Text tipUserAccount;
    public Text tipUserName;
    public Text tipProvince;
    public Text tipCity;
    public Text tipWorkUnit;
    public Text tipID;
    public Text tipGrade;
    public Text tipClass;
    public Text tipInviteCode;
    public Toggle toggleScience;
    public Toggle toggleChemisty;
    public Toggle togglePhysics;
    public Toggle toggleHistory;
    public Toggle toggleGeography;
    public Toggle toggleSports;
    public ProvinceDropdown m_ProvinceDropdown;
    public CityDropdown m_CityDropdown;
    public JobDropdown m_JobDropdown;
    public GreadeDropdown m_GradeDropdown;
    public SearchSchool m_SearchSchool;
    public GameObject inviteCodeGo;
    public GameObject selectFileCodeGo;
    /// <summary>
    /// Texture loaded from the picked file and handed to the card upload.
    /// </summary>
    private Texture2D m_TempImage;
    /// <summary>
    /// Set true only after a card upload succeeds; ResolverJson passes it to the next-step callback
    /// for teachers.
    /// </summary>
    private bool m_isTeacherCardURL;
    private bool m_isOpenWhyWhyIDCardButton;
    /// <summary>
    /// Cleared at the start of every invite edit and set true only by a successful remote invite
    /// check.
    /// </summary>
    private bool m_isTeacherInviteCode;
    private bool m_isOpenWhyInviteButton;
    /// <summary>
    /// Stored by InitRegisterTwo and called by ResolverJson after the server accepts the profile.
    /// </summary>
    private Action<bool> NextCallback;
    private CUserInfo m_UserInfo;
    /// <summary>
    /// Pass flags set by the field checks and dropdown choices; CheckPass needs account, name,
    /// class, province, city, job and grade all true.
    /// </summary>
    private bool isSucess;
    private bool isAccoutPass;
    private bool isNamePass;
    private bool isUnitPass;
    private bool isClassPass;
    private bool isProvincePass;
    private bool isCityPass;
    private bool isJobIDPass;
    private bool isGradePass;
    private string strUserAccount = string.Empty;
    private string SuName = string.Empty;
    private string strSchoolName = string.Empty;
    private string strClass = string.Empty;
    private string strEmail = string.Empty;
    private string strInviteCode = string.Empty;
    /// <summary>
    /// Comma-terminated subject tokens built by the toggles, e.g. "51,60," with two toggles on;
    /// SaveInfo strips the trailing comma before sending.
    /// </summary>
    private string strSubjectID = string.Empty;
    /// <summary>
    /// Image URL returned by the card upload, sent with the profile.
    /// </summary>
    private string m_UserCardURL = string.Empty;
    /// <summary>
    /// Path of the picked image file; while it is non-empty, an empty invite code shows no tip.
    /// </summary>
    private string strLoadPath = string.Empty;
    private string strpassword = string.Empty;
    private string strProvinceCode = string.Empty;
    private string strCityCode = string.Empty;
    private string StrJobID = string.Empty;

    /// <summary>
    /// An empty account fails at once. Otherwise the account goes to a remote check, and
    /// isAccoutPass keeps its old value until ResolverCheckUserAccountJson sets it.
    /// </summary>
    private void UserAcoounIFOnEdit()
    {
        strUserAccount = userAccountIF.text;
        if (strUserAccount.Length <= 0)
        {
            tipUserAccount.gameObject.SetActive(true);
            tipUserAccount.text = "账号不能为空!";
            isAccoutPass = false;
            return;
        }
        Singleton<PostMgr>.GetInst().CheckUserName(strUserAccount, ResolverCheckUserAccountJson);
    }

    /// <summary>
    /// A name of only whitespace fails, but a name that passes is stored untrimmed.
    /// </summary>
    private void NameOnEdit()
    {
        if (userNameIF.text.Trim().Length <= 0)
        {
            tipUserName.gameObject.SetActive(true);
            tipUserName.text = "请输入您的姓名!";
            isNamePass = false;
            return;
        }
        SuName = userNameIF.text;
        isNamePass = true;
    }

    /// <summary>
    /// Only shows the tip or stores the text; it sets no pass flag, so CheckPass does not depend on
    /// it.
    /// </summary>
    private void WorkUnitIFOnEdit()
    {
        if (workUnitIF.text.Trim().Length <= 0)
        {
            tipWorkUnit.gameObject.SetActive(true);
            tipWorkUnit.text = "请输入您的单位名称!";
            return;
        }
        strSchoolName = workUnitIF.text;
    }

    /// <summary>
    /// Same pattern as NameOnEdit: whitespace-only fails, otherwise the untrimmed text is stored
    /// and isClassPass is set.
    /// </summary>
    private void ClassOnEdit()
    {
        if (classIF.text.Trim().Length <= 0)
        {
            tipClass.gameObject.SetActive(true);
            tipClass.text = "请输入您的班级!";
            isClassPass = false;
            return;
        }
        strClass = classIF.text;
        isClassPass = true;
    }

    /// <summary>
    /// Clearing the flag first means an earlier successful check never outlives a new edit.
    /// </summary>
    private void InviteOnEdit()
    {
        m_isTeacherInviteCode = false;
        strInviteCode = inviteCodeIF.text;
        // An empty code shows the tip only for teachers, and only when no image file has been
        // picked, since either one is enough.
        if (strInviteCode.Trim().Length <= 0)
        {
            tipInviteCode.gameObject.SetActive(m_JobDropdown.m_isTeacher);
            if (strLoadPath.Length > 0)
            {
                tipInviteCode.gameObject.SetActive(false);
            }
            tipInviteCode.text = "请输入邀请码或上传证件，二选一即可!";
            m_isTeacherInviteCode = false;
        }
        else
        {
            tipInviteCode.gameObject.SetActive(false);
            Singleton<PostMgr>.GetInst().GetValidInviteCode(strInviteCode, ResolverInviteCodeJson);
        }
    }

    private void Start()
    {
        // Each field hides its tip while the user types and runs its check when editing ends, so a
        // tip reflects only the last finished edit.
        userAccountIF.onValueChanged.AddListener(value => tipUserAccount.gameObject.SetActive(false));
        userAccountIF.onEndEdit.AddListener(value => UserAcoounIFOnEdit());
        userNameIF.onValueChanged.AddListener(value => tipUserName.gameObject.SetActive(false));
        userNameIF.onEndEdit.AddListener(value => NameOnEdit());
        workUnitIF.onValueChanged.AddListener(value => tipWorkUnit.gameObject.SetActive(false));
        workUnitIF.onEndEdit.AddListener(value => WorkUnitIFOnEdit());
        classIF.onValueChanged.AddListener(value => tipClass.gameObject.SetActive(false));
        classIF.onEndEdit.AddListener(value => ClassOnEdit());
        inviteCodeIF.onValueChanged.AddListener(value => tipInviteCode.gameObject.SetActive(false));
        inviteCodeIF.onEndEdit.AddListener(value => InviteOnEdit());
        emailIF.onEndEdit.AddListener(value => strEmail = emailIF.text);

        // Each info button toggles its tips button; clicking a tips button raises event 1104 with
        // the question to show.
        btnWhatISInviteCode.onClick.AddListener(() =>
        {
            m_isOpenWhyInviteButton = !m_isOpenWhyInviteButton;
            btnWhatISInviteCodeTips.gameObject.SetActive(m_isOpenWhyInviteButton);
        });
        btnWhatISInviteCodeTips.onClick.AddListener(() =>
        {
            EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<HelpWidget.HelpWidgetQuestionInfo>(CKEventId.GAME_MESSAGE_HELPWIDGET_WIDGET_INIT, HelpWidget.HelpWidgetQuestionInfo.WhatIsCode);
        });
        btnWhyPutID.onClick.AddListener(() =>
        {
            m_isOpenWhyWhyIDCardButton = !m_isOpenWhyWhyIDCardButton;
            btnWhyPutIDTips.gameObject.SetActive(m_isOpenWhyWhyIDCardButton);
        });
        btnWhyPutIDTips.onClick.AddListener(() =>
        {
            EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<HelpWidget.HelpWidgetQuestionInfo>(CKEventId.GAME_MESSAGE_HELPWIDGET_WIDGET_INIT, HelpWidget.HelpWidgetQuestionInfo.WhyUpLoadCard);
        });
        // A picked file satisfies the teacher requirement, so any invite-code tip is hidden before
        // the dialog opens.
        btnSelectFile.onClick.AddListener(() =>
        {
            if (tipInviteCode.gameObject.activeSelf)
            {
                tipInviteCode.gameObject.SetActive(false);
            }
            OnClickOpenLoad();
        });
        btnSaveInfo.onClick.AddListener(() => SaveInfo());

        userAccountIF.gameObject.AddComponent<ChangeCursor>();
        userNameIF.gameObject.AddComponent<ChangeCursor>();
        schoolNameIF.gameObject.AddComponent<ChangeCursor>();
        classIF.gameObject.AddComponent<ChangeCursor>();
        emailIF.gameObject.AddComponent<ChangeCursor>();
        inviteCodeIF.gameObject.AddComponent<ChangeCursor>();

        // Each toggle adds or removes its own subject token in strSubjectID.
        toggleScience.onValueChanged.AddListener(isOn => ToggleScience(isOn));
        toggleChemisty.onValueChanged.AddListener(isOn => TogglgChemisty(isOn));
        togglePhysics.onValueChanged.AddListener(isOn => TogglePhysics(isOn));
        toggleHistory.onValueChanged.AddListener(isOn => ToggleHistory(isOn));
        toggleGeography.onValueChanged.AddListener(isOn => ToggleGeography(isOn));
        toggleSports.onValueChanged.AddListener(isOn => ToggleSports(isOn));
    }

    /// <summary>
    /// Adds the token only once, so repeated on events can't duplicate it; turning off removes it
    /// wherever it sits, e.g. "51,60," becomes "60,".
    /// </summary>
    private void ToggleScience(bool value)
    {
        if (value)
        {
            if (!strSubjectID.Contains("51,"))
            {
                strSubjectID += "51,";
            }
        }
        else
        {
            Debug.Log("取消");
            strSubjectID = strSubjectID.Replace("51,", string.Empty);
        }
    }

    /// <summary>
    /// Same add-once, remove-when-off pattern with token "60,".
    /// </summary>
    private void TogglgChemisty(bool value)
    {
        if (value)
        {
            if (!strSubjectID.Contains("60,"))
            {
                strSubjectID += "60,";
            }
        }
        else
        {
            strSubjectID = strSubjectID.Replace("60,", string.Empty);
        }
    }

    /// <summary>
    /// Same pattern with token "59,".
    /// </summary>
    private void TogglePhysics(bool value)
    {
        if (value)
        {
            if (!strSubjectID.Contains("59,"))
            {
                strSubjectID += "59,";
            }
        }
        else
        {
            strSubjectID = strSubjectID.Replace("59,", string.Empty);
        }
    }

    /// <summary>
    /// Same pattern with token "49,".
    /// </summary>
    private void ToggleHistory(bool value)
    {
        if (value)
        {
            if (!strSubjectID.Contains("49,"))
            {
                strSubjectID += "49,";
            }
        }
        else
        {
            strSubjectID = strSubjectID.Replace("49,", string.Empty);
        }
    }

    /// <summary>
    /// Same pattern with token "45,".
    /// </summary>
    private void ToggleGeography(bool value)
    {
        if (value)
        {
            if (!strSubjectID.Contains("45,"))
            {
                strSubjectID += "45,";
            }
        }
        else
        {
            strSubjectID = strSubjectID.Replace("45,", string.Empty);
        }
    }

    /// <summary>
    /// Same pattern with token "48,".
    /// </summary>
    private void ToggleSports(bool value)
    {
        if (value)
        {
            if (!strSubjectID.Contains("48,"))
            {
                strSubjectID += "48,";
            }
        }
        else
        {
            strSubjectID = strSubjectID.Replace("48,", string.Empty);
        }
    }

    /// <summary>
    /// Resets every stored value, flag, tip, dropdown label and toggle to a blank form; call it
    /// before the form is shown.
    /// </summary>
    public void InitRegisterTwo(Action<bool> action = null)
    {
        strProvinceCode = string.Empty;
        strCityCode = string.Empty;
        StrJobID = string.Empty;
        isAccoutPass = false;
        isNamePass = false;
        isClassPass = false;
        isProvincePass = false;
        isCityPass = false;
        isJobIDPass = false;
        isGradePass = false;
        strUserAccount = string.Empty;
        strSchoolName = string.Empty;
        strSubjectID = string.Empty;
        SuName = string.Empty;
        strLoadPath = string.Empty;
        strInviteCode = string.Empty;
        strEmail = string.Empty;
        userAccountIF.text = string.Empty;
        userNameIF.text = string.Empty;
        schoolNameIF.text = string.Empty;
        classIF.text = string.Empty;
        emailIF.text = string.Empty;
        inviteCodeIF.text = string.Empty;
        strUserAccount = string.Empty;
        strpassword = string.Empty;
        imgURLIF.text = string.Empty;
        tipUserAccount.gameObject.SetActive(false);
        tipUserName.gameObject.SetActive(false);
        tipWorkUnit.gameObject.SetActive(false);
        tipProvince.gameObject.SetActive(false);
        tipCity.gameObject.SetActive(false);
        tipID.gameObject.SetActive(false);
        tipGrade.gameObject.SetActive(false);
        tipClass.gameObject.SetActive(false);
        tipInviteCode.gameObject.SetActive(false);
        m_JobDropdown.m_JobName = string.Empty;
        m_JobDropdown.m_lbNameText.text = "请选择您的职业";
        m_ProvinceDropdown.m_ProvinceName = string.Empty;
        m_ProvinceDropdown.m_lbSchoolName.text = "请选择省份";
        m_CityDropdown.m_CityName = string.Empty;
        m_CityDropdown.m_lbSchoolName.text = "请选择市区";
        m_SearchSchool.m_schoolText.text = string.Empty;
        m_SearchSchool.m_strSchoolName = string.Empty;
        m_GradeDropdown.m_StrGrade = string.Empty;
        m_GradeDropdown.m_lbSchoolName.text = "请选择你的年级";
        // The teacher-only invite and file areas stay hidden until ChooseJob sees a teacher role.
        inviteCodeGo.SetActive(false);
        selectFileCodeGo.SetActive(false);
        // Dropdown callbacks are attached here rather than in Start, so each initialisation
        // re-hooks them.
        m_ProvinceDropdown.m_ChooseCallback = () => ChooseProvince();
        m_CityDropdown.m_ChooseCallback = () => ChooseCity();
        m_JobDropdown.m_ChooseCallback = () => ChooseJob();
        m_GradeDropdown.m_ChooseCallback = () => ChooseGrade();
        // Turning a toggle off fires its listener, which only removes a token from the list
        // already emptied above.
        toggleScience.isOn = false;
        toggleChemisty.isOn = false;
        togglePhysics.isOn = false;
        toggleHistory.isOn = false;
        toggleGeography.isOn = false;
        toggleSports.isOn = false;
        isSucess = false;
        NextCallback = action;
    }

    /// <summary>
    /// If any required flag is false, the field checks run again and each unchosen dropdown shows
    /// its tip, and nothing is sent.
    /// </summary>
    private void SaveInfo()
    {
        if (!CheckPass())
        {
            // This starts a new remote account check, so the account tip may change when its reply
            // arrives.
            UserAcoounIFOnEdit();
            NameOnEdit();
            WorkUnitIFOnEdit();
            ClassOnEdit();
            tipProvince.gameObject.SetActive(m_ProvinceDropdown.m_ProvinceName.Length <= 0);
            tipCity.gameObject.SetActive(m_CityDropdown.m_CityName.Length <= 0);
            // The work-unit tip is then set from the school search, overriding what
            // WorkUnitIFOnEdit showed.
            tipWorkUnit.gameObject.SetActive(m_SearchSchool.m_strSchoolName.Length <= 0);
            tipID.gameObject.SetActive(m_JobDropdown.m_JobName.Length <= 0);
            tipGrade.gameObject.SetActive(m_GradeDropdown.m_StrGrade.Length <= 0);
        }
        else
        {
            // User ID and phone number come from the shared user info filled in before this step.
            string phoneNumber = CUserInfoManager.instance.m_UserInfo.StrPhoneNumber;
            string code = CUserInfoManager.instance.m_UserInfo.m_strCode;
            string grade = m_GradeDropdown.m_StrGrade;
            string userID = CUserInfoManager.instance.m_UserInfo.StrUserID;
            // Uses the dropdown's job ID when a job name was chosen, otherwise the job ID held in
            // m_UserInfo.
            StrJobID = m_JobDropdown.m_JobName.Length <= 0 ? m_UserInfo.StrJobID : m_JobDropdown.m_JobID;
            Debug.Log("职业ID:" + StrJobID);
            strProvinceCode = m_ProvinceDropdown.m_ProvinceCode;
            strCityCode = m_CityDropdown.m_CityCode;
            strSchoolName = m_SearchSchool.m_strSchoolName;
            string schoolID = m_SearchSchool.m_strSchoolID;
            // Drops the trailing comma, so "51,60," becomes "51,60"; an empty list stays empty, so
            // Substring never gets a length of -1.
            string subjectIDs = string.Empty;
            if (strSubjectID.Length > 0)
            {
                subjectIDs = strSubjectID.Substring(0, strSubjectID.Length - 1);
            }
            // ResolverJson handles the reply.
            Singleton<PostMgr>.GetInst().UpdateUserInfo(userID, phoneNumber, SuName, strUserAccount, phoneNumber, strEmail, grade, "cn", strProvinceCode, strCityCode, strCityCode, strSchoolName, subjectIDs, strClass, string.Empty, schoolID, StrJobID, m_UserCardURL, strInviteCode, string.Empty, ResolverJson);
        }
    }

    /// <summary>
    /// A non-zero code only logs the message and leaves the form open.
    /// </summary>
    private void ResolverJson(JsonData json)
    {
        int code = int.Parse(ObjectExt.ObjToString(json["code"], string.Empty));
        if (code != 0)
        {
            string msg = ObjectExt.ObjToString(json["msg"], string.Empty);
            CDebug.Log("ResolverJobList Error!" + msg);
            return;
        }
        // On success, every returned profile field is copied into the shared user info.
        JsonData data = json["data"];
        m_UserInfo = CUserInfoManager.instance.m_UserInfo;
        m_UserInfo.StrUserID = ObjectExt.ObjToString(data["Id"], string.Empty);
        m_UserInfo.StrUserName = ObjectExt.ObjToString(data["UserName"], string.Empty);
        m_UserInfo.StrName = ObjectExt.ObjToString(data["Name"], string.Empty);
        m_UserInfo.StrPhoneNumber = ObjectExt.ObjToString(data["Phone"], string.Empty);
        m_UserInfo.m_strMail = ObjectExt.ObjToString(data["Email"], string.Empty);
        m_UserInfo.m_strInvitation = ObjectExt.ObjToString(data["InviteCode"], string.Empty);
        m_UserInfo.StrJobName = ObjectExt.ObjToString(data["Role"], string.Empty);
        m_UserInfo.StrJobID = ObjectExt.ObjToString(data["RoleId"], string.Empty);
        m_UserInfo.StrSchoolName = ObjectExt.ObjToString(data["SchoolName"], string.Empty);
        m_UserInfo.StrSchoolID = ObjectExt.ObjToString(data["DepartmentId"], string.Empty);
        m_UserInfo.IsTeacher = bool.Parse(ObjectExt.ObjToString(data["IsTeacher"], string.Empty));
        // VipCode is read only for teachers; other users keep their earlier value.
        if (m_UserInfo.IsTeacher)
        {
            m_UserInfo.m_strVipCode = ObjectExt.ObjToString(data["VipCode"], string.Empty);
        }
        m_UserInfo.m_strCardURL = ObjectExt.ObjToString(data["CardImgUrl"], string.Empty);
        m_UserInfo.m_teacherInviteCode = ObjectExt.ObjToString(data["TeacherInviteCode"], string.Empty);
        m_UserInfo.m_strClassName = ObjectExt.ObjToString(data["ClassName"], string.Empty);
        m_UserInfo.m_strGrade = ObjectExt.ObjToString(data["Grade"], string.Empty);
        m_UserInfo.m_strFocusCateId = ObjectExt.ObjToString(data["FocusCateId"], string.Empty);
        m_UserInfo.m_strPCdoe = ObjectExt.ObjToString(data["PCode"], string.Empty);
        m_UserInfo.m_strPName = ObjectExt.ObjToString(data["PName"], string.Empty);
        m_UserInfo.m_strCCdoe = ObjectExt.ObjToString(data["CCode"], string.Empty);
        m_UserInfo.m_strCityName = ObjectExt.ObjToString(data["CityName"], string.Empty);
        m_UserInfo.m_strCityCdoe = ObjectExt.ObjToString(data["CityCode"], string.Empty);
        m_UserInfo.m_strDistrictCode = ObjectExt.ObjToString(data["DistrictCode"], string.Empty);
        m_UserInfo.m_strDistrictName = ObjectExt.ObjToString(data["DistrictName"], string.Empty);
        // The token is stored in the shared info and in the XML store, and the login status is set
        // before event 1002 is raised.
        string token = ObjectExt.ObjToString(data["Token"], string.Empty);
        m_UserInfo.m_Token = token;
        CUserInfoManager.instance.m_UserInfo.m_Token = ObjectExt.ObjToString(data["Token"], string.Empty);
        CUserInfoManager.instance.m_LoginStatus = true;
        CXMLInfoManager.instance.UpdateTokenXMLInfo(token);
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(1002);
        // The callback gets true only for a teacher whose card upload succeeded; everyone else
        // gets false.
        if (NextCallback != null)
        {
            if (m_JobDropdown.m_isTeacher)
            {
                NextCallback(m_isTeacherCardURL);
            }
            else
            {
                NextCallback(false);
            }
        }
    }

    /// <summary>
    /// Opens the Windows open-file dialog through the OpenFileName struct. The 256- and
    /// 64-character buffers give the dialog room for the path and title, and their lengths are
    /// passed as the limits. The NUL in the filter separates the label from the pattern list. On
    /// confirm, the path is shown in imgURLIF and the upload starts at once.
    /// </summary>
    public void OnClickOpenLoad()
    {
        OpenFileName openFileName = new OpenFileName();
        openFileName.structSize = Marshal.SizeOf(openFileName);
        openFileName.dlgOwner = IntPtr.Zero;
        openFileName.filter = "图片文件(*.jpg*.png)\0*.jpg;*.png";
        openFileName.file = new string(new char[256]);
        openFileName.maxFile = openFileName.file.Length;
        openFileName.fileTitle = new string(new char[64]);
        openFileName.maxFileTitle = openFileName.fileTitle.Length;
        openFileName.initialDir = Application.dataPath;
        openFileName.title = "选择上传图片";
        openFileName.defExt = "JPG";
        openFileName.flags = 530440;
        if (WindowDll.GetOpenFileName(openFileName))
        {
            CDebug.Log("Selected file with full path: " + openFileName.file);
            strLoadPath = openFileName.file;
            imgURLIF.text = strLoadPath;
            UpLoad();
        }
    }

    /// <summary>
    /// Does nothing until a path has been picked.
    /// </summary>
    public void UpLoad()
    {
        if (strLoadPath.Length > 0)
        {
            StartCoroutine(OnLoadImage(strLoadPath));
        }
    }

    /// <summary>
    /// Disables the select button for the whole load and upload so a second file can't start in
    /// parallel. The button is enabled again on a load error here or by ResolverUpLoadingCard.
    /// </summary>
    private IEnumerator OnLoadImage(string path)
    {
        btnSelectFile.interactable = false;
        string filePath = "file://" + path;
        WWW www = new WWW(filePath);
        yield return www;
        if (www.error != null)
        {
            CDebug.LogError(filePath + www.error);
            btnSelectFile.interactable = true;
        }
        else
        {
            if (m_TempImage != null)
            {
                Destroy(m_TempImage);
            }
            m_TempImage = www.texture;
            Singleton<PostMgr>.GetInst().UpLoadingCard(m_TempImage, ResolverUpLoadingCard);
        }
    }

    /// <summary>
    /// A teacher role shows the invite-code and file-upload areas; any other role hides them.
    /// </summary>
    private void ChooseJob()
    {
        Debug.Log("选择了" + m_JobDropdown.m_JobID);
        tipID.gameObject.SetActive(false);
        isJobIDPass = true;
        if (m_JobDropdown.m_isTeacher)
        {
            inviteCodeGo.SetActive(true);
            selectFileCodeGo.SetActive(true);
        }
        else
        {
            inviteCodeGo.SetActive(false);
            selectFileCodeGo.SetActive(false);
        }
    }

    /// <summary>
    /// Passes the chosen province code on to the city dropdown.
    /// </summary>
    private void ChooseProvince()
    {
        isProvincePass = true;
        tipProvince.gameObject.SetActive(false);
        m_CityDropdown.code = m_ProvinceDropdown.m_ProvinceCode;
    }

    /// <summary>
    /// Passes the city dropdown's code on to the school search.
    /// </summary>
    private void ChooseCity()
    {
        isCityPass = true;
        tipCity.gameObject.SetActive(false);
        m_SearchSchool.m_UseCode = m_CityDropdown.code;
    }

    private void ChooseGrade()
    {
        isGradePass = true;
        tipGrade.gameObject.SetActive(false);
    }

    /// <summary>
    /// On success, keeps the returned image URL for SaveInfo and marks the card as uploaded; on
    /// either result the select button is enabled again.
    /// </summary>
    private void ResolverUpLoadingCard(JsonData json)
    {
        int code = int.Parse(ObjectExt.ObjToString(json["code"], string.Empty));
        if (code != 0)
        {
            string msg = ObjectExt.ObjToString(json["msg"], string.Empty);
            CDebug.Log("ResolverJobList Error!" + msg);
            btnSelectFile.interactable = true;
            return;
        }
        JsonData data = json["data"];
        string imageUrl = ObjectExt.ObjToString(data["imageUrl"], string.Empty);
        m_UserCardURL = imageUrl;
        m_isTeacherCardURL = true;
        btnSelectFile.interactable = true;
    }

    /// <summary>
    /// Success marks the account as passed and hides its tip; failure shows the server's message as
    /// the tip. On success SuName is also copied into the shared info.
    /// </summary>
    private void ResolverCheckUserAccountJson(JsonData json)
    {
        int code = int.Parse(ObjectExt.ObjToString(json["code"], string.Empty));
        if (code != 0)
        {
            tipUserAccount.gameObject.SetActive(true);
            string msg = ObjectExt.ObjToString(json["msg"], string.Empty);
            tipUserAccount.text = msg;
            isAccoutPass = false;
            CDebug.LogError("ResolverCheckUserNameJson Error!" + msg);
            return;
        }
        isAccoutPass = true;
        tipUserAccount.gameObject.SetActive(false);
        CUserInfoManager.instance.m_UserInfo.StrName = SuName;
    }

    /// <summary>
    /// On failure, the server's message is shown as the tip, but only for teachers.
    /// </summary>
    private void ResolverInviteCodeJson(JsonData json)
    {
        int code = int.Parse(ObjectExt.ObjToString(json["code"], string.Empty));
        if (code != 0)
        {
            string msg = ObjectExt.ObjToString(json["msg"], string.Empty);
            tipInviteCode.gameObject.SetActive(m_JobDropdown.m_isTeacher);
            tipInviteCode.text = msg;
            CDebug.Log("ResolverLearnCollection Error!" + msg);
            m_isTeacherInviteCode = false;
            return;
        }
        m_isTeacherInviteCode = true;
        tipInviteCode.gameObject.SetActive(false);
    }

    /// <summary>
    /// True only when all seven required flags are set.
    /// </summary>
    private bool CheckPass()
    {
        if (isAccoutPass && isNamePass && isClassPass && isProvincePass && isCityPass && isJobIDPass && isGradePass)
        {
            return true;
        }
        return false;
    }
}
