/*
 * Second recovery step: collects a new password twice. When a field loses focus, a tip appears if
 * it is empty, fails Utils.IsTruePassword, or differs from the other field, and each tip hides as
 * soon as its field changes. NextStep repeats those checks, then sends the user name, the new
 * password and the code stored by RecoverFirst through GetResetPassword. The reply's boolean data
 * is passed to the action set by InitRecoverNext.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using LitJson;

public class RecoverNext : MonoBehaviour {

    public Text tipassword;
    public Text tipConfirmassword;
    public InputField inputPassIF;
    public InputField inputconfirmPassIF;
    public Button btnNextStep;

    /// <summary>
    /// Set by InitRecoverNext; ResolverJs calls it with the reset result.
    /// </summary>
    private Action<bool> sucessTip;
    //密码是否通过
    private bool isPassword;
	// Use this for initialization
	void Start () {

        inputPassIF.onValueChanged.AddListener((a) =>
        {
            ipassOnValueChange();
        });

        inputconfirmPassIF.onValueChanged.AddListener((a) =>
        {
            confimOnValueChange();
        });

        inputPassIF.onEndEdit.AddListener((a) =>
        {
            inputPassIFOnEndEdit();
        });

        inputconfirmPassIF.onEndEdit.AddListener((a) =>
        {
            inputconfirmPassIFOnEndEdit();
        });

        btnNextStep.onClick.AddListener(()=> {
            NextStep();
        });

        inputPassIF.gameObject.AddComponent<ChangeCursor>();
        inputconfirmPassIF.gameObject.AddComponent<ChangeCursor>();
    }

    /// <summary>
    /// Must run before a reset reply arrives, because ResolverJs calls sucessTip directly.
    /// </summary>
    public void InitRecoverNext(Action<bool> action)
    {
        tipassword.text = string.Empty;
        tipConfirmassword.text=string.Empty;
        tipassword.gameObject.SetActive(false);
        tipConfirmassword.gameObject.SetActive(false);
        sucessTip = action;
    }

    private void ipassOnValueChange()
    {   
        if (tipassword.gameObject.activeSelf)
        {
            tipassword.gameObject.SetActive(false);
        }
    }

    private void confimOnValueChange()
    {
        if (tipConfirmassword.gameObject.activeSelf)
        {
            tipConfirmassword.gameObject.SetActive(false);
        }
    }

    private void inputPassIFOnEndEdit()
    {
        //单独判断密码是否合法
        if (inputPassIF.text == string.Empty)
        {
            tipassword.text = "密码栏不能为空！";
            tipassword.gameObject.SetActive(true);
            isPassword = false;
            return;
        }
        if (!Utils.IsTruePassword(inputPassIF.text))
        {
            tipassword.gameObject.SetActive(true);
            tipassword.text = "密码长度为6~18位的字母和数字组成！";
            isPassword = false;
            return;
        }
        // A valid password hides the tip but leaves isPassword as it was; only a matching confirm
        // field sets it to true.
        tipassword.gameObject.SetActive(false);
        
    }

    private void inputconfirmPassIFOnEndEdit()
    {
        //两次输入不能为空

        if (inputconfirmPassIF.text.Length <= 0)
        {
            tipConfirmassword.text = "密码栏不能为空！";
            tipConfirmassword.gameObject.SetActive(true);
            return;
        }
        // Checks the first field's text, so an invalid first password also flags the confirm
        // field.
        if (!Utils.IsTruePassword(inputPassIF.text))
        {
            tipConfirmassword.text = "密码长度为6~18位的字母和数字组成！";
            tipConfirmassword.gameObject.SetActive(true);
            return;
        }

        //两次输入一致
        if (inputconfirmPassIF.text.CompareTo(inputPassIF.text) == 0)
        {
            // A match here, after the first password has passed validation, marks the pair as
            // passing.
            isPassword = true;
            tipConfirmassword.gameObject.SetActive(false);
        }
        //否则要输入警告
        else
        {
            tipConfirmassword.text = "两次输入的密码不一致，请确认！";
            tipConfirmassword.gameObject.SetActive(true);
            isPassword = false;
        }
    }

    /// <summary>
    /// Checks run in order: validity, empty fields, then match; the first failure shows its tip and
    /// stops.
    /// </summary>
    private void NextStep()
    {

        //验证是两次输入的密码是否符合

        //检测密码是否通过
        if (!Utils.IsTruePassword(inputPassIF.text))
        {
            tipassword.gameObject.SetActive(true);
            tipassword.text = "密码长度为6~18位的字母和数字组成！";
            isPassword = false;
            return;
        }

        // Both empty-field tips, including the one for the confirm field, are written to the first
        // field's tip.
        if(inputPassIF.text == string.Empty)
        {
            tipassword.gameObject.SetActive(true);
            tipassword.text = "密码不能为空";
            return;
        }
        if (inputconfirmPassIF.text == string.Empty)
        {
            tipassword.gameObject.SetActive(true);
            tipassword.text = "确认密码不能为空";
            return;
        }
        if (inputconfirmPassIF.text.CompareTo(inputPassIF.text) != 0)
        {
            tipConfirmassword.text = "两次输入的密码不一致，请确认！";
            tipConfirmassword.gameObject.SetActive(true);
            isPassword = false;
            return;
        }
        string phoneNumber = CUserInfoManager.instance.m_UserInfo.StrPhoneNumber;
        string authCode = CUserInfoManager.instance.m_UserInfo.m_strCode;
        // The reset uses StrUserName and m_strCode, both written by RecoverFirst after a
        // successful code request and match.
        Singleton<PostMgr>.GetInst().GetResetPassword(CUserInfoManager.instance.m_UserInfo.StrUserName, inputPassIF.text, authCode, ResolverJs);
    }

    private void ResolverJs(JsonData js)
    {
        int code = int.Parse(js["code"].ToString());
        string msg = js["msg"].ToString();
        // bool.Parse accepts only "true" or "false" text, ignoring case, and the parsed value is
        // passed straight to the caller's action.
        bool result = bool.Parse(js["data"].ToString());
        sucessTip(result);
    }
    
    /// <summary>
    /// Tips are cleared on hide so a reopened step shows no old warnings; the inputs keep their
    /// text.
    /// </summary>
    private void OnDisable()
    {
        tipassword.text = string.Empty;
        tipConfirmassword.text = string.Empty;
        tipassword.gameObject.SetActive(false);
        tipConfirmassword.gameObject.SetActive(false);

    }
}
