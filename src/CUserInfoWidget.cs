/*
 * Shows the logged-in user's profile and lets them edit it, switching between a read-only view and
 * an edit mode. Values come from the record held by CUserInfoManager, and edits are sent through
 * PostMgr.UpdateUserInfo. On success ResolverJson copies the server's reply back into that record
 * and returns the panel to view mode. Subject toggles build a comma-separated ID string through
 * ToggleValue. A student-card image is picked with the native Windows file dialog, uploaded, and
 * then loaded back for display.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class CUserInfoWidget : MonoBehaviour {

    /// <summary>
    /// URL returned by the card upload; while empty, saving sends the stored card URL instead.
    /// </summary>
    private string m_strImageUrl = string.Empty;
    private string m_strInviteCode = string.Empty;
    /// <summary>
    /// Accumulated subject IDs, each followed by a comma (for example "45,60,"); ToggleValue edits
    /// it, GetSubmitSid trims the final comma, and OnEnable clears it.
    /// </summary>
    private string strSubjectID = string.Empty;


    /// <summary>
    /// Profile currently shown; InitUserInfoWidget replaces it with the record it is given.
    /// </summary>
    private CUserInfo m_UserInfo;

    public Text m_lbPhoneNumber;        //登录账号
    public Button m_btnChangePhoneNum;
    public Text m_lbSchoolName;         //认证学校
    public Text m_lbJob;                //身份
    public Text m_lbMail;               //邮箱
    public Text m_lbInvitation;         //邀请码
    public InputField m_InputInvitation;

    public Text tipInviteCode;          //邀请码错误信息


    public Image m_imUserCard;          //学生证图片
    public Button m_btnUpload;          //上传学生证按钮

    public Button m_btnResetPassWord;   //重置密码
    public Button m_btnResetInfo;       //重置个人信息
    public Button m_btnActive;

    public InputField m_ClassIF;                   //班级
    public Text m_GradeText;
    public Text m_ClassText;

    public ProvinceDropdown m_ProvinceDropdown;     //省下拉框
    public CityDropdown m_CityDropdown;             //市下拉框
    public SearchSchool m_SearchSchool;             //搜索行
    public GreadeDropdown m_GradeDropdown;          //年级
    public Text m_SchoolDropdownTips;               //没有搜索到学校时提示


    public JobDropdown m_JobDropdown;               //职业下拉框
    public Text m_JobDropdownTips;                  //没有搜索到职业时提示
    public InputField m_InputMailName;              //邮箱输入框

    public Button m_btnSave;                        //保存修改
    public Button m_btnReturn;                      //取消修改
    public Button m_btnHelp;                        //帮助按钮   
    public Button m_btnGoHelpWid;                        //帮助按钮   

    //新增科目多选:
    public Toggle togScen;
    public Toggle togChem;
    public Toggle togPhy;
    public Toggle togGeo;
    public Toggle togHis;
    public Toggle togSports;

    /// <summary>
    /// Texture read from the picked file; the previous one is destroyed before replacement so only
    /// one is held.
    /// </summary>
    private Texture2D m_TempImage;
    /// <summary>
    /// Becomes true only when the server accepts the typed invite code, and is reset at the start
    /// of each check.
    /// </summary>
    private bool m_isTeacherInviteCode = false;
    /// <summary>
    /// One-shot action run after a successful invite-code check, then cleared so it cannot run
    /// twice.
    /// </summary>
    private System.Action m_SaveInfoCallback;


    /// <summary>
    /// Flipped by Help to show or hide the help button.
    /// </summary>
    private bool isHelp = false;
    /// <summary>
    /// Set by ToggleValue whenever a subject toggle is processed since the last enable; saving uses
    /// the toggle-derived IDs only when it is true, otherwise the stored IDs.
    /// </summary>
    private bool isSelect = false;
    private void Start()
    {
        m_UserInfo = CUserInfoManager.instance.m_UserInfo;

        m_btnUpload.onClick.AddListener(() =>
        {
            OnClickOpenLoad();
        });

        m_btnResetInfo.onClick.AddListener(() =>
        {
            OnClickResetUserInfo();
        });

        m_btnResetPassWord.onClick.AddListener(() =>
        {
            OnClickResetPassword();
        });

        m_btnChangePhoneNum.onClick.AddListener(() =>
        {
            OnClickChangePhoneNumber();
        });

        m_btnSave.onClick.AddListener(() =>
        {
            OnClickSaveButton();
        });

        m_btnReturn.onClick.AddListener(() =>
        {
            OnClickReturnChangeButton();
        });

        // Any edit to the invite code hides the previous error tip.
        m_InputInvitation.onValueChanged.AddListener((a) =>
        {
            tipInviteCode.gameObject.SetActive(false);
        });

        // Each subject toggle routes its new state to a handler that adds or removes its fixed ID
        // in strSubjectID.
        togScen.onValueChanged.AddListener((isOn) =>
        {
            ToggleScience(isOn);
        });

        togChem.onValueChanged.AddListener((isOn) =>
        {
            TogglgChemisty(isOn);
        });

        togPhy.onValueChanged.AddListener((isOn) =>
        {
            TogglePhysics(isOn);
        });
        togHis.onValueChanged.AddListener((isOn) =>
        {
            ToggleHistory(isOn);
        });
        togGeo.onValueChanged.AddListener((isOn) =>
        {
            ToggleGeography(isOn);
        });
        togSports.onValueChanged.AddListener((isOn) =>
        {
            ToggleSports(isOn);
        });

        m_btnActive.onClick.AddListener(OpenActive);
        m_btnGoHelpWid.onClick.AddListener(GoHelpWidget);
        // UpdateWidget sets view mode, then OnClickReturnChangeButton reloads every field from the
        // manager's record and applies view mode again.
        UpdateWidget();
        OnClickReturnChangeButton();
    }
    /// <summary>
    /// Flips isHelp and shows the help button only while it is true.
    /// </summary>
    private void Help()
    {
        isHelp = !isHelp;
        m_btnGoHelpWid.gameObject.SetActive(isHelp);
    }

    private void GoHelpWidget()
    {
        // Broadcasts the help-widget init event carrying the WhatIsCode question to listeners of
        // that event.
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<HelpWidget.HelpWidgetQuestionInfo>(CKEventId.GAME_MESSAGE_HELPWIDGET_WIDGET_INIT, HelpWidget.HelpWidgetQuestionInfo.WhatIsCode);
    }

    private void OpenActive()
    {
        // Identity fields are copied from the stored profile, while location, school, class, grade
        // and subjects come from the current editors. The mail field is set twice; the later
        // value, the mail input text, wins. The temp record is filled before ACodeWindow opens on
        // the mid layer.
        CUserInfoManager.instance.m_TempUserInfo.StrUserID = CUserInfoManager.instance.m_UserInfo.StrUserID;
        CUserInfoManager.instance.m_TempUserInfo.StrPhoneNumber = CUserInfoManager.instance.m_UserInfo.StrPhoneNumber;
        CUserInfoManager.instance.m_TempUserInfo.m_strMail = CUserInfoManager.instance.m_UserInfo.m_strMail;
        CUserInfoManager.instance.m_TempUserInfo.StrUserAccount = CUserInfoManager.instance.m_UserInfo.StrUserAccount;
        CUserInfoManager.instance.m_TempUserInfo.StrUserName = CUserInfoManager.instance.m_UserInfo.StrUserName;
        CUserInfoManager.instance.m_TempUserInfo.StrSchoolName = m_SearchSchool.m_strSchoolName;
        CUserInfoManager.instance.m_TempUserInfo.m_strPCdoe = m_ProvinceDropdown.m_ProvinceCode;
        CUserInfoManager.instance.m_TempUserInfo.m_strCityCdoe = m_CityDropdown.m_CityCode;
        CUserInfoManager.instance.m_TempUserInfo.m_strClassName = m_ClassIF.text;
        CUserInfoManager.instance.m_TempUserInfo.m_strMail = m_InputMailName.text;
        CUserInfoManager.instance.m_TempUserInfo.m_strFocusCateId = strSubjectID;
        CUserInfoManager.instance.m_TempUserInfo.StrJobID = CUserInfoManager.instance.m_UserInfo.StrJobID;
        CUserInfoManager.instance.m_TempUserInfo.StrSchoolID = m_SearchSchool.m_strSchoolID;
        CUserInfoManager.instance.m_TempUserInfo.m_strGrade = m_GradeDropdown.m_StrGrade;
        MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("ACodeWindow", UILAYER.MID);
    }

    //刷新事件监听
    private void OnEnable()
    {
        // Events 1002, 1601 and 1701 refresh the phone label, rerun the job logic and enter edit
        // mode. On first activation Unity calls OnEnable before Start, so this first reload runs
        // before the toggle listeners exist.
        EventManager.instance.getSyncListenEventManager.AddListener(1002, UpdateUserPhoneNumber, false);
        EventManager.instance.getSyncListenEventManager.AddListener(1601, ChangeJob, false);
        EventManager.instance.getSyncListenEventManager.AddListener(1701, OnClickResetUserInfo, false);
        // Clears subject state so selections from an earlier opening of the panel are not
        // submitted.
        isSelect = false;
        strSubjectID = string.Empty;
        OnClickReturnChangeButton();
    }

    private void OnDisable()
    {
        // Removes exactly the handlers added in OnEnable, so a hidden panel no longer reacts to
        // these events.
        EventManager.instance.getSyncListenEventManager.RemoveListener(1002, UpdateUserPhoneNumber);
        EventManager.instance.getSyncListenEventManager.RemoveListener(1601, ChangeJob);
        EventManager.instance.getSyncListenEventManager.RemoveListener(1701, OnClickResetUserInfo);
    }

    /// <summary>
    /// Fills the labels and presets every editor with the stored values, then hides all editors,
    /// locks the toggles and binds the dropdown callbacks. OnClickReturnChangeButton follows it
    /// with UpdateWidget, which sets the final visibility.
    /// </summary>
    public void InitUserInfoWidget(CUserInfo info)
    {
        m_UserInfo = info;
        if (m_UserInfo.StrPhoneNumber.Length > 0)
        {
            // A number that is not 11 characters long is masked to an empty label by
            // HideUserPhone.
            m_lbPhoneNumber.text = HideUserPhone(m_UserInfo.StrPhoneNumber);
        }
        if (m_UserInfo.StrSchoolName.Length >= 0)
        {
            // Province, city and school are joined with no separator, because string.Empty adds
            // nothing.
            m_lbSchoolName.text = m_UserInfo.m_strPName + string.Empty + m_UserInfo.m_strCityName + string.Empty + m_UserInfo.StrSchoolName;
        }

        if (m_UserInfo.m_strMail.Length >= 0)
        {
            m_lbMail.text = m_UserInfo.m_strMail;
        }

        if (m_UserInfo.StrJobName.Length >= 0)
        {
            m_lbJob.text = m_UserInfo.StrJobName;
        }

        // The invite-code label is filled for teachers and hidden for everyone else.
        if (m_UserInfo.IsTeacher)
        {
            m_lbInvitation.text = m_UserInfo.m_teacherInviteCode;
        }
        else
        {
            m_lbInvitation.gameObject.SetActive(false);
        }

        // The card stays hidden until the image arrives; SetSprite shows it again.
        if (m_UserInfo.m_strCardURL.Length > 0)
        {
            m_imUserCard.gameObject.SetActive(false);
            Singleton<PostMgr>.GetInst().LoadImage(m_UserInfo.m_strCardURL, SetSprite);
        }

        if (m_UserInfo.m_strGrade.Length >= 0)
        {
            m_GradeText.text = m_UserInfo.m_strGrade;
        }

        if (m_UserInfo.m_strClassName.Length >= 0)
        {
            m_ClassText.text = m_UserInfo.m_strClassName;
        }

        if (m_UserInfo.m_strFocusCateId.Length >= 0)
        {
            InitFocusCateID(m_UserInfo.m_strFocusCateId);
        }
        m_btnActive.gameObject.SetActive(false);
        m_ProvinceDropdown.gameObject.SetActive(false);
        m_ProvinceDropdown.m_ProvinceName = m_UserInfo.m_strPName;
        m_ProvinceDropdown.m_ProvinceCode = m_UserInfo.m_strPCdoe;
        m_ProvinceDropdown.m_lbSchoolName.text = m_UserInfo.m_strPName;

        m_CityDropdown.gameObject.SetActive(false);
        m_CityDropdown.m_CityName = m_UserInfo.m_strCityName;
        m_CityDropdown.m_CityCode = m_UserInfo.m_strCityCdoe;
        m_CityDropdown.m_lbSchoolName.text = m_UserInfo.m_strCityName;
        // The city dropdown's code is set to the province code, and the school search is scoped by
        // the city code, linking the three pickers.
        m_CityDropdown.code = m_UserInfo.m_strPCdoe;

        m_SearchSchool.gameObject.SetActive(false);
        m_SearchSchool.m_schoolText.text = m_UserInfo.StrSchoolName;
        m_SearchSchool.m_strSchoolID = m_UserInfo.StrSchoolID;
        m_SearchSchool.m_UseCode = m_UserInfo.m_strCityCdoe;

        m_JobDropdown.gameObject.SetActive(false);
        m_JobDropdown.m_lbNameText.text = m_UserInfo.StrJobName;
        m_JobDropdown.m_JobID = m_UserInfo.StrJobID;
        m_InputMailName.gameObject.SetActive(false);
        m_ClassIF.gameObject.SetActive(false);
        m_GradeDropdown.gameObject.SetActive(false);
        m_GradeDropdown.m_lbSchoolName.text = m_UserInfo.m_strGrade;
        m_GradeDropdown.m_StrGrade = m_UserInfo.m_strGrade;

        m_ClassIF.text = m_UserInfo.m_strClassName;
        m_InputMailName.text = m_UserInfo.m_strMail;

        tipInviteCode.gameObject.SetActive(false);

        TogSwitch(false);

        // Checks the manager's record rather than the passed info; with no card URL the sprite is
        // cleared and the image hidden.
        if (CUserInfoManager.instance.m_UserInfo.m_strCardURL.Length <= 0)
        {
            m_imUserCard.sprite = null;
            m_imUserCard.gameObject.SetActive(false);
        }
        else
        {
            Singleton<PostMgr>.GetInst().LoadImage(CUserInfoManager.instance.m_UserInfo.m_strCardURL, SetSprite);
        }

        // Plain assignment replaces any earlier callbacks, so repeated initialisation does not
        // stack handlers.
        m_JobDropdown.m_ChooseCallback = () =>
        {
            ChangeJob();
        };
        m_ProvinceDropdown.m_ChooseCallback = () =>
        {
            ChooseProvince();
        };
        m_CityDropdown.m_ChooseCallback = () =>
        {
            ChooseCity();
        };

    }

    /// <summary>
    /// Rescopes the school search to the newly chosen city and clears the school ID, so a school
    /// picked under the old city is not kept.
    /// </summary>
    private void ChooseCity()
    {
        m_SearchSchool.m_UseCode = m_CityDropdown.m_CityCode;
        m_SearchSchool.m_strSchoolID = string.Empty;
    }

    /// <summary>
    /// Points the city list at the new province and clears the school ID for the same reason as
    /// ChooseCity.
    /// </summary>
    private void ChooseProvince()
    {
        m_CityDropdown.code = m_ProvinceDropdown.m_ProvinceCode;
        m_SearchSchool.m_strSchoolID = string.Empty;
    }

    /// <summary>
    /// Splits on commas and matches whole entries. For example, "45,60" turns on geography and
    /// chemistry and turns the rest off. An empty string yields a single empty entry, so every
    /// toggle turns off.
    /// </summary>
    private void InitFocusCateID(string fid)
    {
        var strArr = new System.Collections.Generic.List<string>(fid.Split(','));

        togGeo.isOn = strArr.Contains("45");
        togHis.isOn = strArr.Contains("49");
        togScen.isOn = strArr.Contains("51");
        togSports.isOn = strArr.Contains("48");
        togChem.isOn = strArr.Contains("60");
        togPhy.isOn = strArr.Contains("59");
    }

    /// <summary>
    /// Locks or unlocks all six subject toggles together: locked in view mode, unlocked in edit
    /// mode.
    /// </summary>
    private void TogSwitch(bool value)
    {
        togScen.interactable = value;
        togChem.interactable = value;
        togGeo.interactable = value;
        togHis.interactable = value;
        togPhy.interactable = value;
        togSports.interactable = value;
    }
    /// <summary>
    /// 点击重置密码
    /// </summary>
    private void OnClickResetPassword()
    {
        MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("CResetPasswordWindow", UILAYER.TOP);
    }

    /// <summary>
    /// 点击重置手机号
    /// </summary>
    private void OnClickChangePhoneNumber()
    {
        MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("CChangePhoneNumberWindow", UILAYER.TOP);
    }

    /// <summary>
    /// Enters edit mode as the inverse of UpdateWidget: labels are hidden and the pickers, inputs,
    /// save, cancel and upload buttons are shown. The help and activation buttons appear only for a
    /// stored teacher profile.
    /// </summary>
    private void OnClickResetUserInfo()
    {
        m_ClassText.gameObject.SetActive(false);
        m_lbSchoolName.gameObject.SetActive(false);
        m_GradeText.gameObject.SetActive(false);
        m_ProvinceDropdown.gameObject.SetActive(true);
        m_CityDropdown.gameObject.SetActive(true);
        m_SearchSchool.gameObject.SetActive(true);
        m_lbSchoolName.gameObject.SetActive(false);
        m_JobDropdown.gameObject.SetActive(true);
        m_GradeDropdown.gameObject.SetActive(true);
        m_btnSave.gameObject.SetActive(true);
        m_btnReturn.gameObject.SetActive(true);
        m_btnUpload.gameObject.SetActive(true);
        m_InputMailName.gameObject.SetActive(true);
        m_ClassIF.gameObject.SetActive(true);
        m_btnHelp.gameObject.SetActive(m_UserInfo.IsTeacher);
        m_btnActive.gameObject.SetActive(m_UserInfo.IsTeacher);
        if (m_UserInfo.IsTeacher)
        {
            m_InputInvitation.gameObject.SetActive(true);
            m_InputInvitation.text = m_UserInfo.m_teacherInviteCode;
            m_lbInvitation.gameObject.SetActive(false);
        }
        else
        {
            m_InputInvitation.gameObject.SetActive(false);
            m_InputInvitation.text = m_UserInfo.m_teacherInviteCode;
            m_lbInvitation.gameObject.SetActive(true);
            m_lbInvitation.gameObject.SetActive(false);
        }
        // An invite code already on record makes the field read-only; only an empty code can be
        // typed.
        if (m_UserInfo.m_teacherInviteCode.Length > 0)
        {
            m_InputInvitation.interactable = false;
        }
        else
        {
            m_InputInvitation.interactable = true;
        }
        m_InputMailName.text = m_UserInfo.m_strMail;
        m_btnResetInfo.gameObject.SetActive(false);
        TogSwitch(true);
    }

    //更改职业的角色类型，相应的改变邀请码
    private void ChangeJob()
    {
        tipInviteCode.gameObject.SetActive(false);
        if (m_JobDropdown.m_isTeacher)
        {
            m_InputInvitation.gameObject.SetActive(true);
            m_InputInvitation.text = m_UserInfo.m_teacherInviteCode;
            m_btnHelp.gameObject.SetActive(true);
            m_btnActive.gameObject.SetActive(true);
            m_lbInvitation.gameObject.SetActive(false);
        }
        else
        {
            m_InputInvitation.gameObject.SetActive(false);
            m_InputInvitation.text = string.Empty;
            m_lbInvitation.gameObject.SetActive(false);
            m_lbInvitation.text = m_UserInfo.m_teacherInviteCode;
            m_btnHelp.gameObject.SetActive(false);
            m_btnActive.gameObject.SetActive(false);
        }
        if (m_UserInfo.m_teacherInviteCode.Length > 0)
        {
            m_InputInvitation.interactable = false;
        }
        else
        {
            m_InputInvitation.interactable = true;
        }
    }

    /// <summary>
    /// Applies only when the chosen job is a teacher role. An empty code shows the tip, but only if
    /// the stored profile is a teacher. Otherwise the code is sent for validation and
    /// ResolverInviteCodeJson handles the reply.
    /// </summary>
    private void InspectInviteCodeInfo()
    {
        m_isTeacherInviteCode = false;
        m_strInviteCode = m_InputInvitation.text;

        if (m_JobDropdown.m_isTeacher == false)
            return;
        if (m_strInviteCode.Length <= 0)
        {
            tipInviteCode.gameObject.SetActive(m_UserInfo.IsTeacher);
            tipInviteCode.text = "请输入邀请码！错误或为空的邀请码不会上传";
        }
        else
        {
            tipInviteCode.gameObject.SetActive(false);
            Singleton<PostMgr>.GetInst().GetValidTeacherInviteCode(m_strInviteCode, ResolverInviteCodeJson);
        }
    }

    private void ResolverInviteCodeJson(JsonData json)
    {
        // A code of 0 means success. Any other value shows the server message in the tip and
        // leaves m_isTeacherInviteCode false. int.Parse throws if "code" is not integer text.
        int statuscode = int.Parse(json["code"].ObjToString());
        if (statuscode != 0)
        {
            string errormessage = json["msg"].ObjToString();
            tipInviteCode.gameObject.SetActive(true);
            tipInviteCode.text = errormessage + ",上传无效";
            CDebug.Log("ResolverLearnCollection Error!" + errormessage);
            return;
        }
        string dataString = json["data"].ObjToString();
        m_isTeacherInviteCode = true;
        tipInviteCode.gameObject.SetActive(false);

        // The pending action runs once and is then cleared.
        if (m_SaveInfoCallback != null)
        {
            m_SaveInfoCallback();
            m_SaveInfoCallback = null;
        }
    }
    /// <summary>
    /// For each field the editor value is sent if non-empty, otherwise the stored value. For
    /// example, an empty grade dropdown sends the stored grade. The job falls back when the
    /// dropdown has no job name, and the school ID and name fall back when no school name was
    /// picked. The reply goes to ResolverJson.
    /// </summary>
    private void OnClickSaveButton()
    {
        string jobId = m_JobDropdown.m_JobName.Length <= 0 ? m_UserInfo.StrJobID : m_JobDropdown.m_JobID;
        string schoolId = m_SearchSchool.m_strSchoolName.Length <= 0 ? m_UserInfo.StrSchoolID : m_SearchSchool.m_strSchoolID;
        string schoolName = m_SearchSchool.m_strSchoolName.Length <= 0 ? m_UserInfo.StrSchoolName : m_SearchSchool.m_strSchoolName;
        string grade = m_GradeDropdown.m_StrGrade.Length <= 0 ? m_UserInfo.m_strGrade : m_GradeDropdown.m_StrGrade;
        string pcode = m_ProvinceDropdown.m_ProvinceCode.Length <= 0 ? m_UserInfo.m_strPCdoe : m_ProvinceDropdown.m_ProvinceCode;
        string ccode = m_CityDropdown.m_CityCode.Length <= 0 ? m_UserInfo.m_strCityCdoe : m_CityDropdown.m_CityCode;
        string className = m_ClassIF.text.Length <= 0 ? m_UserInfo.m_strClassName : m_ClassIF.text;


        // With no toggle processed since enable, the stored subject IDs are resent unchanged.
        var sid = isSelect ? GetSubmitSid() : m_UserInfo.m_strFocusCateId;


        // Keeps a freshly uploaded card URL, otherwise reuses the stored one.
        m_strImageUrl = m_strImageUrl.Length > 0 ? m_strImageUrl : m_UserInfo.m_strCardURL;
        m_strInviteCode = m_InputInvitation.text;

        // The invite code is sent exactly as typed in the input.
        Singleton<PostMgr>.GetInst().UpdateUserInfo(m_UserInfo.StrUserID, m_UserInfo.StrPhoneNumber, m_UserInfo.StrName,
            m_UserInfo.StrUserAccount, m_UserInfo.StrUserName, m_InputMailName.text, grade, "cn", pcode, ccode, ccode, schoolId, 
            sid, className, string.Empty, schoolId, jobId, m_strImageUrl, m_strInviteCode,string.Empty, ResolverJson);
    }

    //获取科目数据
    private string GetSubmitSid()
    {
        // Reapplies every toggle's current state, so the string matches the UI whatever events ran
        // earlier. Entries already present keep their order, and the trailing comma is then cut:
        // "45,60," becomes "45,60", and an empty string stays empty.
        ToggleGeography(togGeo.isOn);
        ToggleHistory(togHis.isOn);
        ToggleScience(togScen.isOn);
        ToggleSports(togSports.isOn);
        TogglgChemisty(togChem.isOn);
        TogglePhysics(togPhy.isOn);
        return strSubjectID.Length > 0 ? strSubjectID.Substring(0, strSubjectID.Length - 1) : string.Empty;
    }
    /// <summary>
    /// On a non-zero code the error is logged and the panel returns to view mode with the old
    /// values. On success every field of the manager's record is overwritten from the reply. When
    /// m_UserInfo is that same record, the panel sees the change directly.
    /// </summary>
    private void ResolverJson(JsonData json)
    {
        int statuscode = int.Parse(json["code"].ObjToString());
        if (statuscode != 0)
        {
            string errormessage = json["msg"].ObjToString();
            CDebug.Log("ResolverJobList Error!" + errormessage);
            UpdateWidget();
            return;
        }

        JsonData user = json["data"];
        CUserInfoManager.instance.m_UserInfo.StrUserID = user["Id"].ObjToString();
        CUserInfoManager.instance.m_UserInfo.StrUserName = user["UserName"].ObjToString();
        CUserInfoManager.instance.m_UserInfo.StrName = user["Name"].ObjToString();
        CUserInfoManager.instance.m_UserInfo.StrPhoneNumber = user["Phone"].ObjToString();
        CUserInfoManager.instance.m_UserInfo.m_strMail = user["Email"].ObjToString();
        CUserInfoManager.instance.m_UserInfo.m_strInvitation = user["InviteCode"].ObjToString();
        CUserInfoManager.instance.m_UserInfo.StrJobName = user["Role"].ObjToString();
        CUserInfoManager.instance.m_UserInfo.StrJobID = user["RoleId"].ObjToString();
        CUserInfoManager.instance.m_UserInfo.StrSchoolName = user["SchoolName"].ObjToString();
        CUserInfoManager.instance.m_UserInfo.StrSchoolID = user["DepartmentId"].ObjToString();
        // bool.Parse accepts only "True" or "False" text, in any letter case.
        CUserInfoManager.instance.m_UserInfo.IsTeacher = bool.Parse(user["IsTeacher"].ObjToString());
        if (CUserInfoManager.instance.m_UserInfo.IsTeacher)
        {
            // VipCode is read only for teacher accounts.
            CUserInfoManager.instance.m_UserInfo.m_strVipCode = user["VipCode"].ObjToString();
        }
        CUserInfoManager.instance.m_UserInfo.m_strCardURL = user["CardImgUrl"].ObjToString();
        CUserInfoManager.instance.m_UserInfo.m_teacherInviteCode = user["TeacherInviteCode"].ObjToString();
        CUserInfoManager.instance.m_UserInfo.m_strClassName = user["ClassName"].ObjToString();
        CUserInfoManager.instance.m_UserInfo.m_strGrade = user["Grade"].ObjToString();
        CUserInfoManager.instance.m_UserInfo.m_strFocusCateId = user["FocusCateId"].ObjToString();

        CUserInfoManager.instance.m_UserInfo.m_strPCdoe = user["PCode"].ObjToString();
        CUserInfoManager.instance.m_UserInfo.m_strPName = user["PName"].ObjToString();
        CUserInfoManager.instance.m_UserInfo.m_strCCdoe = user["CCode"].ObjToString();
        CUserInfoManager.instance.m_UserInfo.m_strCityName = user["CityName"].ObjToString();
        CUserInfoManager.instance.m_UserInfo.m_strCityCdoe = user["CityCode"].ObjToString();
        CUserInfoManager.instance.m_UserInfo.m_strDistrictCode = user["DistrictCode"].ObjToString();
        CUserInfoManager.instance.m_UserInfo.m_strDistrictName = user["DistrictName"].ObjToString();

        // The new token is stored on the record, login is flagged, and the token is persisted
        // through UpdateTokenXMLInfo.
        string token = user["Token"].ObjToString();
        CUserInfoManager.instance.m_UserInfo.m_Token = token;
        CUserInfoManager.instance.m_UserInfo.m_Token = user["Token"].ObjToString();
        CUserInfoManager.instance.m_LoginStatus = true;
        CXMLInfoManager.instance.UpdateTokenXMLInfo(token);

        // Refreshes the read-only labels from the updated record, switches back to view mode and
        // opens the success tip on the top layer.
        m_lbInvitation.text = CUserInfoManager.instance.m_UserInfo.m_teacherInviteCode;
        m_lbSchoolName.text = CUserInfoManager.instance.m_UserInfo.m_strPName + CUserInfoManager.instance.m_UserInfo.m_strCityName + CUserInfoManager.instance.m_UserInfo.StrSchoolName; ;
        m_lbJob.text = CUserInfoManager.instance.m_UserInfo.StrJobName;
        m_lbMail.text = CUserInfoManager.instance.m_UserInfo.m_strMail;

        m_ClassText.text = CUserInfoManager.instance.m_UserInfo.m_strClassName;
        m_GradeText.text = CUserInfoManager.instance.m_UserInfo.m_strGrade;
        UpdateWidget();
        MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("ChangeUserInfoTipsWidget", UILAYER.TOP);
    }

    /// <summary>
    /// 更新显示界面
    /// </summary>
    private void UpdateWidget()
    {
        m_btnResetInfo.gameObject.SetActive(true);
        m_ProvinceDropdown.gameObject.SetActive(false);
        m_CityDropdown.gameObject.SetActive(false);
        m_SearchSchool.gameObject.SetActive(false);
        m_GradeDropdown.gameObject.SetActive(false);
        m_JobDropdown.gameObject.SetActive(false);
        m_InputMailName.gameObject.SetActive(false);
        m_btnSave.gameObject.SetActive(false);
        m_btnReturn.gameObject.SetActive(false);
        m_InputInvitation.gameObject.SetActive(false);
        // In view mode the invite label is shown only for a stored teacher profile.
        if (m_UserInfo.IsTeacher)
        {
            m_lbInvitation.gameObject.SetActive(true);
        }
        else
        {
            m_lbInvitation.gameObject.SetActive(false);
        }
        m_btnUpload.gameObject.SetActive(false);
        m_ClassIF.gameObject.SetActive(false);
        m_btnHelp.gameObject.SetActive(false);
        m_btnActive.gameObject.SetActive(false);
        m_ClassText.gameObject.SetActive(true);
        m_lbSchoolName.gameObject.SetActive(true);
        m_GradeText.gameObject.SetActive(true);
        TogSwitch(false);
        m_SchoolDropdownTips.gameObject.SetActive(false);
        tipInviteCode.gameObject.SetActive(false);
    }

    //更新手机号
    private void UpdateUserPhoneNumber()
    {
        // Handler for event 1002; reads the phone number from the manager's record, and an empty
        // number leaves the old label.
        string phonenumber = CUserInfoManager.instance.m_UserInfo.StrPhoneNumber;
        if (phonenumber.Length > 0)
        {
            m_lbPhoneNumber.text = HideUserPhone(phonenumber);
        }
    }

    /// <summary>
    /// 点击取消修改
    /// </summary>
    private void OnClickReturnChangeButton()
    {
        InitUserInfoWidget(CUserInfoManager.instance.m_UserInfo);
        UpdateWidget();
    }

    //Load图片上传
    public void OnClickOpenLoad()
    {
        OpenFileName ofn = new OpenFileName();

        ofn.structSize = System.Runtime.InteropServices.Marshal.SizeOf(ofn);



        // Win32 filters are description and pattern pairs separated by null characters.
        ofn.filter = "图片文件(*.jpg*.png)\0*.jpg;*.png";

        ofn.dlgOwner = System.IntPtr.Zero;



        // Buffers of null characters that the dialog writes the chosen path and title into;
        // maxFile and maxFileTitle give their capacity, 256 and 64.
        ofn.file = new string(new char[256]);

        ofn.maxFile = ofn.file.Length;



        ofn.fileTitle = new string(new char[64]);

        ofn.maxFileTitle = ofn.fileTitle.Length;

        ofn.initialDir = UnityEngine.Application.dataPath;//默认路径

        ofn.title = "选择上传图片";

        ofn.defExt = "JPG";//显示文件的类型

        //OFN_EXPLORER|OFN_FILEMUSTEXIST|OFN_PATHMUSTEXIST|OFN_NOCHANGEDIR
        ofn.flags = 0x00080000 | 0x00001000 | 0x00000800 | 0x00000008;

        //导入时是打开对话框  
        if (WindowDll.GetOpenFileName(ofn))
        {
            UnityEngine.Debug.Log("Selected file with full path: {0}" + ofn.file);
            StartCoroutine(OnLoadImage(ofn.file));
        }
    }

    /// <summary>
    /// The upload button stays disabled until the chain finishes. It is re-enabled on a read error
    /// here, on an upload error in ResolverUpLoadingCard, or in SetSprite once the image is shown.
    /// </summary>
    private System.Collections.IEnumerator OnLoadImage(string path)
    {
        m_btnUpload.interactable = false;
        string filePath = "file://" + path;

        WWW www = new WWW(filePath);
        // Suspends the coroutine until the local file has been read.
        yield return www;
        if (www.error != null)
        {
            UnityEngine.Debug.LogError(filePath + www.error);
            m_btnUpload.interactable = true;
        }
        else
        {
            if (m_TempImage != null)
            {
                // Destroys the previous texture before replacing it, so textures do not pile up
                // across uploads.
                Destroy(m_TempImage);
            }
            m_TempImage = www.texture;
            Singleton<PostMgr>.GetInst().UpLoadingCard(m_TempImage, ResolverUpLoadingCard);
        }
    }

    /// <summary>
    /// On a non-zero code the button is re-enabled and the stored URL is left alone. On success the
    /// returned URL is kept for the next save and downloaded again for display.
    /// </summary>
    private void ResolverUpLoadingCard(JsonData json)
    {

        int statuscode = int.Parse(json["code"].ObjToString());
        if (statuscode != 0)
        {
            string errormessage = json["msg"].ObjToString();
            UnityEngine.Debug.Log("ResolverJobList Error!" + errormessage);
            m_btnUpload.interactable = true;
            return;
        }
        int count = json["data"].Count;

        JsonData user = json["data"];
        string imageUrl = user["imageUrl"].ObjToString();
        m_strImageUrl = imageUrl;
        Singleton<PostMgr>.GetInst().LoadImage(imageUrl, SetSprite);
    }

    /// <summary>
    /// Shared by the initial card load and by the post-upload reload; shows the card and re-enables
    /// uploading.
    /// </summary>
    private void SetSprite(Sprite sprite)
    {
        m_imUserCard.gameObject.SetActive(true);
        m_imUserCard.sprite = sprite;
        m_btnUpload.interactable = true;
    }

    /// <summary>
    /// 隐藏手机中间位数
    /// </summary>
    private string HideUserPhone(string phonenumber)
    {
        if (phonenumber.Length != 11)
        {
            return string.Empty;
        }
        char[] phone = phonenumber.ToCharArray();
        string str = string.Format("{0}{1}{2}******{3}{4}", phone[0], phone[1], phone[2], phone[9], phone[10]);
        return str.ObjToString();
    }

    /// <summary>
    /// Each subject handler passes its fixed ID with a trailing comma, matching the format that
    /// GetSubmitSid trims.
    /// </summary>
    private void ToggleScience(bool value)
    {
        ToggleValue(value, "51,");
    }

    private void TogglgChemisty(bool value)
    {
        ToggleValue(value, "60,");
    }
    private void TogglePhysics(bool value)
    {
        ToggleValue(value, "59,");
    }

    private void ToggleHistory(bool value)
    {
        ToggleValue(value, "49,");
    }

    private void ToggleGeography(bool value)
    {
        ToggleValue(value, "45,");
    }
    private void ToggleSports(bool value)
    {
        ToggleValue(value, "48,");
    }

    /// <summary>
    /// Adds the ID when checked unless already present, and removes it when unchecked. Starting
    /// from "", checking "45," then "60," gives "45,60,", and unchecking "45," leaves "60,".
    /// isSelect is set in both cases.
    /// </summary>
    private void ToggleValue(bool value, string sid)
    {
        if (value)
        {
            if (!strSubjectID.Contains(sid))
            {
                strSubjectID += sid;
            }
        }
        else
        {
            strSubjectID = strSubjectID.Replace(sid, string.Empty);
        }
        isSelect = true;
    }
}
