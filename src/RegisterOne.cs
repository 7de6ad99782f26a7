/*
 * Drives a phone-number registration form: it checks the phone locally and on the server, requests
 * an SMS code with a resend countdown, checks the entered code, validates the password and its
 * confirmation, and then submits a register request. Five flags (isTruePhone, isAuthCodePass,
 * isPassword, isConPassword, isAgree) hold the result of each check, and ChecckPass combines them
 * before submission. Server replies come back through callbacks handed to PostMgr, and these
 * callbacks update the flags and the tip texts. InitRegisterOne resets the fields and flags and
 * stores the action to run after a successful registration. Before that action runs, the server's
 * returned profile and token are copied into the shared user info.
 */
using UnityEngine;
using UnityEngine.UI;

public class RegisterOne : MonoBehaviour
{
	public InputField         phoneIF;
	public InputField         authcodeIF;
	public InputField         passwordIF;
	public InputField         confirmPassIF;
	public Text		          tipPhoneText;
	public Text		          tipAuthCodeText;
	public Text		          tipPasswordText;
	public Text		          tipConPassText;
	public Text		          tipServiceText;
	public Text		          tipID;
	public Button             btnGetAuthCode;
	public Button             btnRigister;
	public Button             btnGoService;
	public Toggle	          agreeToggle;
	public JobDropdown        m_JobDropdown;

    /// <summary>
    /// Code last read from the code field, kept so the server-check callback can store it once it
    /// is accepted.
    /// </summary>
    string                          strCode;
	/// <summary>
	/// Code returned by the send-code request. A typed code equal to it is accepted without asking
	/// the server, and it is cleared whenever the phone number changes.
	/// </summary>
	string 							targetCode = string.Empty;
	/// <summary>
	/// Phone number from the last end-edit, compared on the next end-edit to detect a change;
	/// emptied when the local format check fails.
	/// </summary>
	string							strPhoneNumber;

    /// <summary>
    /// Starting value of the resend countdown in seconds; because GetCodeTime decrements before
    /// displaying, a value of 60 first shows 59s.
    /// </summary>
    int                             getCodeTime = 60;
    //当前倒计时 
    int                             curTime;
    bool                            isPassword;
	bool                            isConPassword;
	bool                            isAuthCodePass;
	bool                            isTruePhone;
	bool                            isAgree;

	// 如果，正使用验证码则提示正在使用
	bool							isCanGetCode = true;

	/// <summary>
	/// Deferred get-code request, run once and then cleared by ResolverCheckPhoneJson after a
	/// successful phone check.
	/// </summary>
	System.Action					GetCodeCallback;
	System.Action 					NextStep;           // 进入下步操作

	/// <summary>
	/// Each field's change event hides its own tip and its end-edit event validates it. The confirm
	/// field's validation is hooked to value changes, so it reruns on every keystroke. The toggle
	/// shows the service tip while unchecked and copies its state into isAgree.
	/// </summary>
	void Start ()
	{
		phoneIF.onValueChanged.AddListener((string a) => { ValueChangephoneIF (); });
		phoneIF.onEndEdit.AddListener ((string a) => { PhoneOnEndEdit (); });

		authcodeIF.onValueChanged.AddListener ((string a) => { ValueChangeauthcodeIF (); });
		authcodeIF.onEndEdit.AddListener ((string a) => { AuthCodeOnEndEdit (); });

		passwordIF.onValueChanged.AddListener ((string a) => { ValueChangepasswordIF (); });
		passwordIF.onEndEdit.AddListener ((string a) => { PasswordOnEndit (); });

		confirmPassIF.onValueChanged.AddListener ((string a) => { ValueChangeConformIF (); });
		confirmPassIF.onValueChanged.AddListener ((string a) => { ConfirmPassOnEidt (); });

		btnGetAuthCode.onClick.AddListener (() => { GetAuthCode (); });
		btnRigister.onClick.AddListener (() => { GetRigister (); });
		btnGoService.onClick.AddListener (() => { GetGoService (); });
		agreeToggle.onValueChanged.AddListener ((bool isOn) => {
			tipServiceText.gameObject.SetActive(!isOn);
			isAgree = isOn;
		});

		phoneIF.gameObject.AddComponent<ChangeCursor>();
		authcodeIF.gameObject.AddComponent<ChangeCursor>();
		passwordIF.gameObject.AddComponent<ChangeCursor>();
		confirmPassIF.gameObject.AddComponent<ChangeCursor>();
    }

