/*
 * Shows and edits the resolution and UI style kept in CUserInfoManager.m_Settinginfo. Modify
 * switches to edit mode: it shows Save, Cancel and the style dropdown and hides the divider line.
 * Save applies a new resolution from screenDropdown in windowed mode and sends a chosen style
 * through PostMgr.SetStyle. Cancel and OnEnable go back to display mode and redraw the stored
 * values. A stored style of "0" is shown as the first style name, 风格一.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
public class SystemWidget : MonoBehaviour {
    public Text curScreenText;
    public Text curStyleText;
    public Button btnSave;
    public Button btnCancel;
    public Button btnModify;
    public ScreenDropdown screenDropdown;
    public StyleDropdown styleDropdown;
    public GameObject line;
    void Start () {
        HideOrShow(false);
        btnSave.onClick.AddListener(Save);
        btnCancel.onClick.AddListener(Cancel);
        btnModify.onClick.AddListener(Modify);
        curScreenText.text = string.Format("当前分辨率：{0}X{1}", CUserInfoManager.instance.m_Settinginfo.width,CUserInfoManager.instance.m_Settinginfo.height);
        // The style is shown by name unless it is still the default "0".
        if (CUserInfoManager.instance.m_Settinginfo.style.CompareTo("0") != 0)
        {
            curStyleText.text = string.Format("UI风格：{0}", CUserInfoManager.instance.m_Settinginfo.style);
        }
        else
        {
            curStyleText.text = string.Format("UI风格：{0}", "风格一");
        }
    }
    private void Save()
    {
        HideOrShow(false);
        // The resolution changes only when a width was chosen. Both width and height must parse as
        // integers, because int.Parse throws otherwise.
        if (screenDropdown.m_StrWidth.Length > 0)
        {
            CUserInfoManager.instance.m_Settinginfo.width = screenDropdown.m_StrWidth;
            CUserInfoManager.instance.m_Settinginfo.height = screenDropdown.m_StrHeight;
            // The last argument false asks for a windowed rather than fullscreen resolution.
            Screen.SetResolution(int.Parse(screenDropdown.m_StrWidth), int.Parse(screenDropdown.m_StrHeight), false);
            curScreenText.text = string.Format("当前分辨率：{0}X{1}", screenDropdown.m_StrWidth, screenDropdown.m_StrHeight);
        }
        else
        {
            curScreenText.text = string.Format("当前分辨率：{0}X{1}", CUserInfoManager.instance.m_Settinginfo.width, CUserInfoManager.instance.m_Settinginfo.height);
        }
        if (styleDropdown.m_StrWidth.Length > 0)
        {
            // The new style is stored locally before the server answers. Resolver only logs the
            // message, so a failed request does not undo it.
            CUserInfoManager.instance.m_Settinginfo.style = styleDropdown.m_StrWidth;
            curStyleText.text = string.Format("UI风格：{0}", styleDropdown.m_StrWidth);
            Singleton<PostMgr>.GetInst().SetStyle(styleDropdown.m_StrWidth, Resolver);
        }
        else
        {
            if (CUserInfoManager.instance.m_Settinginfo.style.CompareTo("0") == 0)
            {
                curStyleText.text = string.Format("UI风格：{0}", "风格一");
            }
            else
            {
                curStyleText.text = string.Format("UI风格：{0}", CUserInfoManager.instance.m_Settinginfo.style);
            }
        }
    }
    private void Resolver(JsonData json)
    {

        string msg = json["msg"].ObjToString(string.Empty);
        CDebug.Log("修改风格" + msg);
    }
    private void Cancel()
    {
        HideOrShow(false);
        styleDropdown.m_StrWidth = string.Empty;
        screenDropdown.m_StrWidth = string.Empty;
        curScreenText.text = string.Format("当前分辨率：{0}X{1}", CUserInfoManager.instance.m_Settinginfo.width, CUserInfoManager.instance.m_Settinginfo.height);
        if (CUserInfoManager.instance.m_Settinginfo.style.CompareTo("0") != 0)
        {
            curStyleText.text = string.Format("UI风格：{0}", CUserInfoManager.instance.m_Settinginfo.style);
        }
        else
        {
            curStyleText.text = string.Format("UI风格：{0}", "风格一");
        }

    }
    private void Modify()
    {
        HideOrShow(true);
        // In edit mode the labels lose their values while the dropdowns show the choices.
        curScreenText.text = "当前分辨率：";
        curStyleText.text = "UI风格：";
    }
    /// <summary>
    /// true shows the edit controls and hides the line; false does the reverse. screenDropdown is
    /// not switched here.
    /// </summary>
    private void HideOrShow(bool value)
    {
        line.SetActive(!value);
        btnSave.gameObject.SetActive(value);
        btnCancel.gameObject.SetActive(value);
        styleDropdown.gameObject.SetActive(value);
    }
    /// <summary>
    /// Runs on every activation, so the labels always show the stored settings and any unsaved edit
    /// mode is closed.
    /// </summary>
    private void OnEnable()
    {
        HideOrShow(false);
        curScreenText.text = string.Format("当前分辨率：{0}X{1}", CUserInfoManager.instance.m_Settinginfo.width, CUserInfoManager.instance.m_Settinginfo.height);
        if (CUserInfoManager.instance.m_Settinginfo.style.CompareTo("0") != 0)
        {
            curStyleText.text = string.Format("UI风格：{0}", CUserInfoManager.instance.m_Settinginfo.style);
        }
        else
        {
            curStyleText.text = string.Format("UI风格：{0}", "风格一");
        }
    }


}
/// <summary>
/// Settings held as strings: width and height are empty until set, and a style of "0" stands for
/// the first style.
/// </summary>
public class Settinginfo
{
    public string width = string.Empty;
    public string height = string.Empty;
    public string style = "0";
    public string isTipFeedback = string.Empty;
}
