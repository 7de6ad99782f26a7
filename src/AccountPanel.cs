/*
 * Shows the signed-in user's details from a deep copy of the shared CUserInfo and lets the user
 * change followed categories, edit single fields through ModifyPanel, go back or log out. Category
 * toggles edit the copy's comma-separated m_strFocusCateId and raise a flag; Update sends the
 * whole copy through PostMgr.UpdateUserInfo once in any frame where the flag is set.
 * ResolverJson then commits the copy to CUserInfoManager on code 0 or discards it, and redraws the
 * panel from the shared info.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// 账户面板
/// </summary>
public class AccountPanel : MonoBehaviour
{
    public Text textPhone;
    public Text textSchool;
    public Text textSchool1;
    public Text textID1;
    public Text textName;
    public Text textAccount;
    public Text textPhone1;
    public Text textID2;
    public Text textGrade;
    public Text textClass;
    public Text textEmail;

    public Button btnName;
    public Button btnAccount;
    public Button btnPhone;
    public Button btnSchool;
    public Button btnID;
    public Button btnGrade;
    public Button btnClass;
    public Button btnEmail;
    public Button btnPassward;
    public Button btnLogout;
    public Button btnBack;

    private List<Toggle> listToggles;
    public Transform toggleGroups;
    public ModifyPanel modifyPanel;

    /// <summary>
    /// Working copy edited by the toggles; it replaces the shared user info only after the server
    /// accepts it.
    /// </summary>
    private CUserInfo info;
    /// <summary>
    /// Set by the toggle listeners, cleared and acted on by Update.
    /// </summary>
    bool isFocusCateIdChanged = false;

    private void Awake()
    {
        info = Utils.DeepCopy<CUserInfo>(CUserInfoManager.instance.m_UserInfo);
        listToggles = new List<Toggle>(toggleGroups.GetComponentsInChildren<Toggle>());
        foreach (var item in listToggles)
        {
            // Each toggle's name is used as a category id. Turning one on appends "," and the name
            // unless it is already one of the comma-separated ids, e.g. "3" with "5" becomes "3,5"; turning one
            // off empties every id equal to the name and leaves its comma, e.g. "3,5" becomes
            // "3,".
            item.onValueChanged.AddListener(value => 
            {
                if (value)
                {
                    if(!info.m_strFocusCateId.Split(',').ToList().Contains(item.name))
                    {
                        info.m_strFocusCateId = info.m_strFocusCateId + "," + item.name;
                        isFocusCateIdChanged = true;
                    }
                }
                else
                {
                    info.m_strFocusCateId = string.Join(",", info.m_strFocusCateId.Split(',').Select(id => id == item.name ? string.Empty : id).ToArray());
                    isFocusCateIdChanged = true;
                }
            });
        }

        //退出登录
        btnLogout.onClick.AddListener(() => 
        {
            // Logout replaces the shared user with a fresh CUserInfo, clears the login flag and
            // the stored token, then swaps this window for the login window.
            CUserInfoManager.instance.m_UserInfo = new CUserInfo();
            CUserInfoManager.instance.m_LoginStatus = false;
            CXMLInfoManager.instance.UpdateTokenXMLInfo(string.Empty);
            MonoSingleton<UIMgr>.GetInst().BackToLastPanel();
            MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("LoginPanel", UILAYER.MID);
        });
        //返回
        btnBack.onClick.AddListener(() => { EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<int>(103, 3); });
        btnName.onClick.AddListener(() => { OpenModifyPanel(OpenState.UPDATE_NAME); });
        btnAccount.onClick.AddListener(() => { OpenModifyPanel(OpenState.UPDATE_ACCOUNT); });
        btnPhone.onClick.AddListener(() => { OpenModifyPanel(OpenState.UPDATE_PHONE); });
        btnSchool.onClick.AddListener(() => { OpenModifyPanel(OpenState.UPDATE_SCHOOL); });
        btnID.onClick.AddListener(() => { OpenModifyPanel(OpenState.UPDATE_ID); });
        btnGrade.onClick.AddListener(() => { OpenModifyPanel(OpenState.UPDATE_GRADE); });
        btnClass.onClick.AddListener(() => { OpenModifyPanel(OpenState.UPDATE_CLASS); });
        btnEmail.onClick.AddListener(() => { OpenModifyPanel(OpenState.UPDATE_EMAIL); });
        btnPassward.onClick.AddListener(() => { OpenModifyPanel(OpenState.UPDATE_PASS); });
    }

    /// <summary>
    /// 开启及打开修改窗口
    /// </summary>
    private void OpenModifyPanel(OpenState state)
    {
        // The state is passed to the modify panel before it is activated; with no panel assigned
        // the edit buttons do nothing.
        if(modifyPanel != null)
        {
            modifyPanel.InitModifyPanel(state);
            modifyPanel.gameObject.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The flag is cleared before sending, so several toggle changes within one frame produce a
        // single request carrying the whole working copy.
        if(isFocusCateIdChanged)
        {
            isFocusCateIdChanged = false;
            Singleton<PostMgr>.GetInst().UpdateUserInfo(info, ResolverJson);
        }
    }

    // 启用调用
    void OnEnable()
    {
        // Unity runs Awake before the first OnEnable, so listToggles and the listeners exist when
        // the panel is filled; each later enable redraws from the current shared info.
        InitAccountPanel();
    }

    public void InitAccountPanel()
    {
        // Recopying discards any edits in the working copy that were not committed.
        info = Utils.DeepCopy<CUserInfo>(CUserInfoManager.instance.m_UserInfo);
        
        // The account field falls back to the phone number when the account string is empty.
        textAccount.text = info.StrUserAccount.Length > 0 ? info.StrUserAccount : info.StrPhoneNumber;
        textSchool.text = textSchool1.text = info.StrSchoolName;
        textID1.text = textID2.text = info.StrJobName;
        textName.text = info.StrName;
        textPhone.text = textPhone1.text = info.StrPhoneNumber;
        textGrade.text = info.m_strGrade;
        textClass.text = info.m_strClassName;
        textEmail.text = info.m_strMail;
        
        if (info.m_strFocusCateId.Length >= 0)
        {
            List<string> ids = info.m_strFocusCateId.Split(',').ToList();
            foreach (var item in listToggles)
            {
                // Here membership is by whole id after splitting on commas, so empty entries left
                // by removals match no toggle. Assigning isOn raises onValueChanged when the state
                // changes, so the listeners set up in Awake run here as well.
                item.isOn = ids.Contains(item.name);
            }
        }
    }

    private void ResolverJson(JsonData jsonData)
    {
        // A "code" of 0 means the server accepted the update, so the working copy becomes the
        // shared user info; any other code prints "msg" and rebuilds the copy from the unchanged
        // shared info.
        int code = int.Parse(jsonData["code"].ObjToString());
        if (code == 0)
            CUserInfoManager.instance.m_UserInfo = info;
        else
        {
            print(jsonData["msg"].ObjToString());
            info = Utils.DeepCopy<CUserInfo>(CUserInfoManager.instance.m_UserInfo);
        }
        // Redrawing recopies from the shared info, so after success info becomes a fresh copy
        // rather than the object just committed.
        InitAccountPanel();
    }

}
