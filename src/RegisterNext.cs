/*
 * Runs the second registration step. It collects school and job from two dropdown components, plus
 * mail, an invite code, an ID-card image and a password pair. Each check is reduced to a boolean
 * flag, and the registration is sent through PostMgr. InitRegisterNextWidget must run before use:
 * it clears every field, flag and tip, hooks the dropdown choose callbacks and stores the result
 * callback. Listeners wired in Start validate fields when editing ends, while the invite-code
 * check and the card upload finish asynchronously and set their flags from server replies. On
 * Next, InspectRegisterInfo refreshes the flags, CanRegister gates the request, and
 * ResolverRegister copies the returned profile and token into the shared user info before calling
 * back.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Runtime.InteropServices;
using LitJson;
using UnityEngine.UI;
using System.Collections;

public class RegisterNext : MonoBehaviour {
    public SchoolDropdown m_SchoolDropdown;//学校按钮
    public JobDropdown m_JobDropdown;//职业按钮
    public InputField mailIF;
    public InputField InviteCodeIF;
    public InputField m_strCardPath;
    public Button btnSelectFile;
    public Button btnWhyInvite;
    public Button btnInviteTips;
    /// <summary>
    /// Toggled by btnWhyInvite to show or hide btnInviteTips; it starts false, so the first click
    /// shows the tip button and the second hides it.
    /// </summary>
    private bool m_isOpenWhyInviteButton;
    public Button btnWhyIDCard;
    public Button btnWhyIDCardTips;
    private bool m_isOpenWhyWhyIDCardButton;
    public Button btnNextStep;//下一步按钮

    public Button m_btnSaveAgreement;//保存协议按钮
    public InputField passwordIF;//密码输入
    public InputField confirmPassIF;//确认密码
    public Toggle agreeTog;//服务协议勾选框

    /// <summary>
    /// Texture last read from disk for upload; the previous one is destroyed before it is replaced,
    /// so only one is held at a time.
    /// </summary>
    private Texture2D m_TempImage = null;

    [Header("--------提示文本---------")]
    public Text tipSchool;
    public Text tipProfession;
    public Text tipInviteCode;
    public Text tipPassword;
    public Text tipConfirmPassword;
    public Text tipService;

    /// <summary>
    /// School and job values are copied from the dropdowns only when InspectSchoolInfo and
    /// InspectJobInfo run, so they can lag behind the dropdowns until Next is pressed.
    /// </summary>
    private string m_strSchoolName = string.Empty;
    private string m_strSchoolID = string.Empty;
    private string m_strJobName = string.Empty;
    private string m_strJobID = string.Empty;
    private string m_strMail = string.Empty;
    private string m_strInviteCode = string.Empty;
    private string m_UpLoadPath = string.Empty;
    /// <summary>
    /// Filled from the imageUrl of a successful card upload and sent with the registration request.
    /// </summary>
    private string m_UserCardURL = string.Empty;
    private string m_Password = string.Empty;
    private string m_strConfirmPassword = string.Empty;

    //成功注册回调
    private Action<bool> NextCallback;
    //学校信息填写完整性
    private bool m_isSchoolInfo = false;
    //职业信息填写完整性
    private bool m_isJobInfo = false;
    //邀请码信息验证有效性
    private bool m_isTeacherInviteCode = false;
    //教师证件上传成功
    private bool m_isTeacherCardURL = false;
    //密码信息填写完整性
    private bool m_isPassword = false;
    //是否同意服务协议
    private bool m_isAgreeRegister = false;

    /// <summary>
    /// Listeners are added once here, while InitRegisterNextWidget only resets state, so they stay
    /// attached across repeated inits.
    /// </summary>
    void Start () {
        // Any change of the agreement toggle just hides the service tip; the toggle value itself
        // is read only when Next runs InspectIsOnServerTips.
        agreeTog.onValueChanged.AddListener(delegate (bool isOn) {
            tipService.gameObject.SetActive(false);
        });

        // Stale invite and service tips are hidden before the native file dialog opens, because a
        // chosen card can satisfy the teacher requirement.
        btnSelectFile.onClick.AddListener(() => {
            if(tipInviteCode.gameObject.activeSelf) {
                tipInviteCode.gameObject.SetActive(false);
            }

            if(tipService.gameObject.activeSelf) {
                tipService.gameObject.SetActive(false);
            }

            OnClickOpenLoad();
        });

        // Mail is stored on end of edit without any validation; an empty mail is allowed.
        mailIF.onEndEdit.AddListener(delegate (string a) {
            m_strMail = mailIF.text;
        });

        // While the code is being typed only the tips are hidden; the server check waits for the
        // end-of-edit listener below.
        InviteCodeIF.onValueChanged.AddListener(delegate (string a) {
            if(tipInviteCode.gameObject.activeSelf) {
                tipInviteCode.gameObject.SetActive(false);
            }

            if(tipService.gameObject.activeSelf) {
                tipService.gameObject.SetActive(false);
            }
        });
        passwordIF.onEndEdit.AddListener(delegate (string a) {
            InspectPassword();
        });

        confirmPassIF.onEndEdit.AddListener(delegate (string a) {
            InspectConfirmPassword();
        });

        // Leaving the invite field starts a server check whose reply sets m_isTeacherInviteCode
        // later.
        InviteCodeIF.onEndEdit.AddListener(delegate (string a) {
            InspectInviteCodeInfo();
        });

        btnWhyInvite.onClick.AddListener(() => {
            m_isOpenWhyInviteButton = !m_isOpenWhyInviteButton;
            btnInviteTips.gameObject.SetActive(m_isOpenWhyInviteButton);
        });

        // Asks the help widget, through the shared event manager, to open the question about
        // invite codes.
        btnInviteTips.onClick.AddListener(() => {
            EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(CKEventId.GAME_MESSAGE_HELPWIDGET_WIDGET_INIT, HelpWidget.HelpWidgetQuestionInfo.WhatIsCode);
        });

        btnWhyIDCard.onClick.AddListener(() => {
            m_isOpenWhyWhyIDCardButton = !m_isOpenWhyWhyIDCardButton;
            btnWhyIDCardTips.gameObject.SetActive(m_isOpenWhyWhyIDCardButton);
        });

        btnWhyIDCardTips.onClick.AddListener(() => {
            EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(CKEventId.GAME_MESSAGE_HELPWIDGET_WIDGET_INIT, HelpWidget.HelpWidgetQuestionInfo.WhyUpLoadCard);
        });

        // InspectRegisterInfo must run first, because CanRegister only reads the flags and never
        // recomputes them.
        btnNextStep.onClick.AddListener(() => {
            InspectRegisterInfo();
            if(CanRegister) {
                OnClickNext();
            }
        });

        m_btnSaveAgreement.onClick.AddListener(() => {
            EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(CKEventId.GAME_MESSAGE_HELPWIDGET_WIDGET_INIT, HelpWidget.HelpWidgetQuestionInfo.ServiceAgreement);
        });

        // Each input field gets its own ChangeCursor component when the widget starts.
        mailIF.gameObject.AddComponent<ChangeCursor>();
        InviteCodeIF.gameObject.AddComponent<ChangeCursor>();
        passwordIF.gameObject.AddComponent<ChangeCursor>();
        confirmPassIF.gameObject.AddComponent<ChangeCursor>();
    }

    /// <summary>
    /// Resets the form to empty and stores the callback that receives the outcome. The dropdown
    /// callbacks are assigned, not added, so repeated inits do not stack handlers.
    /// </summary>
    public void InitRegisterNextWidget(Action<bool> action) {
        tipSchool.gameObject.SetActive(false);
        tipProfession.gameObject.SetActive(false);
        tipInviteCode.gameObject.SetActive(false);
        tipPassword.gameObject.SetActive(false);
        tipConfirmPassword.gameObject.SetActive(false);
        tipService.gameObject.SetActive(false);


        m_strSchoolName = string.Empty;
        m_strSchoolID = string.Empty;
        m_strJobName = string.Empty;
        m_strJobID = string.Empty;
        mailIF.text = m_strMail = string.Empty;
        InviteCodeIF.text = m_strInviteCode = string.Empty;
        m_strCardPath.text = m_UpLoadPath = string.Empty;
        m_UserCardURL = string.Empty;
        passwordIF.text = m_Password = string.Empty;
        confirmPassIF.text = m_strConfirmPassword = string.Empty;

        m_SchoolDropdown.m_lbSchoolName.text = string.Empty;
        m_SchoolDropdown.m_strSchoolID = string.Empty;
        m_SchoolDropdown.m_strSchoolName = string.Empty;
        m_SchoolDropdown.m_ChooseCallback = () => { ChooseSchool(); };

        m_JobDropdown.m_lbNameText.text = string.Empty;
        m_JobDropdown.m_JobName = string.Empty;
        m_JobDropdown.m_JobID = string.Empty;
        m_JobDropdown.m_ChooseCallback = () => { ChooseJob(); };

        agreeTog.isOn = false;
        // All validity flags restart false, so a previously validated invite code or uploaded card
        // must be earned again after each init.
        m_isSchoolInfo = m_isJobInfo = m_isTeacherInviteCode = m_isTeacherCardURL = m_isPassword = m_isAgreeRegister = false;
        NextCallback = action;

    }

    private void ChooseSchool() {
        tipSchool.gameObject.SetActive(false);
    }

    /// <summary>
    /// Changing the job also hides the invite and service tips, since the teacher rules depend on
    /// the chosen job.
    /// </summary>
    private void ChooseJob() {
        tipProfession.gameObject.SetActive(false);
        tipInviteCode.gameObject.SetActive(false);
        tipService.gameObject.SetActive(false);
    }

    /// <summary>
    /// Phone number and SMS code come from the shared user info filled by an earlier step; the
    /// collected fields are sent and the reply goes to ResolverRegister.
    /// </summary>
    private void OnClickNext() {
        string phone = CUserInfoManager.instance.m_UserInfo.StrPhoneNumber;
        string pwd = CUserInfoManager.instance.m_UserInfo.StrPhoneNumber;
        string sms = CUserInfoManager.instance.m_UserInfo.m_strCode;
        Singleton<PostMgr>.GetInst().GetRegister(phone, pwd, phone, m_Password, m_strConfirmPassword, sms, m_strJobID, m_strSchoolID, m_strSchoolName, m_UserCardURL, m_strInviteCode, m_strMail, ResolverRegister);
    }

    /// <summary>
    /// A nonzero code logs the message and returns without calling NextCallback, so the form stays
    /// open. On zero, the data object is copied field by field into CUserInfo.
    /// </summary>
    private void ResolverRegister(JsonData json) {
        int code = int.Parse(json["code"].ToString());
        if (code != 0) {
            string mes = json["msg"].ToString();
            Debug.Log("ResolverJobList Error!" + mes);
            return;
        }

        CUserInfo m_UserInfo = CUserInfoManager.instance.m_UserInfo;
        JsonData valueJson = json["data"];
        m_UserInfo.StrUserID = valueJson["Id"].ToString();
        m_UserInfo.StrUserName = valueJson["Name"].ToString();
        m_UserInfo.StrPhoneNumber = valueJson["Phone"].ToString();
        m_UserInfo.m_strMail = valueJson["Email"].ToString();
        m_UserInfo.m_strInvitation = valueJson["InviteCode"].ToString();
        string m_Occupation = valueJson["Occupation"].ToString();
        m_UserInfo.StrJobName = m_Occupation;
        m_UserInfo.StrJobName = valueJson["Role"].ToString();
        m_UserInfo.StrJobID = valueJson["RoleId"].ToString();

        m_UserInfo.StrSchoolName = valueJson["SchoolName"].ToString();
        m_UserInfo.StrSchoolID = valueJson["DepId"].ToString();
        m_UserInfo.IsTeacher = bool.Parse(valueJson["IsTeacher"].ToString());
        string m_Token = valueJson["Token"].ToString();
        m_UserInfo.m_Token = m_Token;

        // LeftDays may be fractional and is rounded up, for example 2.1 becomes 3 free days and
        // 0.0 stays 0.
        float overDate = float.Parse(valueJson["LeftDays"].ToString());
        CUserInfoManager.instance.m_UserInfo.m_FreeDay = (int)Math.Ceiling(overDate);
        CUserInfoManager.instance.m_UserInfo.m_Token = valueJson["Token"].ToString();

        // Marks the user logged in and saves the token through the XML info manager so it is kept
        // beyond this screen.
        CUserInfoManager.instance.m_LoginStatus = true;
        CXMLInfoManager.instance.UpdateTokenXMLInfo(m_Token);

        // Teachers get true only when a card was uploaded, for example a teacher who registered
        // with an invite code alone gets false; non-teachers always get false.
        if(NextCallback != null) {
            if(m_JobDropdown.m_isTeacher) {
                NextCallback(m_isTeacherCardURL);
            }
            else {
                NextCallback(false);
            }
        }
    }

    /// <summary>
    /// Builds an OpenFileName block for the native open dialog. The file and title buffers are 256
    /// and 64 characters, and their lengths are passed as the maximums. If the dialog returns
    /// false, for example on cancel, nothing changes.
    /// </summary>
    public void OnClickOpenLoad() {
        OpenFileName openFileName = new OpenFileName();
        openFileName.structSize = Marshal.SizeOf(openFileName);
        openFileName.dlgOwner = IntPtr.Zero;
        // The filter is a description and a semicolon-separated pattern list separated by a null
        // character.
        openFileName.filter = "图片文件(*.jpg*.png)\0*.jpg;*.png";
        openFileName.file = new string(new char[256]);
        openFileName.maxFile = openFileName.file.Length;
        openFileName.fileTitle = new string(new char[64]);
        openFileName.maxFileTitle = openFileName.fileTitle.Length;
        openFileName.initialDir = Application.dataPath;
        openFileName.title = "选择上传图片";
        openFileName.defExt = "JPG";
        openFileName.flags = 0x00080000 | 0x00001000 | 0x00000800 | 0x00000008;

        // A chosen file path is shown in the read-only path field, and the upload starts at once,
        // with no further confirmation.
        if(WindowDll.GetOpenFileName(openFileName)) {
            CDebug.Log("Selected file with full path: {0}" + openFileName.file);
            m_UpLoadPath = openFileName.file;
            m_strCardPath.text = m_UpLoadPath;
            UpLoad();
        }
    }

    /// <summary>
    /// InspectPassword is not called here; the confirmation check compares against m_Password as
    /// last stored when the password field finished editing. The teacher and agreement checks run
    /// only when school, job and password all pass.
    /// </summary>
    private void InspectRegisterInfo() {
        InspectSchoolInfo();
        InspectJobInfo();
        InspectConfirmPassword();
        if(m_isSchoolInfo && m_isJobInfo && m_isPassword) {
            InspectIsTearcher();
        }
    }

    /// <summary>
    /// Only the name is tested for emptiness; the ID is copied as is.
    /// </summary>
    private void InspectSchoolInfo() {
        m_strSchoolName = m_SchoolDropdown.m_strSchoolName;
        m_strSchoolID = m_SchoolDropdown.m_strSchoolID;
        if(m_strSchoolName.Length <= 0) {
            tipSchool.gameObject.SetActive(true);
            m_isSchoolInfo = false;
        }
        else {
            tipSchool.gameObject.SetActive(false);
            m_isSchoolInfo = true;
        }
    }

    private void InspectJobInfo() {
        m_strJobName = m_JobDropdown.m_JobName;
        m_strJobID = m_JobDropdown.m_JobID;
        if(m_strJobName.Length <= 0) {
            m_isJobInfo = false;
            tipProfession.gameObject.SetActive(true);
        }
        else {
            m_isJobInfo = true;
            tipProfession.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A teacher needs a validated invite code or an uploaded card. Without either, the service tip
    /// explains this and the agreement flag keeps its previous value, but CanRegister still fails
    /// on the same condition.
    /// </summary>
    private void InspectIsTearcher() {
        if(m_JobDropdown.m_isTeacher) {
            if(m_isTeacherInviteCode || m_isTeacherCardURL) {
                InspectIsOnServerTips();
            }
            else {
                tipService.gameObject.SetActive(true);
                tipService.text = "很抱歉，邀请码或证件必须二选一，如没有请联系我们，我们会尽快为您解决";
            }
        }
        else {
            InspectIsOnServerTips();
        }
    }

    /// <summary>
    /// Sets m_isAgreeRegister from the toggle and shows the service tip with a request to read the
    /// agreement when it is off.
    /// </summary>
    private void InspectIsOnServerTips() {
        if(agreeTog.isOn) {
            m_isAgreeRegister = true;
            tipService.gameObject.SetActive(false);
        }
        else {
            m_isAgreeRegister = false;
            tipService.gameObject.SetActive(true);
            tipService.text = "请认真查看我们的服务协议，确认无误后勾选同意";
        }
    }

    /// <summary>
    /// The flag is cleared first so an edited code counts as invalid until the server confirms it.
    /// An empty code shows the tip only for teachers, and not when a card path was already chosen.
    /// </summary>
    private void InspectInviteCodeInfo() {
        m_isTeacherInviteCode = false;
        m_strInviteCode = InviteCodeIF.text;
        if(m_strInviteCode.Length <= 0) {
            tipInviteCode.gameObject.SetActive(m_JobDropdown.m_isTeacher);
            if(m_UpLoadPath.Length > 0) {
                tipInviteCode.gameObject.SetActive(false);
            }
            tipInviteCode.text = "请输入邀请码！";
        }
        else {
            tipInviteCode.gameObject.SetActive(false);
            Singleton<PostMgr>.GetInst().GetValidInviteCode(m_strInviteCode, ResolverInviteCodeJson);
        }
    }

    /// <summary>
    /// On failure the server message becomes the tip text, shown only when the chosen job is a
    /// teacher job; on success the flag is set and the tip hidden.
    /// </summary>
    private void ResolverInviteCodeJson(JsonData json) {

        int code = int.Parse(json["code"].ToString());
        if (code != 0) {
            string mes = json["msg"].ToString();
            tipInviteCode.gameObject.SetActive(m_JobDropdown.m_isTeacher);
            tipInviteCode.text = mes;
            CDebug.Log("ResolverLearnCollection Error!" + mes);
            return;
        }

        string mm = json["data"].ToString();
        m_isTeacherInviteCode = true;
        tipInviteCode.gameObject.SetActive(false);
    }

    /// <summary>
    /// Failures clear m_isPassword, but success does not set it; only a matching confirmation in
    /// InspectConfirmPassword can set it true.
    /// </summary>
    private void InspectPassword() {
        m_Password = passwordIF.text;
        if(m_Password.Length <= 0) {
            tipPassword.text = "密码栏不能为空！";
            tipPassword.gameObject.SetActive(true);
            m_isPassword = false;
        }
        else if(!Utils.IsTruePassword(m_Password)) {
            tipPassword.text = "密码长度为6~18位字母和数字的组合！";
            tipPassword.gameObject.SetActive(true);
            m_isPassword = false;
        }
        else {
            tipPassword.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Validates the confirmation the same way as the password, then requires CompareTo to return
    /// zero against m_Password before setting m_isPassword.
    /// </summary>
    private void InspectConfirmPassword() {
        m_strConfirmPassword = confirmPassIF.text;
        if(m_strConfirmPassword.Length <= 0) {
            tipConfirmPassword.text = "密码栏不能为空！";
            tipConfirmPassword.gameObject.SetActive(true);
            m_isPassword = false;
        }
        else if(!Utils.IsTruePassword(m_strConfirmPassword)) {
            tipConfirmPassword.text = "密码长度为6~18位字母和数字的组合！";
            tipConfirmPassword.gameObject.SetActive(true);
            m_isPassword = false;
        }
        else {
            if(m_strConfirmPassword.CompareTo(m_Password) == 0) {
                m_isPassword = true;
                tipConfirmPassword.gameObject.SetActive(false);
            }
            else {
                tipConfirmPassword.text = "两次输入的密码不一致，请确认！";
                tipConfirmPassword.gameObject.SetActive(true);
                m_isPassword = false;
            }
        }
    }

    /// <summary>
    /// An empty path does nothing, so no coroutine starts and the select button stays enabled.
    /// </summary>
    public void UpLoad() {
        if(m_UpLoadPath.Length > 0) {
            StartCoroutine(OnLoadImage(m_UpLoadPath));
        }
    }

    /// <summary>
    /// Disables the select button for the whole read and upload. It is re-enabled here on a read
    /// error, or in ResolverUpLoadingCard once the server replies.
    /// </summary>
    private IEnumerator OnLoadImage(string path) {
        btnSelectFile.interactable = false;
        string filePath = "file://" + path;
        var www = new WWW(filePath);
        yield return www;
        if(www.error != null) {
            CDebug.LogError(filePath + www.error);
            btnSelectFile.interactable = true;
        }
        else {
            // Destroying the old texture before keeping the new one prevents repeated selections
            // from piling up textures.
            if(m_TempImage != null) {
                Destroy(m_TempImage);
            }
            m_TempImage = www.texture;
            Singleton<PostMgr>.GetInst().UpLoadingCard(m_TempImage, ResolverUpLoadingCard);
        }
    }

    /// <summary>
    /// On any reply the select button is enabled again. Only a zero code stores the imageUrl and
    /// marks the card as uploaded.
    /// </summary>
    private void ResolverUpLoadingCard(JsonData json) {
        int code = int.Parse(json["code"].ToString());
        if(code != 0) {
            string mes = json["msg"].ToString();
            CDebug.Log("ResolverJobList Error!" + mes);
            btnSelectFile.interactable = true;
            return;
        }

        int countCardList = json["data"].Count;
        JsonData valueJson = json["data"];
        string url = valueJson["imageUrl"].ToString();
        m_UserCardURL = url;
        m_isTeacherCardURL = true;
        btnSelectFile.interactable = true;
    }

    /// <summary>
    /// Both roles need the school, job, password and agreement flags. Teachers also need a
    /// validated invite code or an uploaded card; for example, a teacher whose invite check failed
    /// but whose card uploaded passes.
    /// </summary>
    private bool CanRegister {
        get {
            bool isTeacher = m_JobDropdown.m_isTeacher;
            if(isTeacher) {
                if(m_isSchoolInfo && m_isJobInfo && m_isPassword && m_isAgreeRegister) {
                    if(m_isTeacherInviteCode || m_isTeacherCardURL) {
                        return true;
                    }
                    else {
                        return false;
                    }
                }
                else {
                    return false;
                }
            }
            else {
                if(m_isSchoolInfo && m_isJobInfo && m_isPassword && m_isAgreeRegister) {
                    return true;
                }
                else {
                    return false;
                }
            }
        }
    }
}
