/*
 * Runs a three-step password recovery: phone number and verification code, then a new password,
 * then a success page that leads back to login. Getting a code first asks the server whether the
 * phone is registered, and only then requests a code. The code the server returns is kept in
 * validatePhoneCode, and the typed code is compared with it locally. validatePhone ties that code
 * to the number it was sent to. A one-second repeating invoke counts down m_iGetCodetime, then
 * drops the code and re-enables the button. The reset request sends the stored phone, the new
 * password and the code.
 */
using DG.Tweening;
using LitJson;
using System;
using UnityEngine;
using UnityEngine.UI;

public class RecoverPanel : MonoBehaviour
{

    public Button btnBack;
    //phone number
    public Image imgphone;
    public CustomInputText inputfieldphone;
    public Image imgtipphone;
    //auth code
    public CustomInputText inputfieldauthCode;
    public Image imgtipauth;
    public Button btnGetAuth;
    /// <summary>
    /// Label inside btnGetAuth, found in InitEvents; it shows either the countdown or the default
    /// caption.
    /// </summary>
    private Text txtGetAuth;
    public Text textsort;
    public Text texttipF;
    public Button btnFnext;

    //password
    public CustomInputText inputfieldpassword;
    public Image imgtippass;
    public CustomInputText inputfieldpasswordAgain;
    public Image imgtippassR;
    public Text texttipS;
    public Button btnSNext;
    public Image imgbtnGo;
    public Button btnGo;
    //go to login
    public GameObject firstGO;
    public GameObject secondGO;
    public GameObject sucessGO;

    public Sprite inputSpr;
    public Sprite trueSpr;
    public Sprite wrongSpr;

    /// <summary>
    /// Phone number the current code belongs to; it is set only after the registration check
    /// passes.
    /// </summary>
    private string validatePhone = string.Empty;
    /// <summary>
    /// Code returned by the server. Empty means no usable code; it is cleared when the countdown
    /// ends or the phone number changes.
    /// </summary>
    private string validatePhoneCode = string.Empty;
    /// <summary>
    /// Phone whose registration check is in flight, carried from GetCheckPhone to its callback.
    /// </summary>
    private string checkingPhone = string.Empty;

    /// <summary>
    /// Seconds left before a new code can be requested.
    /// </summary>
    private int m_iCurTime;
    private int m_iGetCodetime = 60;

    private void Start()
    {
        // These limits cap input to an 11-digit phone number, a 10-character code and 18-character
        // passwords.
        inputfieldphone.characterLimit = 11;
        inputfieldauthCode.characterLimit = 10;
        inputfieldpassword.characterLimit = 18;
        inputfieldpasswordAgain.characterLimit = 18;
        InitEvents();
    }


