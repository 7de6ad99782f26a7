/*
 * Drives a help page with seven question toggles, each paired with one content panel. Start makes
 * every toggle call InitHelpWidget for its own enum value when it turns on; InitHelpWidget sets
 * the back label from CHomePageWindow and calls OpenQuestionWidget, which switches on that toggle,
 * shows only the matching panel, posts a scroll position and sets the title. The back button posts
 * the previous page's scroll position and widget. HelpInfo simply groups four strings given to its
 * constructor.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class HelpInfo {
    public string beforeUrl;
    public string nowQuestTitle;
    public string question;
    public string answer;
    public HelpInfo(string burl,string nq,string q,string a) {
        beforeUrl = burl;
        nowQuestTitle = nq;
        question = q;
        answer = a;
    }
}

public class HelpWidget : MonoBehaviour {
    /// <summary>
    /// Each value picks one toggle, one panel and one title in OpenQuestionWidget.
    /// </summary>
    public enum HelpWidgetQuestionInfo {
        WhyUpLoadCard,
        WhatIsCode,
        ServiceAgreement,
        Disclaimer,
        PrivacyPolicy,
        AboutUs,
        VersionUpdate
    }
    public Toggle m_tgUpLoadCard;
    public Toggle m_tgWhatIsCode;
    public Toggle m_tgServiceAgreement;
    public Toggle m_tgDisclaimer;
    public Toggle m_tgPrivacyPolicy;
    public Toggle m_tgAboutUs;
    public Toggle m_tgVersionUpdate;

    public GameObject m_UpLoadCard;
    public GameObject m_WhatIsCode;
    public GameObject m_ServiceAgreement;
    public GameObject m_Disclaimer;
    public GameObject m_PrivacyPolicy;
    public GameObject m_AboutUs;
    public GameObject m_VersionUpdate;

    public HelpCodeWidget m_helpCodeWidget;
    public Text m_CurrQuestionWidget;
    public Text m_BeforeWidget;
    public Button m_btnBeforeWidget;


    // Use this for initialization
    void Start () {
        m_btnBeforeWidget.onClick.AddListener(() => {
            BackPreWidget();
        });
        // Acting only when isOn is true means the toggle turned off by the switch does not reopen
        // its own question.
        m_tgUpLoadCard.onValueChanged.AddListener((bool Isreal) => {
            if (m_tgUpLoadCard.isOn) {
                InitHelpWidget(HelpWidgetQuestionInfo.WhyUpLoadCard);
            }
        });
        m_tgWhatIsCode.onValueChanged.AddListener((bool Isreal) => {
            if (m_tgWhatIsCode.isOn) {
                InitHelpWidget(HelpWidgetQuestionInfo.WhatIsCode);
            }
        });
        m_tgServiceAgreement.onValueChanged.AddListener((bool Isreal) => {
            if (m_tgServiceAgreement.isOn) {
                InitHelpWidget(HelpWidgetQuestionInfo.ServiceAgreement);
            }
        });
        m_tgDisclaimer.onValueChanged.AddListener((bool Isreal) => {
            if (m_tgDisclaimer.isOn) {
                InitHelpWidget(HelpWidgetQuestionInfo.Disclaimer);
            }
        });
        m_tgPrivacyPolicy.onValueChanged.AddListener((bool Isreal) => {
            if (m_tgPrivacyPolicy.isOn) {
                InitHelpWidget(HelpWidgetQuestionInfo.PrivacyPolicy);
            }
        });
        m_tgAboutUs.onValueChanged.AddListener((bool Isreal) => {
            if (m_tgAboutUs.isOn) {
                InitHelpWidget(HelpWidgetQuestionInfo.AboutUs);
            }
        });
        m_tgVersionUpdate.onValueChanged.AddListener((bool Isreal) => {
            if (m_tgVersionUpdate.isOn) {
                InitHelpWidget(HelpWidgetQuestionInfo.VersionUpdate);
            }
        });
    }
    //开启问题界面   
    public void InitHelpWidget(HelpWidgetQuestionInfo target) {
        m_BeforeWidget.text = CHomePageWindow.instance.PreHomePageWidgetName();
        OpenQuestionWidget(target);
    }
    void OpenQuestionWidget(HelpWidgetQuestionInfo target) {
        // Setting isOn to true fires the toggle's listener if it was off, which runs
        // InitHelpWidget again for the same target; that nested call finds the toggle already on,
        // so it goes only one level deep.
        switch (target) {
            case HelpWidgetQuestionInfo.WhyUpLoadCard:
                m_tgUpLoadCard.isOn = true;
                m_UpLoadCard.gameObject.SetActive(true);
                m_WhatIsCode.gameObject.SetActive(false);
                m_ServiceAgreement.gameObject.SetActive(false);
                m_Disclaimer.gameObject.SetActive(false);
                m_PrivacyPolicy.gameObject.SetActive(false);
                m_AboutUs.gameObject.SetActive(false);
                m_VersionUpdate.gameObject.SetActive(false);
                EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<float>((int)EventManagerIndex.ToIndex.TOINDEX_POINTVIEWCONTENTPOSY, 00);
                m_CurrQuestionWidget.text = "为什么要上传证件？";
                break;
            case HelpWidgetQuestionInfo.WhatIsCode:
                m_tgWhatIsCode.isOn = true;
                m_UpLoadCard.gameObject.SetActive(false);
                m_WhatIsCode.gameObject.SetActive(true);
                m_ServiceAgreement.gameObject.SetActive(false);
                m_Disclaimer.gameObject.SetActive(false);
                m_PrivacyPolicy.gameObject.SetActive(false);
                m_AboutUs.gameObject.SetActive(false);
                m_VersionUpdate.gameObject.SetActive(false);
                // Refreshes the invite code panel before showing this question.
                m_helpCodeWidget.InitHelpCodeWidget();
                EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<float>((int)EventManagerIndex.ToIndex.TOINDEX_POINTVIEWCONTENTPOSY, 0000f);
                m_CurrQuestionWidget.text = "什么是邀请码？";
                break;
            case HelpWidgetQuestionInfo.ServiceAgreement:
                m_tgServiceAgreement.isOn = true;
                m_UpLoadCard.gameObject.SetActive(false);
                m_WhatIsCode.gameObject.SetActive(false);
                m_ServiceAgreement.gameObject.SetActive(true);
                m_Disclaimer.gameObject.SetActive(false);
                m_PrivacyPolicy.gameObject.SetActive(false);
                m_AboutUs.gameObject.SetActive(false);
                m_VersionUpdate.gameObject.SetActive(false);
                // The only case that posts a non-zero scroll position.
                EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<float>((int)EventManagerIndex.ToIndex.TOINDEX_POINTVIEWCONTENTPOSY, 4250f);
                m_CurrQuestionWidget.text = "服务协议";
                break;
            case HelpWidgetQuestionInfo.Disclaimer:
                m_tgDisclaimer.isOn = true;
                m_UpLoadCard.gameObject.SetActive(false);
                m_WhatIsCode.gameObject.SetActive(false);
                m_ServiceAgreement.gameObject.SetActive(false);
                m_Disclaimer.gameObject.SetActive(true);
                m_PrivacyPolicy.gameObject.SetActive(false);
                m_AboutUs.gameObject.SetActive(false);
                m_VersionUpdate.gameObject.SetActive(false);
                // This case and PrivacyPolicy post the position with the int type argument, the
                // others with float.
                EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<int>((int)EventManagerIndex.ToIndex.TOINDEX_POINTVIEWCONTENTPOSY,00);
                m_CurrQuestionWidget.text = "免责声明";
                break;
            case HelpWidgetQuestionInfo.PrivacyPolicy:
                m_tgPrivacyPolicy.isOn = true;
                m_UpLoadCard.gameObject.SetActive(false);
                m_WhatIsCode.gameObject.SetActive(false);
                m_ServiceAgreement.gameObject.SetActive(false);
                m_Disclaimer.gameObject.SetActive(false);
                m_PrivacyPolicy.gameObject.SetActive(true);
                m_AboutUs.gameObject.SetActive(false);
                m_VersionUpdate.gameObject.SetActive(false);
                EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<int>((int)EventManagerIndex.ToIndex.TOINDEX_POINTVIEWCONTENTPOSY, 00);
                m_CurrQuestionWidget.text = "隐私权政策";
                break;
            case HelpWidgetQuestionInfo.AboutUs:
                m_tgAboutUs.isOn = true;
                m_UpLoadCard.gameObject.SetActive(false);
                m_WhatIsCode.gameObject.SetActive(false);
                m_ServiceAgreement.gameObject.SetActive(false);
                m_Disclaimer.gameObject.SetActive(false);
                m_PrivacyPolicy.gameObject.SetActive(false);
                m_AboutUs.gameObject.SetActive(true);
                m_VersionUpdate.gameObject.SetActive(false);
                EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<float>((int)EventManagerIndex.ToIndex.TOINDEX_POINTVIEWCONTENTPOSY, 0000f);
                m_CurrQuestionWidget.text = "about us";
                break;
            case HelpWidgetQuestionInfo.VersionUpdate:
                m_tgVersionUpdate.isOn = true;
                m_UpLoadCard.gameObject.SetActive(false);
                m_WhatIsCode.gameObject.SetActive(false);
                m_ServiceAgreement.gameObject.SetActive(false);
                m_Disclaimer.gameObject.SetActive(false);
                m_PrivacyPolicy.gameObject.SetActive(false);
                m_AboutUs.gameObject.SetActive(false);
                m_VersionUpdate.gameObject.SetActive(true);
                EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<float>((int)EventManagerIndex.ToIndex.TOINDEX_POINTVIEWCONTENTPOSY, 00f);
                m_CurrQuestionWidget.text = "更新公告";
                break;
            default:
                break;
        }
    }
    //返回之前的界面
    void BackPreWidget() {
        // Posts the previous page's y size, then the previous widget, in the same order as the
        // other widgets' back buttons.
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<float>((int)EventManagerIndex.ToIndex.TOINDEX_POINTVIEWCONTENTPOSY, CHomePageWindow.instance.m_PrePageWindowSize.y);
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<CHomePageWindow.HomePageWidget>((int)EventManagerIndex.ToIndex.TOINDEX_TOWIDGET, CHomePageWindow.instance.m_PreHomePageWidget);
    }
    void ResolveHelpInfo(JsonData jsonData) {

        // Only the failure branch does anything: a non-zero code logs msg.
        int code = int.Parse(jsonData["code"].ToString());
        if (code != 0) {
            string strError = jsonData["msg"].ToString();
            Debug.Log(strError);
            return;
        }

    }
}