	/// <summary>
	/// Hides the phone tip as soon as the user edits the field; the other three ValueChange
	/// handlers do the same for their own tips.
	/// </summary>
	void ValueChangephoneIF()
	{
		if (tipPhoneText.gameObject.activeSelf) {
			tipPhoneText.gameObject.SetActive (false);
		}
	}

	void ValueChangeauthcodeIF()
	{
		if (tipAuthCodeText.gameObject.activeSelf) {
			tipAuthCodeText.gameObject.SetActive (false);
		}
	}

	void ValueChangepasswordIF()
	{
		if (tipPasswordText.gameObject.activeSelf) {
			tipPasswordText.gameObject.SetActive (false);
		}
	}

	void ValueChangeConformIF()
	{
		if (tipConPassText.gameObject.activeSelf) {
			tipConPassText.gameObject.SetActive (false);
		}
	}

	// 直接验证手机号
	void PhoneOnEndEdit()
	{
		// 如果信息 变更
		if (strPhoneNumber != phoneIF.text) {
			// A different number invalidates any code already sent or verified for the old one.
			targetCode = string.Empty;
			isAuthCodePass = false;
		}
		// For a changed 11-character entry, the countdown is stopped and the button restored so a
		// code can be requested for the new number; shorter entries keep the current button state.
		if (strPhoneNumber != phoneIF.text && phoneIF.text.Length == 11) {
			btnGetAuthCode.GetComponentInChildren<Text>().text = "获取验证码";
			btnGetAuthCode.interactable = true;
			tipAuthCodeText.gameObject.SetActive(false);
			CancelInvoke("GetCodeTime");
		}
		// Stored before validation so the next end-edit can tell whether the text changed.
		strPhoneNumber = phoneIF.text;
		// 正则验证 是否满足手机号
		string checkPhone = Utils.ChecckPhone(strPhoneNumber.Trim());
		// A non-empty result from ChecckPhone is the error message to display. Clearing the stored
		// number makes the next end-edit count as a change and makes GetAuthCode skip its send
		// request.
		if(checkPhone.Length > 0)
		{
			tipPhoneText.gameObject.SetActive (true);
			tipPhoneText.text = checkPhone;
			strPhoneNumber = string.Empty;
			isCanGetCode = true;
			return;  
		}

		// Server check of the number; ResolverCheckPhoneJson handles the reply.
		Singleton<PostMgr>.GetInst().GetCheckPhone (strPhoneNumber, ResolverCheckPhoneJson) ;
    }

	/// <summary>
	/// 验证 手机号码 返回值
	/// </summary>
	/// <param name="json">
	///	e{ "msg":"","code":0,"data":"169764" }
	///</param>
	void ResolverCheckPhoneJson(LitJson.JsonData json)
	{
		isCanGetCode = true;
		int code = int.Parse(ObjectExt.ObjToString(json["code"], string.Empty));

		if(code != 0)
		{
			string error = ObjectExt.ObjToString(json["msg"], string.Empty);
			tipPhoneText.gameObject.SetActive (true);
			tipPhoneText.text = error;
			CDebug.Log ("注册提示---------------------->" + error);
			isTruePhone = false;
			return;
		}

		isTruePhone = true;

		CUserInfoManager.instance.m_UserInfo.StrPhoneNumber = strPhoneNumber;

		if (GetCodeCallback != null) {
			GetCodeCallback ();
			GetCodeCallback = null;
		}
	}

	// 直接验证验证码是否符合
	void AuthCodeOnEndEdit()
	{
		// Empty input fails at once. A code equal to targetCode passes locally, and any other code
		// is sent to the server with the stored phone number.
		strCode = authcodeIF.text;
		if(strCode.Length <= 0)
		{
			tipAuthCodeText.gameObject.SetActive (true);
			tipAuthCodeText.text = "验证码不能为空";
			isAuthCodePass = false;
			return;
		}

		// 核对验证码
		if (strCode.CompareTo (targetCode) != 0) {
			// The pass flag is not changed here; ResolverCheckSmsCodeJson sets it when the reply
			// arrives.
			Singleton<PostMgr>.GetInst().CheckSmsCode (strPhoneNumber, strCode, "0", ResolverCheckSmsCodeJson);
			return;
		}

		CUserInfoManager.instance.m_UserInfo.m_strCode = strCode;
		isAuthCodePass = true;
    }

