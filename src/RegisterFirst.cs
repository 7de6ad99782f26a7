/*
 * Drives the first registration step. The user name, phone number and SMS code fields are each
 * checked when editing ends, and typing only hides that field's tip. Requesting a code needs a
 * phone number the server has accepted. The reply supplies a target code and starts a one-second
 * countdown before another request is allowed. The step counts as done (m_isSucceed) once the
 * entered code matches the target or the server accepts it. Only then does the next button run the
 * callback stored by InitRegisterFirstWidget, which also clears every field and flag.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RegisterFirst : MonoBehaviour
{
    public InputField m_InputUserName;
    public InputField phoneIF;
    public InputField captchaIF;
    public Text tipUserName;
    public Text tipPhone;
    public Text tipAuthCode;
    public Button btnGetAuthCode;
    public Text m_tipGetAuthCodeTime;
    public Button btnGetNextStep;

    /// <summary>
    /// Seconds left before another code request; GetCodeTime lowers it once per second.
    /// </summary>
    int m_nCurrTime = 0;

    string m_strPhoneNumber = string.Empty;
    string m_strUserName = string.Empty;
    string m_strCode = string.Empty;
    /// <summary>
    /// Holds the code returned in ResolverJson, so AuthCodeEndEdit can accept a match without a
    /// request. It is emptied whenever the phone number changes.
    /// </summary>
    string m_strTargetCode = string.Empty;
    int m_nGetCodeTime = 60;

    bool m_isTruePhone;
    bool m_isSucceed = false;
    /// <summary>
    /// Stays false from a phone edit until that number's check finishes. GetCode defers itself
    /// while this is false.
    /// </summary>
    bool m_isCanGetCode = true;
    /// <summary>
    /// Holds a single deferred GetCode retry. ResolverCheckPhoneJson runs and clears it only after
    /// a successful phone check.
    /// </summary>
    System.Action m_GetCodeCallback;

    System.Action m_NextStep;

    void Start()
    {
        m_InputUserName.onValueChanged.AddListener(delegate { UserNameValueChanged(); });
        phoneIF.onValueChanged.AddListener(delegate { PhoneNumberValueChanged(); });
        captchaIF.onValueChanged.AddListener(delegate { AuthCodeValueChanged(); });
         
        m_InputUserName.onEndEdit.AddListener(delegate { UserNameEndEdit(); });
        phoneIF.onEndEdit.AddListener(delegate { PhoneNumberEndEdit(); });
        captchaIF.onEndEdit.AddListener(delegate { AuthCodeEndEdit(); });

        btnGetAuthCode.onClick.AddListener(delegate { GetCode(); });
        btnGetNextStep.onClick.AddListener(delegate { NextStep(); });

        phoneIF.gameObject.AddComponent<ChangeCursor>();
        captchaIF.gameObject.AddComponent<ChangeCursor>();
    }

    /// <summary>
    /// 进入下一页面
    /// </summary>
    void NextStep()
    {
        if (m_isSucceed)
        {
            m_NextStep();
        }
    }

    /// <summary>
    /// 用户名改变
    /// </summary>
    void UserNameValueChanged()
    {
        if (tipUserName.gameObject.activeSelf)
        {
            tipUserName.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 手机号改变
    /// </summary>
    void PhoneNumberValueChanged()
    {
        // Typing marks the phone as unchecked, so a code request made before end-edit finishes is
        // queued rather than sent.
        m_isCanGetCode = false;
        if (tipPhone.gameObject.activeSelf)
        {
            tipPhone.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 验证码改变
    /// </summary>
    void AuthCodeValueChanged()
    {
        if (tipAuthCode.gameObject.activeSelf)
        {
            tipAuthCode.gameObject.SetActive(false);
        }
    }

   /// <summary>
   /// 验证码错误提示
   /// </summary>
    void AuthCodeEndEdit()
    {
        m_strCode = captchaIF.text;
        if (m_strCode.Length <= 0)
        {
            tipAuthCode.gameObject.SetActive(true);
            tipAuthCode.text = "验证码不能为空";
            m_isSucceed = false;
            return;
        }
        // When the target is empty, any non-empty input falls through to the server check below.
        if(m_strCode.CompareTo(m_strTargetCode) == 0)
        {
            CUserInfoManager.instance.m_UserInfo.m_strCode = m_strCode;
            m_isSucceed = true;
            return;
        }
        Singleton<PostMgr>.GetInst().CheckSmsCode(m_strPhoneNumber, m_strCode, "0", ResolverCheckSmsCodeJson);
    }

    /// <summary>
    /// 验证码校验
    /// </summary>
    /// <param name="json"></param>
    void ResolverCheckSmsCodeJson(LitJson.JsonData json)
    {
        int code = int.Parse(json["code"].ToString());
        if(code != 0)
        {
            tipAuthCode.gameObject.SetActive(true);
            tipAuthCode.text = "请输入正确的验证码";
            m_isSucceed = false;

            // The server message overwrites the generic tip text set just above, so the server's
            // message is what is shown.
            tipAuthCode.gameObject.SetActive(true);
            string msg = json["msg"].ToString();
            tipAuthCode.text = msg;
            CDebug.LogError("ResolverCheckSmsCodeJson Error!" + msg);
            return;
        }
        CUserInfoManager.instance.m_UserInfo.m_strCode = m_strCode;
        m_isSucceed = true;
    }

    /// <summary>
    /// 用户名错误提示
    /// </summary>
    void UserNameEndEdit()
    {
        m_strUserName = m_InputUserName.text;
        if (m_strUserName.Length <= 0)
        {
            tipUserName.gameObject.SetActive(true);
            tipUserName.text = "账号不能为空！";
            return;
        }
        // The name is copied into the shared user info only when the reply code is 0.
        Singleton<PostMgr>.GetInst().CheckUserName(m_strUserName, ResolverCheckUserNameJson);
    }

    //用户名验证回调
    void ResolverCheckUserNameJson(LitJson.JsonData json)
    {
        int code = int.Parse(json["code"].ToString());
        if (code != 0)
        {
            tipUserName.gameObject.SetActive(true);
            string msg = json["msg"].ToString();
            tipUserName.text = msg;
            CDebug.LogError("ResolverCheckUserNameJson Error!" + msg);
            return;
        }
        tipUserName.gameObject.SetActive(false);
        CUserInfoManager.instance.m_UserInfo.StrUserName = m_strUserName;
    }

    /// <summary>
    /// 手机号错误提示
    /// </summary>
    void PhoneNumberEndEdit()
    {
        // These resets run only when the number differs from the last one seen, so an old target
        // code can never match a new number. A new 11-character entry also stops any running
        // countdown and re-enables the code button.
        if(m_strPhoneNumber != phoneIF.text)
        {
            m_strTargetCode = string.Empty;
            m_isSucceed = false;
            if (phoneIF.text.Length == 11)
            {
                m_tipGetAuthCodeTime.text = "获取验证码";
                btnGetAuthCode.interactable = true;
                tipAuthCode.gameObject.SetActive(false);
                CancelInvoke("GetCodeTime");
            }
        }
        
        m_strPhoneNumber = phoneIF.text;
        // ChecckPhone returns error text, which is empty when the number passes. On failure the
        // cached number is cleared and m_isCanGetCode is restored, so GetCode is not left waiting.
        string phoneStr = Utils.ChecckPhone(m_strPhoneNumber.Trim());
        if (phoneStr.Length > 0)
        {
            tipPhone.gameObject.SetActive(true);
            tipPhone.text = phoneStr;
            m_isSucceed = false;
            m_strPhoneNumber = string.Empty;
            m_isCanGetCode = true;
            return;
        }
        //验证手机号
        Singleton<PostMgr>.GetInst().GetCheckPhone(m_strPhoneNumber, ResolverCheckPhoneJson);
    }

    // 检测手机号回调
    void ResolverCheckPhoneJson(LitJson.JsonData json)
    {
        // This is set before the code is read, so a failed reply also unblocks GetCode. A queued
        // retry stays pending until a later check succeeds.
        m_isCanGetCode = true;
        int code = int.Parse(json["code"].ToString());
        if (code != 0)
        {
            string msg = json["msg"].ToString();
            tipPhone.gameObject.SetActive(true);
            tipPhone.text = msg;
            CDebug.Log("注册提示---------------------->" + msg);
            m_isTruePhone = false;
            return;
        }
        m_isTruePhone = true;
        CUserInfoManager.instance.m_UserInfo.StrPhoneNumber = m_strPhoneNumber;

        //执行获取验证码
        if (m_GetCodeCallback != null)
        {
            m_GetCodeCallback.Invoke();
            m_GetCodeCallback = null;
        }
    }

    /// <summary>
    /// 获取验证码
    /// </summary>
    void GetCode()
    {
        if (!m_isCanGetCode)
        {
            // For example, if the user types a number and taps the button before end-edit's check
            // returns, the retry runs from ResolverCheckPhoneJson once the number is accepted.
            m_GetCodeCallback = () =>
            {
                GetCode();
            };
            return;
        }
        if (phoneIF.text.Length < 11)
        {
            tipPhone.gameObject.SetActive(true);
            tipPhone.text = Utils.ChecckPhone(phoneIF.text.Trim());
            return;
        }
        // The phone is re-checked here, and its reply may then show the server's own message in
        // place of this tip.
        if(!m_isTruePhone)
        {
            PhoneNumberEndEdit();
            tipPhone.gameObject.SetActive(true);
            tipPhone.text = "请输入正确的手机号！";
            return;
        }
        tipPhone.gameObject.SetActive(false);
        // The button is disabled before the request. ResolverJson re-enables it after three
        // seconds on error, or when the countdown ends on success.
        btnGetAuthCode.interactable = false;
        if (m_strPhoneNumber.Length > 0)
        {
            Singleton<PostMgr>.GetInst().GetValidatePhoneAsync(m_strPhoneNumber, "0",ResolverJson);
        }
        else
        {
            tipPhone.text = "请输入正确的手机号";
        }
    }

    // 获取验证码回调
    void ResolverJson(LitJson.JsonData json)
    {
        int code = int.Parse(json["code"].ToString());
        if (code != 0)
        {
            string msg = json["msg"].ToString();
            m_tipGetAuthCodeTime.text = "请勿" + msg;
            btnGetAuthCode.interactable = false;
            // Invoke finds the method by name, so renaming RestGetAuthCodeTips would silently stop
            // the button from coming back.
            Invoke("RestGetAuthCodeTips", 3f);
            CDebug.Log("ResolverLearnCollection Error!" + msg);
            return;
        }
        string value = json["data"].ToString();
        m_strTargetCode = value;
        btnGetAuthCode.interactable = false;
        m_nCurrTime = m_nGetCodeTime;
        // With m_nGetCodeTime at 60, the first tick comes after one second and shows 59. The
        // sixtieth tick reaches 0, restores the button text and stops the repeat.
        InvokeRepeating("GetCodeTime", 1, 1);
    }

    void RestGetAuthCodeTips()
    {
        m_tipGetAuthCodeTime.text = "获取验证码";
        btnGetAuthCode.interactable = true;
    }

    void GetCodeTime()
    {
        --m_nCurrTime;
        m_tipGetAuthCodeTime.text = string.Format("{0}s后重新获取", m_nCurrTime);
        if(m_nCurrTime <= 0)
        {
            m_tipGetAuthCodeTime.text = "获取验证码";
            btnGetAuthCode.interactable = true;
            CancelInvoke("GetCodeTime");
        }
    }


    /// <summary>
    /// Called by the host before the step is shown. It clears the inputs, cached values and flags,
    /// and stores the callback that NextStep runs.
    /// </summary>
    public void InitRegisterFirstWidget(System.Action action)
    {
        m_InputUserName.text = string.Empty;
        phoneIF.text = string.Empty;
        captchaIF.text = string.Empty;

        m_strPhoneNumber = string.Empty;
        m_strUserName = string.Empty;
        m_strTargetCode = string.Empty;

        m_isTruePhone = false;
        m_isSucceed = false;

        tipUserName.gameObject.SetActive(false);
        tipPhone.gameObject.SetActive(false);
        tipAuthCode.gameObject.SetActive(false);
        m_NextStep = action;
    }
}
