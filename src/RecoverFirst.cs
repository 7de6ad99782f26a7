/*
 * First step of password recovery: the user enters a phone number and a verification code. The
 * get-code button first checks the number with GetCheckPhone. A zero code in that reply counts as
 * not registered; any other code leads to a code request, whose result is stored in TargetCode
 * while a 60-second countdown locks the button. Leaving the code field compares its text with
 * TargetCode and sets isSuess, and NextStep calls the action given to InitRecoverFirst only when
 * isSuess is set.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using LitJson;

public class RecoverFirst : MonoBehaviour
{

    public InputField inputPhone;
    public InputField inputAuthCode;
    public Button btnGetAuthCode;
    public Button btnGetNextStep;

    public Text tipPhone;
    public Text tipauthCode;

    //获得的验证码
    private string TargetCode;
    //验证通过
    private bool isSuess;

    /// <summary>
    /// Set by InitRecoverFirst; NextStep calls it only after a code has matched.
    /// </summary>
    private System.Action m_NextStep;

    private bool m_isTruePhone;
    //能否获取验证码，Ture能获取验证码
    private bool m_isCanGetCode;
    /// <summary>
    /// Countdown length in seconds; curTime is reset to this value for each sent code and drops by
    /// one each second.
    /// </summary>
    private int mGetCodetime = 60;
    private int curTime = 60;
    // Use this for initialization
    private string mUserNumber=string.Empty;
    private void Start()
    {

        inputPhone.onValueChanged.AddListener((a) =>
        {
            PhoneOnValueChange();
        });

        inputAuthCode.onValueChanged.AddListener((a) =>
        {
            AuthCodeOnValueChange();
        });
        inputPhone.onEndEdit.AddListener((a) =>
        {
            PhoneEndEdit();
        });
        inputAuthCode.onEndEdit.AddListener((a) =>
        {
            AuthCodeEndEdit();
        });

        btnGetNextStep.onClick.AddListener(() =>
        {
            NextStep();
        });
        inputPhone.gameObject.AddComponent<ChangeCursor>();
        inputAuthCode.gameObject.AddComponent<ChangeCursor>();

      

    }
    //外部调用
    public void InitRecoverFirst(System.Action act)
    {
        // Clears both fields and both tips each time the recovery flow restarts.
        inputPhone.text = string.Empty;
        inputAuthCode.text = string.Empty;
        tipPhone.gameObject.SetActive(false);
        tipauthCode.gameObject.SetActive(false);

        btnGetAuthCode.onClick.AddListener(() =>
        {
            //直接获取验证码
            GetCode();
        });
        m_NextStep = act;

    }

    private void NextStep()
    {
        // Pressing next before a matching code has been entered does nothing, and no tip is shown.
        if (isSuess)
        {
            m_NextStep();
        }
    }

    private void PhoneOnValueChange()
    {
        if (tipPhone.gameObject.activeSelf)
        {
            tipPhone.gameObject.SetActive(false);
        }
    }
    private void AuthCodeOnValueChange()
    {
        if (tipauthCode.gameObject.activeSelf)
        {
            tipauthCode.gameObject.SetActive(false);
        }
    }

    //验证码
    private void AuthCodeEndEdit()
    {
        // Code checks run only after the phone check has passed; until then, leaving this field
        // does nothing.
        if (m_isCanGetCode)
        {
            if (inputAuthCode.text.Length <= 0)
            {
                tipauthCode.gameObject.SetActive(true);
                tipauthCode.text = "验证码不能为空";
                return;
            }
            // CompareTo must return 0, so the text must equal the code the server returned.
            if (inputAuthCode.text.CompareTo(TargetCode) != 0)
            {
                tipauthCode.gameObject.SetActive(true);
                tipauthCode.text = "请输入正确的验证码";
                return;
            }
            // The matched code is stored so RecoverNext can send it with the new password.
            CUserInfoManager.instance.m_UserInfo.m_strCode = TargetCode;
            isSuess = true;
        }

    }

    private void PhoneEndEdit()
    {
        // Changing to a different 11-character number resets the get-code button and stops any
        // running countdown.
        if (mUserNumber != inputPhone.text&&inputPhone.text.Length==11)
        {
            btnGetAuthCode.GetComponentInChildren<Text>().text = "获取验证码";
            btnGetAuthCode.interactable = true;
            tipauthCode.gameObject.SetActive(false);
            CancelInvoke("GetCodeTime");
        }
        mUserNumber = inputPhone.text;
        // An empty string from Utils.ChecckPhone means the number passed; any other text is shown
        // as the tip.
        string tipWord = Utils.ChecckPhone(inputPhone.text.Trim());

        CDebug.Log(inputPhone.text);
        if (tipWord.Length > 0)
        {
            tipPhone.gameObject.SetActive(true);
            tipPhone.text = tipWord;
            return;
        }
        // Only a number that passes the check is saved to the shared user info.
        CUserInfoManager.instance.m_UserInfo.StrPhoneNumber = inputPhone.text;

    }

    //手机号码输入结束，获取验证码
    private void GetCode()
    {
            // Only the length is checked here; the tip text still comes from Utils.ChecckPhone.
            if (inputPhone.text.Trim().Length != 11)
            {
                tipPhone.gameObject.SetActive(true);
                tipPhone.text = Utils.ChecckPhone(inputPhone.text.Trim());
                return;
            }

            Singleton<PostMgr>.GetInst().GetCheckPhone(inputPhone.text, ResolverCheckPhoneJson);
            
    }

    private void GetCodeTime()
    {
        // The decrement comes first, so with curTime at 60 the button shows 59s after one second
        // and unlocks when the count reaches 0, after 60 ticks.
        curTime--;

        btnGetAuthCode.GetComponentInChildren<Text>().text = string.Format("{0}s后重新获取",curTime);
        if (curTime <= 0)
        {
            btnGetAuthCode.interactable = true;
            btnGetAuthCode.GetComponentInChildren<Text>().text = "获取验证码";
            CancelInvoke("GetCodeTime");
        }
    }

    private void ResolverCheckPhoneJson(JsonData json)
    {
        int nCode = int.Parse(json["code"].ToString());
        // Here a zero code means the number is unknown, the reverse of how the other replies in
        // this class are read.
        if (nCode == 0)
        {
            string msg = json["msg"].ToString();
            tipPhone.gameObject.SetActive(true);
            tipPhone.text = "手机号码没有注册";
			UnityEngine.Debug.Log("找回提示----------------->"+msg);
            m_isTruePhone = false;
            m_isCanGetCode = false;
            return;
        }
        m_isTruePhone = true;
        m_isCanGetCode = true;
        if (m_isTruePhone && m_isCanGetCode)
        {
            // The button stays locked while the code request is pending; ResolverJson either
            // unlocks it on failure or starts the countdown on success.
            btnGetAuthCode.interactable = false;
            if (inputPhone.text.Length > 0)
            {
                Singleton<PostMgr>.GetInst().GetValidatePhoneAsync(inputPhone.text.Trim(), "1", ResolverJson);
            }
        }
        else
        {
            tipPhone.gameObject.SetActive(true);
            tipPhone.text = "手机号码没有注册";
        }

    }

    private void ResolverJson(JsonData js)
    {
        int mess = int.Parse(js["code"].ToString());
        // On failure the button shows a frequency warning and is unlocked.
        if (mess != 0)
        {
            string msg = js["msg"].ToString();
			UnityEngine.Debug.Log("重置msg--》"+msg);
           

            btnGetAuthCode.GetComponentInChildren<Text>().text = "请勿频繁获取验证码";
            btnGetAuthCode.interactable = true;
            return;
        }
        //验证手机号可以跳转页面
        CUserInfoManager.instance.m_UserInfo.StrUserName = inputPhone.text;
        string code = js["data"].ToString();
        //验证码给与赋值
        TargetCode = code;

        btnGetAuthCode.interactable = false;
        curTime = mGetCodetime;
        // The first tick comes after one second and then one every second, until GetCodeTime
        // cancels at zero.
        InvokeRepeating("GetCodeTime", 1, 1);

    }
}
