/*
 * Book activation dialog that pops its content in with a scale tween and sends the entered code
 * for the current book ID through PostMgr.BookActivate. Empty input is rejected locally. A failed
 * reply shows the server's message in the tip, and success swaps the activating panel for the
 * success panel. Both close buttons destroy the window.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class ActivateTipWindow : MonoBehaviour
{
    public Button m_btnNoActivate;
    public Button m_btnActivate;
    public Button m_btnStudy;
    public Text m_Tips;
    public InputField m_InputField;

    public GameObject m_Content;
    public GameObject m_Activating;
    public GameObject m_Succeed;

    private void Start()
    {
        InitWindow();
    }

    public void InitWindow()
    {
        m_Content.transform.localScale = Vector3.zero;
        m_Content.transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack);

        m_Activating.gameObject.SetActive(true);
        m_Succeed.gameObject.SetActive(false);

        m_InputField.text = string.Empty;
        m_Tips.gameObject.SetActive(false);
        m_btnNoActivate.onClick.AddListener(Close);
        m_btnActivate.onClick.AddListener(OnClickActivate);
        m_btnStudy.onClick.AddListener(Close);

        m_InputField.onValueChanged.AddListener((string _s) =>
        {
            m_Tips.gameObject.SetActive(false);
        });
    }

    void OnClickActivate()
    {
        // The button stays disabled until the reply arrives, and is re-enabled at once when the
        // input is empty.
        m_btnActivate.interactable = false;
        int bookID = CUserInfoManager.instance.m_CurrBID;
        string _code = m_InputField.text;

        if (_code.Length <= 0)
        {
            m_Tips.gameObject.SetActive(true);
            m_Tips.text = "激活码不能为空！";
            m_btnActivate.interactable = true;
            return;
        }

        Singleton<PostMgr>.GetInst().BookActivate(bookID.ToString(), _code, ResolverJson);
    }

    void ResolverJson(JsonData json)
    {
        m_btnActivate.interactable = true;
        int state = int.Parse(json["code"].ToString());
        // Any nonzero code leaves the activating panel up and shows the server's msg text in the
        // tip.
        if (state != 0)
        {
            CDebug.LogError("ActivateTipWindow Error!");

            string msg = json["msg"].ToString();
            m_Tips.gameObject.SetActive(true);
            m_Tips.text = msg;
            return;
        }

        // Event 1201 is raised before the panels switch to the success view.
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(1201);
        m_Activating.gameObject.SetActive(false);
        m_Succeed.gameObject.SetActive(true);
    }

    void Close()
    {
        Destroy(gameObject);
    }
}
