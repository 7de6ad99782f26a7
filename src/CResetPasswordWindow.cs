/*
 * Runs a change-password dialog. Each of the three fields is checked when editing ends, and typing
 * into a field hides its tip. The old password is checked by the server, and the reply sets
 * isOldPw. A matching, valid confirm entry sets isNewPw. Save sends the change request only when
 * both flags are set; otherwise it reruns all three checks so their tips appear. A successful
 * reply shows the success tip and destroys the window three seconds later.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CResetPasswordWindow : MonoBehaviour
{
    public Text m_OldPwTip;
    public Text m_NewPwTip;
    public Text m_ComfirmPwTip;
    public Text m_SucceedTip;
    public Button m_btnClose;
    public Button m_btnBG;
    public Button m_btnSave;
    public Button m_btnReturn;
    public Button m_btnForgotPassword;
    public InputField m_InputFieldPrePassword;
    public InputField m_InputFieldNewPassword;
    public InputField m_InputFieldComfirmPassword;

    string m_strPrePW = string.Empty;
    string m_strNewPW = string.Empty;
    string m_strCFPW = string.Empty;

    /// <summary>
    /// isOldPw is changed only by ResolverLogin, so it keeps its last value until the next server
    /// reply arrives. isNewPw becomes true only in InputFieldComfirmPasswordErrorTips.
    /// </summary>
    bool isOldPw;
    bool isNewPw;

    void Start()
    {
        m_btnClose.onClick.AddListener(delegate {
            CDebug.Log("CloseWindow");
            CloseWindow();
        });
        m_btnBG.onClick.AddListener(delegate
        {
            CDebug.Log("CloseWindow");
            CloseWindow();
        });
        m_btnReturn.onClick.AddListener(delegate
        {
            CDebug.Log("CloseWindow");
            CloseWindow();
        });
        m_btnSave.onClick.AddListener(delegate {
            SavePassword();
        });
        m_btnForgotPassword.onClick.AddListener(delegate
        {
            // The recovery panel is opened on the mid layer before this window destroys itself.
            MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("RecoverPanel", UILAYER.MID);
            CloseWindow();
        });
        m_InputFieldPrePassword.onValueChanged.AddListener(delegate {
            InputFieldPrePasswordValueChanged();
        });
        m_InputFieldPrePassword.onEndEdit.AddListener(delegate
        {
            InputFieldPrePasswordErrorTips();
        });
        m_InputFieldNewPassword.onValueChanged.AddListener(delegate
        {
            InputFieldNewPasswordValueChanged();
        });
        m_InputFieldNewPassword.onEndEdit.AddListener(delegate
        {
            InputFieldNewPasswordErrorTips();
        });
        m_InputFieldComfirmPassword.onValueChanged.AddListener(delegate
        {
            InputFieldComfirmPasswordValueChanged();
        });
        m_InputFieldComfirmPassword.onEndEdit.AddListener(delegate
        {
            InputFieldComfirmPasswordErrorTips();
        });
    }

    void InputFieldPrePasswordValueChanged()
    {
        if (m_OldPwTip.gameObject.activeSelf)
        {
            m_OldPwTip.gameObject.SetActive(false);
        }
    }

    void InputFieldPrePasswordErrorTips()
    {
        m_strPrePW = m_InputFieldPrePassword.text;
        if (m_strPrePW.Length <= 0)
        {
            m_OldPwTip.gameObject.SetActive(true);
            m_OldPwTip.text = "原始密码不能为空！";
            return;
        }
        // The accepted length is 6 to 18 characters inclusive. A 5-character entry gets the length
        // tip and never reaches the server.
        if(m_strPrePW.Length < 6 || m_strPrePW.Length > 18)
        {
            m_OldPwTip.gameObject.SetActive(true);
            m_OldPwTip.text = "输入的原始密码长度不正确！";
            return;
        }
        string strUserName = CUserInfoManager.instance.m_UserInfo.StrUserName;
        // The reply arrives later in ResolverLogin; until then isOldPw still holds the result of
        // the previous check.
        Singleton<PostMgr>.GetInst().GetCheckOldPassWord(strUserName, m_strPrePW, ResolverLogin);
    }

    void ResolverLogin(LitJson.JsonData json)
    {
        // A code of 0 means the old password was accepted; any other code marks it wrong.
        // int.Parse throws if the code is not integer text.
        int code = int.Parse(json["code"].ToString());
        if(code != 0)
        {
            string msg = json["msg"].ToString();
            m_OldPwTip.gameObject.SetActive(true);
            m_OldPwTip.text = "输入的原始密码错误！";
            isOldPw = false;
            return;
        }
        // The field is re-read when the reply arrives, so the stored value is whatever the field
        // holds at that moment.
        m_strPrePW = m_InputFieldPrePassword.text;
        isOldPw = true;
    }

    void InputFieldNewPasswordValueChanged()
    {
        // Any edit to the new password clears isNewPw, so the confirm field must be finished again
        // before Save will send.
        isNewPw = false;
        if (m_NewPwTip.gameObject.activeSelf)
        {
            m_NewPwTip.gameObject.SetActive(false);
        }
    }

    void InputFieldNewPasswordErrorTips()
    {
        m_strNewPW = m_InputFieldNewPassword.text;
        if (m_strNewPW.Length <= 0)
        {
            m_NewPwTip.gameObject.SetActive(true);
            m_NewPwTip.text = "密码不能为空！";
            return;
        }
        if(!Utils.IsTruePassword(m_strNewPW))
        {
            m_NewPwTip.gameObject.SetActive(true);
            m_NewPwTip.text = "密码长度为6~18的字母和数字的组合！";
            return;
        }
        // Passing here only hides the tip; the new-password field on its own never sets isNewPw.
        m_NewPwTip.gameObject.SetActive(false);
    }

    void InputFieldComfirmPasswordValueChanged()
    {
        if(m_ComfirmPwTip.gameObject.activeSelf)
        {
            m_ComfirmPwTip.gameObject.SetActive(false);
        }
    }

    void InputFieldComfirmPasswordErrorTips()
    {
        m_strCFPW = m_InputFieldComfirmPassword.text;
        if (m_strCFPW.Length <= 0)
        {
            m_ComfirmPwTip.gameObject.SetActive(true);
            m_ComfirmPwTip.text = "密码不能为空！";
            isNewPw = false;
            return;
        }
        if (!Utils.IsTruePassword(m_strCFPW))
        {
            m_ComfirmPwTip.gameObject.SetActive(true);
            m_ComfirmPwTip.text = "密码长度为6~18的字母和数字的组合！";
            isNewPw = false;
            return;
        }
        // The confirm text is compared with m_strNewPW as cached at the new field's last end-edit,
        // not with that field's live text; zero means equal.
        int result = m_strCFPW.CompareTo(m_strNewPW);
        if(result != 0)
        {
            m_ComfirmPwTip.gameObject.SetActive(true);
            m_ComfirmPwTip.text = "两次输入的密码不正确，请确认！";
            isNewPw = false;
            return;
        }
        isNewPw = true;
    }

    void SavePassword()
    {
        if (isNewPw && isOldPw)
        {
            // Both the new password and its confirmation are sent, along with the cached old
            // password.
            Singleton<PostMgr>.GetInst().GetChangePassword(CUserInfoManager.instance.m_UserInfo.StrUserName, m_strPrePW, m_strNewPW, m_strCFPW, ResolverChangePassword);
        }
        else
        {
            // The old-password check here can send another server request. A later Save click may
            // succeed once that reply sets isOldPw.
            InputFieldPrePasswordErrorTips();
            InputFieldNewPasswordErrorTips();
            InputFieldComfirmPasswordErrorTips();
        }
    }

    void ResolverChangePassword(LitJson.JsonData json)
    {
        int code = int.Parse(json["code"].ToString());
        if(code != 0)
        {
            string msg = json["msg"].ToString();
            Debug.Log(msg);
            return;
        }
        // The data value is parsed as a bool. A false result only logs and leaves the window open.
        bool flag = bool.Parse(json["data"].ToString());
        if(flag)
        {
            m_SucceedTip.gameObject.SetActive(true);
            // The success tip stays visible while timeClose waits three seconds before destroying
            // the window.
            StartCoroutine(timeClose());
        }
        Debug.Log(flag);
    }

    void CloseWindow()
    {
        // Destroying the whole GameObject also removes the listeners added in Start, so there is
        // no separate cleanup.
        Destroy(gameObject);
    }

    System.Collections.IEnumerator timeClose()
    {
        yield return new WaitForSeconds(3f);
        CloseWindow();
    }
}
