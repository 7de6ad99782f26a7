/*
 * Shows one chapter of the navigation list as a header with a collapsible grid of lesson rows and
 * their knowledge point rows. InitScetionItem clears the previous rows, builds new ones from the
 * section data and records each lesson's point objects under its lesson id. Hide-or-open messages
 * carrying a lesson id toggle that lesson's points. ItemCount tracks how many rows are visible so
 * SetItemHeight can size the section. Height changes are followed by a change-height broadcast so
 * the content widget can recompute its total height.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LSectionItem : MonoBehaviour
{

    public Text m_SectionText;
    public LPointItem pointItem;
    public LLessonItem lessonItem;
    public GameObject m_Grid;

    [Header("-------箭头变换-------")]
    public Image Arrow;
    public Sprite right;
    public Sprite down;


    public CSectionInfo m_SectionInfo;


    public float ItemHeight { get; private set; }

    //显示点和lesson差异数量   
    private int ItemCount;

    /// <summary>
    /// Size captured in Awake and restored whenever the grid collapses.
    /// </summary>
    private Vector2 startSize;

    /// <summary>
    /// Header, bottom padding and per-row heights used by SetItemHeight.
    /// </summary>
    private float m_fFirstHeight = 55.0f;
    private float m_fButtomHeight = 44.0f;
    private float m_fCItemHeight = 38.0f;
    /// <summary>
    /// Lower bound for the section height in SetItemHeight.
    /// </summary>
    private float m_fMixHeight;

    public VerticalLayoutGroup vlgl;

    /// <summary>
    /// Maps a lesson id to that lesson's point objects; HideOrOpenPoint looks lessons up here.
    /// </summary>
    private Dictionary<int, List<GameObject>> m_LessonKPs = new Dictionary<int, List<GameObject>>();
    private List<GameObject> lessonItems = new List<GameObject>();
    private List<GameObject> lpointItems = new List<GameObject>();

    public Button btnOpenLesson;

    private void Awake()
    {
        startSize = this.gameObject.GetComponent<RectTransform>().sizeDelta;

        ResetLayout();

        //设置初始化size为最初的size
        StartSize();

        m_Grid.SetActive(false);

        btnOpenLesson.onClick.AddListener(() =>
        {
            DisPlayGrid();
        });
    }

    private void FreeALL(List<GameObject> list)
    {
        if (list.Count == 0)
            return;
        for (int i = 0; i < list.Count; i++)
        {
            Destroy(list[i]);
        }
        list.Clear();
    }

    private void LayoutFix()
    {
        if (m_Grid.activeSelf)
        {
            //设置初始化size为最初的size
            StartSize();
            EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(LIN_LISTENCODE.NAVCONTENT_CHANGEHEIGHT);
            m_Grid.SetActive(false);
            ResetLayout();
        }
    }
    //每章Lm_ScetionItems 以及高度根据数据进行更改
    public void InitScetionItem(CSectionInfo info)
    {

        // Old rows are cleared first. LayoutFix closes an open grid and DisPlayGrid then finds it
        // closed and opens it, so after these steps the grid is always open.
        m_LessonKPs.Clear();
        FreeALL(lessonItems);
        FreeALL(lpointItems);
        LayoutFix();
        DisPlayGrid();

        ItemCount = 0;
        m_SectionInfo = info;

        //判断该章为lock状态 执行不同操作
        if (info.m_IsLock)
        {
            PayWindow();
            return;
        }

        m_SectionText.text = info.m_strTipsSectionName;

        int lscSize = info.m_LessonInfos.Count;
        for (int j = 0; j < lscSize; j++)
        {
            CLessonInfo temp = info.m_LessonInfos[j];
            // Lessons without points get no row and are not counted.
            if (temp.m_KnowledgeInfos.Count <= 0)
                continue;
            // Each lesson row adds one. Point rows start hidden and are counted only when
            // HideOrOpenPoint shows them.
            ItemCount++;
            GameObject g = CTools.addUIChild(lessonItem.gameObject, m_Grid);  //添加Lesson栏
            g.SetActive(true);
            g.GetComponent<LLessonItem>().InitLLessonItem(temp);
            int k = info.m_LessonInfos[j].m_KnowledgeInfos.Count;
            lessonItems.Add(g);
            List<GameObject> points = new List<GameObject>();
            for (int i = 0; i < k; i++)              //添加知识点
            {
                CKnowledgeInfo itl = temp.m_KnowledgeInfos[i];
                GameObject g1 = CTools.addUIChild(pointItem.gameObject, m_Grid);
                g1.SetActive(false);
                g1.GetComponent<LPointItem>().InitPointItem(itl);
                points.Add(g1);
                lpointItems.Add(g1);
            }
            // Dictionary.Add throws if two lessons in one section share an id.
            m_LessonKPs.Add(temp.m_nLessonId, points);
        }
        InitSecItemHeight();
    }
    //隐藏显示lesson下知识点   监听隐藏显示知识点 还注册了一个重置layout的方法
    private void OnEnable()
    {
        // Listeners exist only while the object is enabled, so a disabled section ignores toggles.
        EventManager.instance.getSyncListenEventManager.AddListener<int>(LIN_LISTENCODE.NAVCONTENT_HIDEOROPEN, HideOrOpenPoint, false);
        EventManager.instance.getSyncListenEventManager.AddListener(LIN_LISTENCODE.NAVCONTENT_LSRESETLAYOUT, ResetLayout, false);
    }
    //移除监听隐藏显示知识点
    private void OnDisable()
    {
        EventManager.instance.getSyncListenEventManager.RemoveListener<int>(LIN_LISTENCODE.NAVCONTENT_HIDEOROPEN, HideOrOpenPoint);
        EventManager.instance.getSyncListenEventManager.RemoveListener(LIN_LISTENCODE.NAVCONTENT_LSRESETLAYOUT, ResetLayout);//移除更新布局       
    }
    //强制重新更新布局
    private void ResetLayout()
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(vlgl.GetComponent<RectTransform>());
    }

    //控制知识端点显示隐藏
    public void HideOrOpenPoint(int lid)
    {
        if (!m_LessonKPs.ContainsKey(lid))
            return;
        List<GameObject> list = m_LessonKPs[lid];
        int count = list.Count;
        bool isActive = false;
        for (int i = 0; i < count; i++)
        {
            // Each object is flipped on its own, so a list with mixed states stays mixed. Example:
            // three hidden points raise ItemCount by 3.
            isActive = list[i].activeSelf;
            list[i].SetActive(!isActive);
            ItemCount = isActive ? ItemCount - 1 : ItemCount + 1;
        }
        SetItemHeight();
    }
    //控制底部布局（隐藏或者显）
    public void DisPlayGrid()
    {
        // Collapsing restores startSize; expanding sizes the section from ItemCount before the
        // grid becomes active.
        if (m_Grid.activeSelf)
        {
            //设置初始化size为最初的size
            StartSize();
            EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(LIN_LISTENCODE.NAVCONTENT_CHANGEHEIGHT);
            ResetLayout();
            m_Grid.SetActive(false);
            Arrow.sprite = right;
        }
        else
        {
            //设置大小
            ResetLayout();
            SetItemHeight();
            EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(LIN_LISTENCODE.NAVCONTENT_CHANGEHEIGHT);
            m_Grid.SetActive(true);
            Arrow.sprite = down;
        }
    }

    /// <summary>
    /// 初始化size
    /// </summary>
    private void StartSize()
    {
        this.gameObject.GetComponent<RectTransform>().sizeDelta = startSize;
    }
    //设置item大小
    private void SetItemHeight()
    {
        // Example: 2 lesson rows and 3 open points give ItemCount 5 and a height of 5*38+55+44 =
        // 289.
        float tempHeight = ItemCount * m_fCItemHeight + m_fFirstHeight + m_fButtomHeight;
        Vector2 size = this.gameObject.GetComponent<RectTransform>().sizeDelta;
        size.y = tempHeight > m_fMixHeight ? tempHeight : m_fMixHeight;
        tempHeight = size.y;
        this.gameObject.GetComponent<RectTransform>().sizeDelta = size;
        ResetLayout();
    }
    //初始化section大小
    private void InitSecItemHeight()
    {
        Vector2 size = this.gameObject.GetComponent<RectTransform>().sizeDelta;
        size.y = m_fFirstHeight;

        // The grid is open at this point. If the current lesson is not in this section,
        // DisPlayGrid collapses it back to its start size; otherwise it stays open and is sized to
        // its rows.
        if (!m_LessonKPs.ContainsKey(CUserInfoManager.instance.m_CurrLID))
        {
            DisPlayGrid();
        }
        else
        {
            SetItemHeight();
            EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(LIN_LISTENCODE.NAVCONTENT_CHANGEHEIGHT);
        }
    }
    //调用支付窗口
    private void PayWindow()
    {
        MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("PayWindow", UILAYER.TOP);
        CDebug.Log("打开支付界面");
    }
}