    private void InitEvents()
    {
        // Fetched first because the countdown and phone handlers write to txtGetAuth.
        txtGetAuth = btnGetAuth.GetComponentInChildren<Text>();

        btnBack.onClick.AddListener(OnBackClicked);
        inputfieldphone.onValueChanged.AddListener(OnphoneValueChanged);
        inputfieldauthCode.onValueChanged.AddListener(OnauthCodeValueChanged);
        btnGetAuth.onClick.AddListener(OnGetAuthClicked);
        btnFnext.onClick.AddListener(OnFnextClicked);
        inputfieldpassword.onValueChanged.AddListener(OnpasswordValueChanged);
        inputfieldpasswordAgain.onValueChanged.AddListener(OnpasswordAgainValueChanged);
        btnSNext.onClick.AddListener(OnSNextClicked);
        btnGo.onClick.AddListener(OnGoClicked);

        // Each tip image also works as a clear button: tapping it empties its field and reopens
        // the custom input.
        imgtipphone.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            inputfieldphone.text = string.Empty;
            inputfieldphone.ShowCustomInput();
        });
        imgtipauth.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            inputfieldauthCode.text = string.Empty;
            inputfieldauthCode.ShowCustomInput();
        });
        imgtippass.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            inputfieldpassword.text = string.Empty;
            inputfieldpassword.ShowCustomInput();
        });
        imgtippassR.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            inputfieldpasswordAgain.text = string.Empty;
            inputfieldpasswordAgain.ShowCustomInput();
        });
    }

    private void OnBackClicked()
    {
        MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("LoginPanel", UILAYER.MID);
        // Destroying the panel discards all its state, including any running countdown invoke.
        Destroy(gameObject);
    }

    private void OnphoneValueChanged(string value)
    {
        texttipF.gameObject.SetActive(false);
        string number = inputfieldphone.text.Trim();
        // The code state is reset only for a full, valid 11-digit number that differs from the one
        // holding a live code. For example, changing one digit while a code is held stops the
        // countdown, empties both stored values and re-enables the button.
        if (number.Length == 11 && Utils.CheckPhone(number) && !string.IsNullOrEmpty(validatePhoneCode) && !validatePhone.Equals(number))
        {
            m_iCurTime = 0;
            CancelInvoke("GetCodeAgain");
            btnGetAuth.interactable = true;
            validatePhoneCode = string.Empty;
            validatePhone = string.Empty;
            txtGetAuth.text = "获取验证码";
        }

    }

    private void OnauthCodeValueChanged(string value)
    {
        texttipF.gameObject.SetActive(false);

    }

    private void OnGetAuthClicked()
    {

        string phone = inputfieldphone.text.Trim();
        // An invalid number shows a tip and leaves the button enabled.
        if (!Utils.CheckPhone(phone))
        {
            texttipF.gameObject.SetActive(true);
            texttipF.text = "请输入正确的手机号码";
            return;
        }
        // The button is disabled before any request. It is re-enabled in the callbacks or when the
        // countdown ends.
        btnGetAuth.interactable = false;
        checkingPhone = string.Empty;
        // If a code is already held for this same number, nothing is sent and the button stays
        // disabled until the running countdown finishes.
        if (!string.IsNullOrEmpty(validatePhoneCode) && !string.IsNullOrEmpty(validatePhone) && validatePhone.Equals(phone))
        {
            return;
        }
        GetCheckPhone(phone);
    }

    private void OnFnextClicked()
    {
        string code = inputfieldauthCode.text.Trim();
        if (string.IsNullOrEmpty(code))
        {
            texttipF.gameObject.SetActive(true);
            texttipF.text = "请先输入验证码";
            return;
        }
        // The typed code is checked locally against the server's code, so a code must have been
        // fetched and must not have expired.
        if (string.IsNullOrEmpty(validatePhoneCode))
        {
            texttipF.gameObject.SetActive(true);
            texttipF.text = "请先获取验证码";
            return;
        }
        if (!code.Equals(validatePhoneCode))
        {
            texttipF.gameObject.SetActive(true);
            texttipF.text = "请输入正确的验证码";
            return;
        }
        texttipF.gameObject.SetActive(false);
        // Stopping the countdown here keeps GetCodeAgain from clearing validatePhoneCode, which
        // the reset request in step two still needs.
        CancelInvoke("GetCodeAgain");
        firstGO.SetActive(false);
        secondGO.SetActive(true);
    }

    #region 获取验证码
    /// <summary>
    /// 调用获取验证码接口
    /// </summary>
    /// <param name="phone"></param>
    private void GetCheckPhone(string phone)
    {
        // Remembered so the callback can promote it to validatePhone once the server reports the
        // number as registered.
        checkingPhone = phone;
        Singleton<PostMgr>.GetInst().GetCheckPhone(phone, ResolverCheckPhoneJson);
    }
    /// <summary>
    /// 在调用获取验证码接口 的回调 处理 返回的数据（电话号码是否已经注册）
    /// </summary>
    /// <param name="json"></param>
    private void ResolverCheckPhoneJson(JsonData json)
    {
        // A code of 0 from this check counts as an unregistered number. The button is re-enabled,
        // a tip is shown and no verification code is requested.
        int code = int.Parse(json["code"].ToString());
        if (code == 0)
        {
            btnGetAuth.interactable = true;
            texttipF.gameObject.SetActive(true);
            texttipF.text = "号码未注册";
            return;
        }
        // Any other code counts as registered. The old code and countdown are dropped before a new
        // code is requested for this number.
        validatePhone = checkingPhone;
        checkingPhone = string.Empty;
        validatePhoneCode = string.Empty;
        CancelInvoke("GetCodeAgain");
        Singleton<PostMgr>.GetInst().GetValidatePhoneAsync(validatePhone, "1", ResolverValidateCodeJson);
    }

    /// <summary>
    /// 调用获取验证码接口 的回调 处理 返回的数据（验证码)
    /// </summary>
    /// <param name="json"></param>
    private void ResolverValidateCodeJson(JsonData json)
    {
        // The button is re-enabled here whether or not a code arrives.
        btnGetAuth.interactable = true;
        // On a non-zero code the server's msg is shown as the tip. validatePhoneCode stays empty,
        // because the check callback already cleared it.
        int newCode = int.Parse(ObjectExt.ObjToString(json["code"], string.Empty));
        if (newCode != 0)
        {
            string message = ObjectExt.ObjToString(json["msg"], string.Empty);
            texttipF.gameObject.SetActive(true);
            texttipF.text = message;
            return;
        }
        string newValidatePhoneCode = json["data"].ToString();
        validatePhoneCode = newValidatePhoneCode;
        // With m_iGetCodetime at 60 and the first tick running at once, the label reads 59s
        // immediately. After 59 more one-second ticks the count reaches 0 and the code expires.
        m_iCurTime = m_iGetCodetime;
        InvokeRepeating("GetCodeAgain", 0.0f, 1.0f);
    }
    /// <summary>
    /// 开启定时器计算获取验证码时长
    /// </summary>
    private void GetCodeAgain()
    {
        m_iCurTime--;
        // When the count reaches zero the code is cleared, so pressing Next afterwards needs a
        // freshly fetched code.
        if (m_iCurTime <= 0)
        {
            btnGetAuth.interactable = true;
            validatePhoneCode = string.Empty;
            txtGetAuth.text = "获取验证码";
            CancelInvoke("GetCodeAgain");
            return;
        }
        txtGetAuth.text = string.Format("{0}s后重新获取", m_iCurTime);
    }
    #endregion

    private void OnpasswordValueChanged(string value)
    {
        // Typing in either password field hides any stale step-two tip.
        texttipS.gameObject.SetActive(false);
        string newpass = value.Trim();

    }

    private void OnpasswordAgainValueChanged(string value)
    {
        texttipS.gameObject.SetActive(false);
        string newpassa = value.Trim();
    }

    private void OnSNextClicked()
    {
        // Checks run in this order: password empty, password format, confirmation empty,
        // confirmation format, then match. The first failure shows its tip and stops.
        string pass = inputfieldpassword.text.Trim();
        if (string.IsNullOrEmpty(pass))
        {
            texttipS.gameObject.SetActive(true);
            texttipS.text = "密码不能为空";
            return;
        }
        if (!Utils.IsTruePassword(pass))
        {
            texttipS.gameObject.SetActive(true);
            texttipS.text = "密码长度为6~18位的字母和数字组成！";
            return;
        }
        string passa = inputfieldpasswordAgain.text.Trim();

        if (passa == string.Empty)
        {
            texttipS.gameObject.SetActive(true);
            texttipS.text = "确认密码不能为空";
            return;
        }
        if (!Utils.IsTruePassword(passa))
        {
            texttipS.gameObject.SetActive(true);
            texttipS.text = "密码长度为6~18位的字母和数字组成！";
            return;
        }

        // A non-zero comparison means the two entries differ.
        if (passa.CompareTo(pass) != 0)
        {
            texttipS.text = "两次输入的密码不一致，请确认！";
            texttipS.gameObject.SetActive(true);
            return;
        }

        // Sends the phone number and code verified in step one together with the new password.
        Singleton<PostMgr>.GetInst().GetResetPassword(validatePhone, pass, validatePhoneCode, ResolverResetPasswordJson);
    }

    #region 从后台获取重置密码的Json数据
    private void ResolverResetPasswordJson(JsonData js)
    {
        int m_iCode = int.Parse(js["code"].ToString());
        string m_strMsg = js["msg"].ToString();
        // The outcome depends on data alone. False keeps the password page and shows the server
        // msg; true switches to the success page.
        bool m_bData = bool.Parse(js["data"].ToString());
        if (!m_bData)
        {
            texttipS.text = m_strMsg;
            texttipS.gameObject.SetActive(true);
        }

        secondGO.SetActive(!m_bData);
        sucessGO.SetActive(m_bData);
    }
    #endregion
    private void OnGoClicked()
    {
        // Same exit as the back button: reopen the login panel and destroy this one.
        MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("LoginPanel", UILAYER.MID);
        Destroy(gameObject);
    }


}