	/// <summary>
	/// 验证手机号和验证码 是否正确
	/// </summary>
	/// <param name="json">
	///	json { "msg":"","code":0,"data":true} 
	///</param>
	void ResolverCheckSmsCodeJson(LitJson.JsonData json)
	{
		int code = int.Parse(ObjectExt.ObjToString(json["code"], string.Empty));

		//0成功
		if(code != 0)
		{
			tipAuthCodeText.gameObject.SetActive (true);
			tipAuthCodeText.text = "请输入正确的验证码";
			isAuthCodePass = false;
			tipAuthCodeText.gameObject.SetActive(true);
			string error = ObjectExt.ObjToString(json["msg"], string.Empty);
			tipAuthCodeText.text = error;
			CDebug.LogError ("ResolverCheckSmsCodeJson Error!" + error);
			return;
		}
		CUserInfoManager.instance.m_UserInfo.m_strCode = strCode;
		isAuthCodePass = true;
	}

    //获取验证码
    void GetAuthCode()
    {
		if (!isCanGetCode) {
			GetCodeCallback = () => { GetAuthCode(); };
			return;
		}

		//手机号不正确
		if (phoneIF.text.Length < 11) {
			// With fewer than 11 characters, ChecckPhone supplies the message to show.
			tipPhoneText.gameObject.SetActive (true);
			tipPhoneText.text = Utils.ChecckPhone(phoneIF.text.Trim());
			return;
		}

		// 没核对手机号 再次核对
		if (!isTruePhone) {
			// The server has not yet confirmed the phone, so the check is started again and the
			// user is asked to retry; this click requests no code.
			PhoneOnEndEdit ();
			tipPhoneText.gameObject.SetActive (true);
			tipPhoneText.text = "请输入正确的手机号！";
			return;
		}
			
		tipPhoneText.gameObject.SetActive (false);
		// Stays disabled until ResolverJson either starts the countdown or schedules
		// RestGetAuthCodeTips.
		btnGetAuthCode.interactable = false;
		if(strPhoneNumber.Length > 0)
			Singleton<PostMgr>.GetInst().GetValidatePhoneAsync (strPhoneNumber, "0", ResolverJson);
		else
			tipPhoneText.text = "请输入正确的手机号";
    }
		
	/// <summary>
	/// Handles the send-code reply. On failure the button shows the server message and
	/// RestGetAuthCodeTips re-enables it after 3 seconds. On success the returned data becomes
	/// targetCode and a one-second repeating countdown starts from getCodeTime.
	/// </summary>
	void ResolverJson(LitJson.JsonData json)
	{
		int code = int.Parse(ObjectExt.ObjToString(json["code"], string.Empty));

		// 不对
		if(code != 0)
		{
			string error = ObjectExt.ObjToString(json["msg"], string.Empty);
			btnGetAuthCode.GetComponentInChildren<Text> ().text = "请勿" + error;
			btnGetAuthCode.interactable = false;
			Invoke ("RestGetAuthCodeTips", 3f);
			CDebug.Log ("ResolverLearnCollection Error!" + error);
			return;
		}

		string data = ObjectExt.ObjToString(json["data"], string.Empty);
		targetCode = data;

		btnGetAuthCode.interactable = false;
		curTime = getCodeTime;
		InvokeRepeating("GetCodeTime", 1, 1);
	}
		
    /// <summary>
    /// Called every second by InvokeRepeating. At 0 it restores the label, re-enables the button
    /// and cancels itself; PhoneOnEndEdit also cancels it when the number changes.
    /// </summary>
    void GetCodeTime()
    {
        curTime -= 1;
		btnGetAuthCode.GetComponentInChildren<Text>().text = string.Format("{0}s后重新获取", curTime);
        if (curTime <= 0)
        {
			btnGetAuthCode.GetComponentInChildren<Text>().text = string.Format("获取验证码");
			btnGetAuthCode.interactable = true;
            CancelInvoke("GetCodeTime");
        }
    }

	void RestGetAuthCodeTips()
	{
		btnGetAuthCode.GetComponentInChildren<Text>().text = string.Format("获取验证码");
		btnGetAuthCode.interactable = true;
	}

    //设置密码
	void PasswordOnEndit()
    {
		// Utils.IsTruePassword decides validity, and on failure the tip shows the password rule.
		if (!Utils.IsTruePassword(passwordIF.text)) {
			tipPasswordText.text = "密码由6-18位数字和字母组成";
			tipPasswordText.gameObject.SetActive (true);
			isPassword = false;
		} else {
			isPassword = true;
		}
    }

