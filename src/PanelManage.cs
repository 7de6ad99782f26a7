/*
 * Manages UI panels in three layers. Stack panels are loaded from Resources under the UI/ prefix,
 * cached by upper-cased name in m_PanelPool, parented to m_Bot and tracked in m_PanelStack.
 * Opening a panel pauses the current top and pushes the new one, and going back exits the top and
 * resumes the one beneath. Mid and top layer panels are kept apart in m_MinOrTopPanelPool by name
 * and are destroyed and recreated on every open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PanelManage : MonoBehaviour
{

    public static PanelManage Instance;

	// Use this for initialization
	void Awake ()
    {
        // Only the first instance becomes Instance; later ones keep running but are not reachable
        // through it.
        if (Instance == null)
        {
            Instance = this;
        }

        if (m_MainCanvas == null)
        {
            // Falls back to a Canvas on this object when none is assigned.
            m_MainCanvas = gameObject.GetComponent<Canvas>();
        }
	}

    /// <summary>
    /// 缓存面板
    /// </summary>
    /// <param name="panelName"></param>
    /// <returns></returns>
    private BasePanel GetPanel(string panelName)
    {
        if(m_PanelPool == null)
        {
            m_PanelPool = new Dictionary<string, BasePanel>();
        }

        BasePanel _tempPanel;

        m_PanelPool.TryGetValue(panelName, out _tempPanel);
        
        //当没缓存的时候
        if(_tempPanel == null)
        {
            // A cached panel whose GameObject was destroyed compares equal to null under Unity's
            // object equality, so its stale entry is removed here; otherwise the Add below would
            // throw on the duplicate key.
            m_PanelPool.Remove(panelName);
            GameObject _tempInstObj = Instantiate(Resources.Load(m_Path + panelName)) as GameObject;
            if (_tempInstObj != null)
            {
                _tempInstObj.transform.SetParent(m_Bot , false);
                // If the prefab lacks a BasePanel, null is cached and returned.
                m_PanelPool.Add(panelName, _tempInstObj.GetComponent<BasePanel>());
                _tempPanel = _tempInstObj.GetComponent<BasePanel>();
            }
        }
        return _tempPanel;
    }

    /// <summary>
    /// 打开界面
    /// </summary>
    /// <param name="panelName">面板的名字</param>
    public void OpenPanel(string panelName)
    {
        if(m_PanelStack == null)
        {
            m_PanelStack = new Stack<BasePanel>();
        }

        //判断一下栈里面是否有页面
        if(m_PanelStack.Count > 0)
        {
            //栈顶元素失去焦点
            BasePanel topPanel = m_PanelStack.Peek();
            // The covered panel gets OnPause but stays on the stack, and later gets OnResume from
            // BackLastPanel.
            topPanel.OnPause();
        }

        // Names are upper-cased before lookup and loading, so "UserPanel" and "userpanel" share
        // one pool entry and both load "UI/USERPANEL". The panel is then drawn over its siblings
        // and pushed, even if it is already in the stack.
        panelName = panelName.ToUpper();

        //得到即将要打开的页面 
        BasePanel newPanel = GetPanel(panelName);
        //将新打开的界面 显示出来
        newPanel.OnEnter();

        //把当前界面拿到最上方进行显示
        newPanel.transform.SetAsLastSibling();
        //并且记录页面打开方式：入栈，方便于以后的出栈
        m_PanelStack.Push(newPanel);
    }


    public void OpenPanel(string panelName , bool isPopCurrentPanel)
    {
        // true exits only the current top, so the panel beneath it gets OnPause in OpenPanel;
        // false exits every stacked panel, leaving the new one alone on the stack.
        if (isPopCurrentPanel)
        {
            //将当前页面出栈，并且隐藏
            PopCurrentPanel();
        }
        else
        {
            //将栈中 所有的界面都隐藏
            HideAllPanel();
        }

        Debug.LogError(panelName);

        OpenPanel(panelName);
    }

    Dictionary<string, Transform> m_MinOrTopPanelPool = new Dictionary<string, Transform>();

    public void OpenMinOrTopPanel(string panelName , EUILayer uILayer)
    {
        GameObject _instObj = null;

        Transform _temp;

        // Keys ignore the layer, so one name holds at most one instance across MID and Top; any
        // existing instance is destroyed before the new one is made.
        if (m_MinOrTopPanelPool.TryGetValue(panelName, out _temp))
        {
            Destroy(_temp.gameObject);
            m_MinOrTopPanelPool.Remove(panelName);
        }

        //重新实例化
        switch (uILayer)
        {
            case EUILayer.MID:
                _instObj = Instantiate(Resources.Load(m_Path + panelName)) as GameObject;
                _instObj.transform.SetParent(m_Mid , false);
                m_MinOrTopPanelPool.Add(panelName, _instObj.transform);
                break;
            case EUILayer.Top:
                _instObj = Instantiate(Resources.Load(m_Path + panelName)) as GameObject;
                _instObj.transform.SetParent(m_Top , false);
                m_MinOrTopPanelPool.Add(panelName, _instObj.transform);
                break;
            // Other layers create nothing, although an existing instance under the name has
            // already been destroyed.
            default:
                break;
        }
    }

    public void CloseMinOrTopPanel(string panelName , EUILayer uILayer)
    {
        Transform _temp;

        // Looks up by name only, and uILayer is not read; unknown names are ignored.
        if (m_MinOrTopPanelPool.TryGetValue(panelName,out _temp))
        {
            m_MinOrTopPanelPool.Remove(panelName);
            Destroy(_temp.gameObject);
        }
    }
    /// <summary>
    /// 将当前页面出栈，并且隐藏
    /// </summary>
    private void PopCurrentPanel()
    {
        if(m_PanelStack == null)
        {
            m_PanelStack = new Stack<BasePanel>();
        }
        // Popping an empty stack does nothing.
        if(m_PanelStack.Count <= 0)
        {
            return;
        }

        //出栈
        BasePanel topPanel = m_PanelStack.Pop();
        //隐藏界面
        topPanel.OnExit();
    }

    /// <summary>
    /// 将栈中 所有的界面都隐藏
    /// </summary>
    private void HideAllPanel()
    {
        if (m_PanelStack == null)
        {
            m_PanelStack = new Stack<BasePanel>();
        }
        while(m_PanelStack.Count > 0)
        {
            //拿到栈顶的面板
            BasePanel topPanel = m_PanelStack.Pop();
            topPanel.OnExit();
        }
    }


    /// <summary>
    /// 刷新数据
    /// </summary>
    public void RefreshData()
    {
        // Empties the stack without calling OnExit, so the panels keep their state and stay cached
        // in m_PanelPool.
        if (m_PanelStack == null)
        {
            m_PanelStack = new Stack<BasePanel>();
        }
        m_PanelStack.Clear();
    }

    /// <summary>
    /// 返回上一个页面
    /// </summary>
    public void BackLastPanel()
    {
        if (m_PanelStack == null)
        {
            m_PanelStack = new Stack<BasePanel>();
        }
        // At least two entries are needed, so the bottom panel is never popped and a panel always
        // remains to resume.
        if(m_PanelStack.Count <= 1)
        {
            return;
        }

        //弹出当前界面，当前界面 需要失去焦点
        BasePanel curPanel = m_PanelStack.Pop();
        curPanel.OnExit();

        BasePanel backPanel = m_PanelStack.Peek();
        backPanel.OnResume();
    }

    public Canvas m_MainCanvas;

    Dictionary<string, BasePanel> m_PanelPool;
    Stack<BasePanel> m_PanelStack;

    private string m_Path = "UI/";
    /// <summary>
    /// Parent of the stacked panels; m_Mid and m_Top hold the layer panels.
    /// </summary>
    public Transform m_Bot;
    public Transform m_Mid;
    public Transform m_Top;

}
