/*
 * Takes an activation code for the book whose id is held in CUserInfoManager.m_CurrBID, sends it
 * with that id through PostMgr.BookActivate, and handles the JSON reply in ResolverJson. A
 * non-zero reply code shows an error tip, which is cleared as soon as the user edits the field. A
 * zero code raises event 1201 and pushes "ActivePanel".
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class ActiveInputPanel : MonoBehaviour
{
    public InputField actInput;
    public Button back;
    public Button activate;
    public Text tip;

    void Start()
    {
        activate.onClick.AddListener(OnClickActivate);
        actInput.onValueChanged.AddListener((string s) =>
        {
            tip.text = string.Empty;
        });
        back.onClick.AddListener(()=> 
        {
            MonoSingleton<UIMgr>.GetInst().PushPanel("bookpanel");
        });
    }

    private void OnClickActivate()
    {
        int bookId = CUserInfoManager.instance.m_CurrBID;
        string code = actInput.text;
        // An empty field sends no request.
        if (code.Length <= 0)
        {
            activate.interactable = true;
            return;
        }

        Singleton<PostMgr>.GetInst().BookActivate(bookId.ToString(), code, ResolverJson);

    }

    private void ResolverJson(JsonData json)
    {
        // The reply's "code" is parsed as an integer; only 0 counts as success.
        int result = int.Parse(json["code"].ToString());
        if (result != 0)
        {
            CDebug.LogError("ActivateTipWindow Error!" + json["msg"].ToString());

            tip.text = "激活失败，请检查验证码是否有误！";
            return;
        }

        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(1201);
        MonoSingleton<UIMgr>.GetInst().PushPanel("ActivePanel");
    }
}
