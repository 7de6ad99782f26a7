/*
 * Runs a feedback form with a contact field and a content field. Start wires the buttons, hides
 * the "required" tips and hides each tip again as soon as its field is edited. SubmitFeedBack
 * shows tips for empty fields and otherwise posts both texts through PostMgr.GetNewsComment, whose
 * answer is handled by ResolverJson. Leaving, by the back button or by disabling, resets the form
 * through InitFeedBackWidget.
 */
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class FeedBackWidget : MonoBehaviour {

    public Button btnHomePage;
    public Button btnSubmit;
    public InputField contactWayIF;
    public InputField FeedbackIF;
    public SubmitTip submitTip;
    public Text tipContact;
    public Text tipContent;

    // Use this for initialization
    void Start () {
        btnHomePage.onClick.AddListener(() => {
            BackBeforePage();
        });
        btnSubmit.onClick.AddListener(()=> {
            SubmitFeedBack();
        });
        contactWayIF.onValueChanged.AddListener((string name) => {
            if (tipContact.gameObject.activeSelf)
                tipContact.gameObject.SetActive(false);
        });
        FeedbackIF.onValueChanged.AddListener((string content) => {
            if (tipContent.gameObject.activeSelf)
                tipContent.gameObject.SetActive(false);
        });
        // Each input field gets its own ChangeCursor component at startup.
        contactWayIF.gameObject.AddComponent<ChangeCursor>();
        FeedbackIF.gameObject.AddComponent<ChangeCursor>();
        tipContact.gameObject.SetActive(false);
        tipContent.gameObject.SetActive(false);
    }


    //初始化InputField
    public void InitFeedBackWidget() {
        contactWayIF.text = string.Empty;
        FeedbackIF.text = string.Empty;
        submitTip.gameObject.SetActive(false);
        tipContact.gameObject.SetActive(false);
        tipContent.gameObject.SetActive(false);
    }

    void BackBeforePage() {
        InitFeedBackWidget();

        // Posts the previous page's y size as the scroll position, then the previous home page
        // widget as the target to switch to.
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<float>((int)EventManagerIndex.ToIndex.TOINDEX_POINTVIEWCONTENTPOSY, CHomePageWindow.instance.m_PrePageWindowSize.y);
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<CHomePageWindow.HomePageWidget>((int)EventManagerIndex.ToIndex.TOINDEX_TOWIDGET, CHomePageWindow.instance.m_PreHomePageWidget);
    }

    void SubmitFeedBack() {
        // Checks run in order, so with both fields empty both tips appear; otherwise only the
        // first empty field's tip shows.
        if (contactWayIF.text == string.Empty && FeedbackIF.text == string.Empty) {
            tipContent.gameObject.SetActive(true);
            tipContact.gameObject.SetActive(true);
            return;
        }
        if (contactWayIF.text == string.Empty) {
            tipContact.gameObject.SetActive(true);
            return;
        }
        if (FeedbackIF.text == string.Empty) {
            tipContent.gameObject.SetActive(true);
            return;
        }
        // The first argument is always "0" here.
        Singleton<PostMgr>.GetInst().GetNewsComment("0", FeedbackIF.text, contactWayIF.text,ResolverJson);
    }

    void ResolverJson(JsonData jsonData) {
        int code = int.Parse(jsonData["code"].ToString());
        // On failure msg is logged and the typed texts stay, so the user can resend.
        if (code != 0) {
            string strError = jsonData["msg"].ToString();
            CDebug.Log(strError);
            return;
        }
        // data must parse as a bool; it decides whether the success tip shows after the fields are
        // cleared.
        bool isResultState =bool.Parse(jsonData["data"].ToString());
        contactWayIF.text = string.Empty;
        FeedbackIF.text = string.Empty;
        tipContact.gameObject.SetActive(false);
        tipContent.gameObject.SetActive(false);
        submitTip.gameObject.SetActive(isResultState);       
    }

    /// <summary>
    /// Disabling the page clears the form, so it reopens empty.
    /// </summary>
    private void OnDisable() {
        InitFeedBackWidget();
    }
}