    //确认密码
	void ConfirmPassOnEidt()
    {
		// An empty confirmation shows a prompt and returns before isConPassword is updated, so the
		// flag keeps its earlier value.
		if (confirmPassIF.text == string.Empty) {
			tipConPassText.text = "请再次输入确认密码";
			tipConPassText.gameObject.SetActive (true);
			return;
		}

		// CompareTo uses a culture-sensitive comparison, and a result of 0 counts as matching.
		if (confirmPassIF.text.CompareTo (passwordIF.text) != 0) {
			tipConPassText.text = "两次输入的密码不一致，请确认无误之后再次输入";
			tipConPassText.gameObject.SetActive (true);
			isConPassword = false;
		} else {
			isConPassword = true;
		}
    }

    /// <summary>
    /// If any flag is still false, every validator reruns so the relevant tips appear; the server
    /// checks answer later. A missing job selection stops here. The request is sent only if
    /// ChecckPass holds at this point, which can still be false while server replies are pending.
    /// </summary>
    void GetRigister()
    {
		bool isOn = true;
		if (!ChecckPass()) {
			PhoneOnEndEdit ();
			AuthCodeOnEndEdit ();
			PasswordOnEndit ();
			ConfirmPassOnEidt ();
			tipID.gameObject.SetActive (m_JobDropdown.m_JobID.Length <= 0 ? true : false);
		}
		// Shows the service tip when the agreement toggle is off.
		tipServiceText.gameObject.SetActive(!(agreeToggle.isOn == isOn));
		if (m_JobDropdown.m_JobID.Length <= 0) {
			tipID.gameObject.SetActive (true);
			return;
		}
			
		if (ChecckPass()) {
			// Most register parameters are passed empty; only the phone, "cn", both passwords, the
			// SMS code and the job ID are filled.
			Singleton<PostMgr>.GetInst().GetRegister ("", phoneIF.text, "", "", "", "cn", "", "", 
				"", "", "", "", passwordIF.text, confirmPassIF.text, authcodeIF.text, 
                m_JobDropdown.m_JobID, string.Empty, string.Empty, string.Empty, string.Empty, ResolverJsonRegister);
		}
    }

