/*
 * The program's screen manager (the older screens call it CUIManager). Screens are the views
 * Resources "UI/<name>" (names compared without case), placed under the "UIRoot" canvas; a name
 * with no view opens as a plain empty screen of that name. UIRoot gets a background and four
 * holders, bottom to top:
 * - the panel stack (PushPanel, BackToLastPanel, PopAllPanel_interface, ReleaseAllPanel): only the
 *   top panel shows; panels are kept by name and shown again when pushed again. A BasePanel root
 *   also gets OnEnter, OnPause, OnResume and OnExit; any root is shown and hidden with SetActive;
 * - the MID and TOP layers (OpenTopOrMidUI, CloseTopOrMidUI): windows over the panels, made anew on
 *   every open (a BasePanel root gets OnEnter) and destroyed on close. A window that already stands under UIRoot in the scene
 *   (LoadImag) is shown and hidden instead;
 * - the panels kept open over the others (OpenDontDestroyPanel, CloseDontDestroyPanel).
 * Events 2024 and 103 on the older bus switch the main page: 0 the home page, 1 the course page,
 * 3 the user page.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIMgr : MonoSingleton<UIMgr>
{
    /// <summary>
    /// Prefix for Resources.Load; a screen named OrderPanel is loaded from "UI/OrderPanel".
    /// </summary>
    private string m_Path = "UI/";
    /// <summary>
    /// Screens pushed by SwitchMainPage for pages 1 and 3, loaded as UI/CorsePanel and
    /// UI/UserPanel.
    /// </summary>
    private string m_CoursePanelName = "CorsePanel";
    private string m_UserPanelName = "UserPanel";

    /// <summary>
    /// Filled by Root on first use; m_Bot holds the panel stack, m_Mid and m_Top the layer windows,
    /// m_DontDestroy the kept panels.
    /// </summary>
    private Transform m_Root;
    private GameObject m_Bg;
    private Transform m_Bot;
    private Transform m_Mid;
    private Transform m_Top;
    private Transform m_DontDestroy;

    //面板缓存,键为大写的名字
    private Dictionary<string, GameObject> m_PanelPool = new Dictionary<string, GameObject>();
    //面板栈,最后一个在最上面
    private List<GameObject> m_PanelStack = new List<GameObject>();
    /// <summary>
    /// Keyed by the uppercased name as in the panel pool, so a name has at most one pooled window
    /// across both layers.
    /// </summary>
    private Dictionary<string, GameObject> m_MidOrTopPool = new Dictionary<string, GameObject>();
    /// <summary>
    /// Same uppercased key; panels here are only hidden on close and reused on the next open.
    /// </summary>
    private Dictionary<string, GameObject> m_DontDestroyPool = new Dictionary<string, GameObject>();

    void Awake()
    {
        // The manager outlives scene loads; a pooled view that was destroyed compares equal to
        // null, which GetPanel and OpenDontDestroyPanel treat as missing and load again.
        DontDestroyOnLoad(gameObject);
        // Both event ids reach the same handler, which takes the page number as its argument.
        EventManager.instance.getSyncListenEventManager.AddListener<int>(2024, SwitchMainPage);
        EventManager.instance.getSyncListenEventManager.AddListener<int>(103, SwitchMainPage);
        //旧版主窗口的页面事件(CHomePageWindow)从这里开始监听
        _ = CHomePageWindow.instance;
    }

    /// <summary>
    /// The listeners are removed so the bus keeps no handler of a destroyed manager.
    /// </summary>
    protected override void OnDestroy()
    {
        EventManager.instance.getSyncListenEventManager.RemoveListener<int>(2024, SwitchMainPage);
        EventManager.instance.getSyncListenEventManager.RemoveListener<int>(103, SwitchMainPage);
        base.OnDestroy();
    }

    /// <summary>
    /// Only 0, 1 and 3 push a screen; any other page value is ignored.
    /// </summary>
    private void SwitchMainPage(int page)
    {
        if (page == 0)
        {
            PushPanel(PanelPlantformName.HomePanelStr);
        }
        else if (page == 1)
        {
            PushPanel(m_CoursePanelName);
        }
        else if (page == 3)
        {
            PushPanel(m_UserPanelName);
        }
    }

    /// <summary>
    /// UIRoot and the holders made under it on first use.
    /// </summary>
    private Transform Root
    {
        get
        {
            // Runs on first use and again whenever UIRoot has been destroyed; it needs an active
            // object named UIRoot in the scene, since Find returns null otherwise and reading
            // .transform throws.
            if (m_Root == null)
            {
                m_Root = GameObject.Find("UIRoot").transform;
                // The Bg is moved to the first sibling so it draws beneath everything; the holders
                // are then created in drawing order, panels lowest and kept panels highest.
                m_Bg = NewChild("Bg").gameObject;
                m_Bg.AddComponent<Image>();
                m_Bg.transform.SetAsFirstSibling();
                m_Bot = NewChild("PanelLayer");
                m_Mid = NewChild("MidLayer");
                m_Top = NewChild("TopLayer");
                m_DontDestroy = NewChild("DontDestroyLayer");
            }
            return m_Root;
        }
    }

    private Transform NewChild(string name)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(m_Root, false);
        return go.transform;
    }

    private GameObject LoadView(string panelName, Transform parent)
    {
        // A missing prefab isn't an error: an empty object of that name takes its place.
        GameObject prefab = Resources.Load<GameObject>(m_Path + panelName);
        GameObject go;
        if (prefab != null)
        {
            go = Instantiate(prefab, parent, false);
        }
        else
        {
            go = new GameObject(panelName, typeof(RectTransform));
            go.transform.SetParent(parent, false);
        }
        // The name replaces Unity's "(Clone)" suffix, so FindPlaced and the name lookups match the
        // requested name.
        go.name = panelName;
        return go;
    }

    #region 面板栈
    private GameObject GetPanel(string panelName)
    {
        // Reading Root makes sure the holders exist before m_Bot is used.
        Transform root = Root;
        // Uppercase key, so "orderpanel" and "OrderPanel" share one cached view.
        string key = panelName.ToUpper();
        GameObject panel;
        m_PanelPool.TryGetValue(key, out panel);
        // A missing key and a destroyed view both lead to a new load; Remove clears any stale
        // entry so Add can't throw on a duplicate key.
        if (panel == null)
        {
            m_PanelPool.Remove(key);
            panel = LoadView(panelName, m_Bot);
            // Created hidden; EnterPanel or ResumePanel shows it.
            panel.SetActive(false);
            m_PanelPool.Add(key, panel);
        }
        return panel;
    }

    private void EnterPanel(GameObject panel)
    {
        panel.SetActive(true);
        // Being the last sibling makes it draw above the other panels in PanelLayer.
        panel.transform.SetAsLastSibling();
        BasePanel basePanel = panel.GetComponent<BasePanel>();
        if (basePanel != null)
        {
            basePanel.OnEnter();
        }
    }

    /// <summary>
    /// OnPause runs while the panel is still active, then the panel is hidden.
    /// </summary>
    private void PausePanel(GameObject panel)
    {
        BasePanel basePanel = panel.GetComponent<BasePanel>();
        if (basePanel != null)
        {
            basePanel.OnPause();
        }
        panel.SetActive(false);
    }

    private void ResumePanel(GameObject panel)
    {
        panel.SetActive(true);
        panel.transform.SetAsLastSibling();
        BasePanel basePanel = panel.GetComponent<BasePanel>();
        if (basePanel != null)
        {
            basePanel.OnResume();
        }
    }

    /// <summary>
    /// OnExit runs while the panel is still active, then the panel is hidden.
    /// </summary>
    private void ExitPanel(GameObject panel)
    {
        BasePanel basePanel = panel.GetComponent<BasePanel>();
        if (basePanel != null)
        {
            basePanel.OnExit();
        }
        panel.SetActive(false);
    }

    /// <summary>
    /// 打开面板:当前面板暂停,新面板放到栈顶(已在栈里的先移出)
    /// </summary>
    public void PushPanel(string panelName)
    {
        // With the stack [Home, User], pushing Home lifts Home out of its slot, pauses User and
        // leaves [User, Home]; Home gets OnEnter again, not OnResume.
        GameObject panel = GetPanel(panelName);
        // Destroyed entries are purged first so Count and the top index only see live panels.
        m_PanelStack.RemoveAll(p => p == null);
        m_PanelStack.Remove(panel);
        if (m_PanelStack.Count > 0)
        {
            PausePanel(m_PanelStack[m_PanelStack.Count - 1]);
        }
        m_PanelStack.Add(panel);
        EnterPanel(panel);
    }

    /// <summary>
    /// true:当前面板出栈后打开; false:栈中所有面板出栈后打开
    /// </summary>
    public void PushPanel(string panelName, bool isPopCurrentPanel)
    {
        // With true only the top panel exits; the one beneath is not resumed, and the push below
        // pauses it before the new panel enters.
        if (isPopCurrentPanel)
        {
            PopCurrentPanel();
        }
        else
        {
            PopAllPanel_interface();
        }
        PushPanel(panelName);
    }

    public void PushPanel(EPanelType panelType)
    {
        PushPanel(panelType.ToString());
    }

    /// <summary>
    /// Takes off only the top panel and calls its OnExit; showing the one beneath is left to the
    /// caller.
    /// </summary>
    private void PopCurrentPanel()
    {
        m_PanelStack.RemoveAll(p => p == null);
        if (m_PanelStack.Count <= 0)
        {
            return;
        }
        GameObject top = m_PanelStack[m_PanelStack.Count - 1];
        m_PanelStack.RemoveAt(m_PanelStack.Count - 1);
        ExitPanel(top);
    }

    /// <summary>
    /// 当前面板下面的那个面板(没有时为null)
    /// </summary>
    public GameObject PreBWindow
    {
        get
        {
            m_PanelStack.RemoveAll(p => p == null);
            // With the stack [Home, Course, User] this gives Course; with one panel or none it
            // gives null.
            return m_PanelStack.Count > 1 ? m_PanelStack[m_PanelStack.Count - 2] : null;
        }
    }

    /// <summary>
    /// 返回上一个面板(栈底的面板不出栈)
    /// </summary>
    public void BackToLastPanel()
    {
        m_PanelStack.RemoveAll(p => p == null);
        // The bottom panel is never popped, so with one panel or none nothing happens.
        if (m_PanelStack.Count <= 1)
        {
            return;
        }
        PopCurrentPanel();
        ResumePanel(m_PanelStack[m_PanelStack.Count - 1]);
    }

    /// <summary>
    /// 栈中所有面板出栈并隐藏,面板保留在缓存中
    /// </summary>
    public void PopAllPanel_interface()
    {
        // Exits panels from the top down; the views stay in m_PanelPool, so the next push reuses
        // them.
        while (m_PanelStack.Count > 0)
        {
            PopCurrentPanel();
            m_PanelStack.RemoveAll(p => p == null);
        }
    }

    /// <summary>
    /// 所有面板出栈并销毁
    /// </summary>
    public void ReleaseAllPanel()
    {
        // Popping first gives every stacked BasePanel its OnExit before the views are destroyed.
        PopAllPanel_interface();
        foreach (GameObject panel in m_PanelPool.Values)
        {
            if (panel != null)
            {
                Destroy(panel);
            }
        }
        // After the clear, the next push of any name loads the view anew from Resources.
        m_PanelPool.Clear();
    }
    #endregion

    #region MID/TOP层
    /// <summary>
    /// Looks only at direct children of UIRoot, comparing names without case; windows inside the
    /// holders are not seen here.
    /// </summary>
    private Transform FindPlaced(string panelName)
    {
        Transform root = Root;
        for (int i = 0; i < root.childCount; i++)
        {
            Transform child = root.GetChild(i);
            if (string.Equals(child.name, panelName, System.StringComparison.OrdinalIgnoreCase))
            {
                return child;
            }
        }
        return null;
    }

    public void OpenTopOrMidUI(string panelName, UILAYER layer)
    {
        // A window already placed under UIRoot takes precedence: it is only shown and moved to the
        // end, with no OnEnter and no pool entry.
        Transform placed = FindPlaced(panelName);
        if (placed != null)
        {
            placed.gameObject.SetActive(true);
            placed.SetAsLastSibling();
            return;
        }
        string key = panelName.ToUpper();
        GameObject old;
        // A pooled window of the same name on either layer is destroyed, so every open gives a
        // fresh copy.
        if (m_MidOrTopPool.TryGetValue(key, out old))
        {
            m_MidOrTopPool.Remove(key);
            if (old != null)
            {
                Destroy(old);
            }
        }
        // TOP goes to TopLayer; any other value goes to MidLayer.
        GameObject window = LoadView(panelName, layer == UILAYER.TOP ? m_Top : m_Mid);
        window.transform.SetAsLastSibling();
        m_MidOrTopPool.Add(key, window);
        BasePanel basePanel = window.GetComponent<BasePanel>();
        if (basePanel != null)
        {
            basePanel.OnEnter();
        }
    }

    public void OpenTopOrMidUI(EPanelType panelType, UILAYER layer)
    {
        OpenTopOrMidUI(panelType.ToString(), layer);
    }

    /// <summary>
    /// The window is found by name alone: a pooled window is destroyed, otherwise a placed window
    /// is hidden, and an unknown name does nothing.
    /// </summary>
    public void CloseTopOrMidUI(string panelName, UILAYER layer)
    {
        string key = panelName.ToUpper();
        GameObject window;
        if (m_MidOrTopPool.TryGetValue(key, out window))
        {
            m_MidOrTopPool.Remove(key);
            if (window != null)
            {
                Destroy(window);
            }
            return;
        }
        Transform placed = FindPlaced(panelName);
        if (placed != null)
        {
            placed.gameObject.SetActive(false);
        }
    }

    public void CloseTopOrMidUI(EPanelType panelType, UILAYER layer)
    {
        CloseTopOrMidUI(panelType.ToString(), layer);
    }
    #endregion

    #region 常驻面板
    /// <summary>
    /// 打开常驻面板; isNew为true时重新创建
    /// </summary>
    public void OpenDontDestroyPanel(string panelName, bool isNew = false)
    {
        Transform root = Root;
        string key = panelName.ToUpper();
        GameObject panel;
        m_DontDestroyPool.TryGetValue(key, out panel);
        // With isNew an existing copy is destroyed; Unity destroys it at the end of the frame, so
        // old and new exist together until then.
        if (panel != null && isNew)
        {
            Destroy(panel);
            panel = null;
        }
        if (panel == null)
        {
            // Clears a stale or destroyed entry so the Add that follows can't throw on a duplicate
            // key.
            m_DontDestroyPool.Remove(key);
            panel = LoadView(panelName, m_DontDestroy);
            m_DontDestroyPool.Add(key, panel);
        }
        panel.SetActive(true);
        panel.transform.SetAsLastSibling();
    }

    public void CloseDontDestroyPanel(string panelName)
    {
        GameObject panel;
        // Only hides the panel; the view stays pooled for the next open.
        if (m_DontDestroyPool.TryGetValue(panelName.ToUpper(), out panel) && panel != null)
        {
            panel.SetActive(false);
        }
    }
    #endregion

    /// <summary>
    /// 显示或隐藏界面背景(进入知识点时隐藏)
    /// </summary>
    public void SetBgActive(bool isActive)
    {
        // Reading Root creates m_Bg on first use, so it exists before SetActive.
        Transform root = Root;
        m_Bg.SetActive(isActive);
    }
}
