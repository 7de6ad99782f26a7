/*
 * The older main window's state, kept for the screens that come back to it: which page was shown
 * before the current one and the scroll size of that page. Its events on the older bus are joined
 * to the program's places: the page switch (1103, with the page) opens the page's screen through
 * UIMgr (the home page is the program's HomePagePanel; the user centre is shown on its profile tab); closing the left page (1101), where the
 * older window kept registration, closes the program's registration screen and starts the program
 * again as the start does (StartPrepareFinish with the sign-in state), so a new user's token takes
 * effect. 1102 (open the stored book) pushes "BookPanel". 1003 (the page's scroll position) has no part here: nothing is scrolled. 1104 (help, with the
 * question) opens the help page "HelpWidget" on that question. PREPARE_OPENUIWINDOW (1107, with a window's
 * name, as the search bar's AR button raises it) pushes that window as a page.
 */
using UnityEngine;

public class CHomePageWindow
{
    public enum HomePageWidget
    {
        HomePagePanel,
        CUserInfoCenterWidget,
    }

    public enum UpdatePage
    {
        HomeCorrectionPosition = 1003,
        CloseLeftPage = 1101,
        OpenBookPanel = 1102,
        SwitchPage = 1103,
        OpenHelpWidget = 1104,
    }

    static CHomePageWindow _instance;

    public static CHomePageWindow instance
    {
        get
        {
            if (_instance == null)
                _instance = new CHomePageWindow();
            return _instance;
        }
    }

    public Vector2 m_PrePageWindowSize = Vector2.zero;
    public HomePageWidget m_PreHomePageWidget = HomePageWidget.HomePagePanel;
    HomePageWidget m_CurHomePageWidget = HomePageWidget.HomePagePanel;

    /// <summary>The user centre on the screen (the older window held it as a page).</summary>
    public CUserInfoCenterWidget m_UserInfoCenterWidget
    {
        get { return Object.FindObjectOfType<CUserInfoCenterWidget>(); }
    }

    CHomePageWindow()
    {
        EventManager.instance.getSyncListenEventManager.AddListener<HomePageWidget>((int)UpdatePage.SwitchPage, SwitchPage);
        EventManager.instance.getSyncListenEventManager.AddListener((int)UpdatePage.CloseLeftPage, CloseLeftPage);
        EventManager.instance.getSyncListenEventManager.AddListener((int)UpdatePage.OpenBookPanel, () => MonoSingleton<UIMgr>.GetInst().PushPanel("BookPanel"));
        EventManager.instance.getSyncListenEventManager.AddListener<HelpWidget.HelpWidgetQuestionInfo>((int)UpdatePage.OpenHelpWidget, OpenHelpWidget);
        EventManager.instance.getSyncListenEventManager.AddListener<string>(UpdateEvent.PREPARE_OPENUIWINDOW, window => MonoSingleton<UIMgr>.GetInst().PushPanel(window));
    }

    void CloseLeftPage()
    {
        if (GameObject.Find(PanelPlantformName.RegisterPanelStr) == null)
        {
            return;
        }
        MonoSingleton<UIMgr>.GetInst().CloseTopOrMidUI(PanelPlantformName.RegisterPanelStr, UILAYER.MID);
        EventMgr.GetInst().EventTrigger<bool>(EventDefine.StartPrepareFinish, CUserInfoManager.instance.m_LoginStatus);
    }

    void SwitchPage(HomePageWidget widget)
    {
        if (widget != m_CurHomePageWidget)
        {
            m_PreHomePageWidget = m_CurHomePageWidget;
            m_CurHomePageWidget = widget;
        }
        MonoSingleton<UIMgr>.GetInst().PushPanel(widget.ToString());
        if (widget == HomePageWidget.CUserInfoCenterWidget)
        {
            m_UserInfoCenterWidget.InitUserInfoCenterWidget(CUserInfoCenterWidget.UserInfoCenterWidgetInfo.UserInfo);
        }
    }

    //帮助页(1104,带问题):打开"HelpWidget"并显示该问题
    void OpenHelpWidget(HelpWidget.HelpWidgetQuestionInfo target)
    {
        MonoSingleton<UIMgr>.GetInst().PushPanel("HelpWidget");
        Object.FindObjectOfType<HelpWidget>().InitHelpWidget(target);
    }

    public string PreHomePageWidgetName()
    {
        return m_PreHomePageWidget.ToString();
    }
}