	/// <summary>
	/// True only when all five checks have passed.
	/// </summary>
	bool ChecckPass()
	{
		if(isPassword && isConPassword && isAgree && isAuthCodePass && isTruePhone)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// On code 0 this copies the returned profile fields, token and remaining days into the shared
	/// user info, marks the user logged in, writes the token through CXMLInfoManager and runs
	/// NextStep. A non-zero code is only logged, and no tip is shown.
	/// </summary>
	void ResolverJsonRegister(LitJson.JsonData json)
	{
		int code = int.Parse(ObjectExt.ObjToString(json["code"], string.Empty));
		if (code != 0) {
			string error = ObjectExt.ObjToString(json["msg"], string.Empty);
			Debug.Log("ResolverJobList Error!" + error);
			return;
		}

		//保存注册信息返回信息
		CUserInfo userInfo = CUserInfoManager.instance.m_UserInfo;
		LitJson.JsonData regInfo = json["data"];

		userInfo = CUserInfoManager.instance.m_UserInfo;
		userInfo.StrUserID     = ObjectExt.ObjToString(regInfo["Id"			 ], string.Empty);
		userInfo.StrUserName   = ObjectExt.ObjToString(regInfo["UserName"	 ], string.Empty);
		userInfo.StrName       = ObjectExt.ObjToString(regInfo["Name"		 ], string.Empty);
		userInfo.StrPhoneNumber= ObjectExt.ObjToString(regInfo["Phone"		 ], string.Empty);
		userInfo.m_strMail     = ObjectExt.ObjToString(regInfo["Email"		 ], string.Empty);
		userInfo.m_strInvitation= ObjectExt.ObjToString(regInfo["InviteCode" ], string.Empty);
		userInfo.StrJobName    = ObjectExt.ObjToString(regInfo["Role"		 ], string.Empty);
		userInfo.StrJobID      = ObjectExt.ObjToString(regInfo["RoleId"		 ], string.Empty);

		userInfo.StrSchoolName = ObjectExt.ObjToString(regInfo["SchoolName"  ], string.Empty);
		userInfo.StrSchoolID   = ObjectExt.ObjToString(regInfo["DepartmentId"], string.Empty);
		// bool.Parse throws unless the value reads as true or false, ignoring case; the VIP code
		// is read only for teachers.
		userInfo.IsTeacher =  bool.Parse(ObjectExt.ObjToString(regInfo["IsTeacher"], string.Empty));
		if (userInfo.IsTeacher) 
		{
			userInfo.m_strVipCode= ObjectExt.ObjToString(regInfo["VipCode"   ], string.Empty);
		}
		userInfo.m_strCardURL  = ObjectExt.ObjToString(regInfo["CardImgUrl" ], string.Empty);
		userInfo.m_teacherInviteCode = ObjectExt.ObjToString(regInfo["TeacherInviteCode"],string.Empty);

		userInfo.m_strClassName = ObjectExt.ObjToString(regInfo["ClassName"], string.Empty);
		userInfo.m_strGrade = ObjectExt.ObjToString(regInfo["Grade"        ], string.Empty);
        userInfo.m_strFocusCateId = ObjectExt.ObjToString(regInfo["FocusCateId"], string.Empty);

        userInfo.m_strPCdoe    = ObjectExt.ObjToString(regInfo["PCode"], string.Empty);
        userInfo.m_strPName    = ObjectExt.ObjToString(regInfo["PName"], string.Empty);

        userInfo.m_strCCdoe = ObjectExt.ObjToString(regInfo["CCode"], string.Empty);
        userInfo.m_strCityName = ObjectExt.ObjToString(regInfo["CityName"], string.Empty);

        userInfo.m_strCityCdoe = ObjectExt.ObjToString(regInfo["CityCode"], string.Empty);
        userInfo.m_strDistrictCode = ObjectExt.ObjToString(regInfo["DistrictCode"], string.Empty);
        userInfo.m_strDistrictName = ObjectExt.ObjToString(regInfo["DistrictName"], string.Empty);

		string token = ObjectExt.ObjToString(regInfo["Token"], string.Empty);
		userInfo.m_Token = token;

		// A fractional LeftDays value is rounded up, so 2.3 becomes 3 free days.
		float leftdata = float.Parse(ObjectExt.ObjToString(regInfo["LeftDays"], string.Empty));
		CUserInfoManager.instance.m_UserInfo.m_FreeDay = (int)System.Math.Ceiling(leftdata);
		CUserInfoManager.instance.m_UserInfo.m_Token = ObjectExt.ObjToString(regInfo["Token"], string.Empty);
		CUserInfoManager.instance.m_LoginStatus = true;
		CXMLInfoManager.instance.UpdateTokenXMLInfo(token);

		// Skipped when InitRegisterOne stored no action.
		if (NextStep == null)
            return;

        NextStep();

    }

	/// <summary>
	/// Asks the help widget, through the event manager, to open the service agreement.
	/// </summary>
	void GetGoService()
	{
		EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<HelpWidget.HelpWidgetQuestionInfo> (CKEventId.GAME_MESSAGE_HELPWIDGET_WIDGET_INIT, HelpWidget.HelpWidgetQuestionInfo.ServiceAgreement);
	}

    /// <summary>
    /// Clears the fields and sets the checks to false, except isAgree, which follows the toggle's
    /// current state. It also resets the job dropdown label and stores the action to run after
    /// registration.
    /// </summary>
    public void InitRegisterOne(System.Action action)
    {
		// 显示日常使用内容
		phoneIF.text      = string.Empty;
		authcodeIF.text   = string.Empty;
		passwordIF.text   = string.Empty;
		confirmPassIF.text = string.Empty;
		isTruePhone       = false;
		isAuthCodePass    = false;
		isPassword        = false;
        isConPassword     = false;
		isAgree           = agreeToggle.isOn;

		m_JobDropdown.m_JobName = string.Empty;
		m_JobDropdown.m_lbNameText.text = "请选择您的职业";
		// Choosing a job hides the job tip.
		m_JobDropdown.m_ChooseCallback = () => { HideTip ();};
		// 隐藏错误提示
		tipPhoneText.gameObject.SetActive(false);
		tipPhoneText.text = "手机号码不能为空";

		tipAuthCodeText.gameObject.SetActive(false);
		tipAuthCodeText.text = "验证码不能为空";
			
		tipPasswordText.gameObject.SetActive(false);
		tipPasswordText.text = "密码不能为空";

		// Hidden after the fields are cleared, because clearing the confirm field fires its change
		// listener, which shows this tip.
		tipConPassText.gameObject.SetActive(false);
		tipConPassText.text = "请再次输入密码确认";

		tipServiceText.gameObject.SetActive(false);
		tipID.gameObject.SetActive(false);

        NextStep = action;
    }

	void HideTip()
	{
		tipID.gameObject.SetActive (false);
	}
}
