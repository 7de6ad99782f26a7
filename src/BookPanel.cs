/*
 * Shows one book's page: an intro tab with the title and cover, a catalog tab listing sections,
 * lessons and knowledge points from the server, and buy and activate buttons. Awake builds a pool
 * of section widgets and wires the buttons and tabs. OnEnable subscribes to catalog events and
 * refreshes the book info. InitBookCatalogWidget requests the catalog for CUserInfoManager's
 * current book id; ResolverBookDir parses the reply into m_SectionInfos; CreateScetionItem fills
 * the grid from the pool; ChangeWidgetHeight sizes the scroll content to fit. m_CurrBID records
 * which book the catalog shows, so the catalog reloads only when that id differs or has been reset
 * to -1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using LitJson;
using DG.Tweening;


/// <summary>
/// 教材界面
/// </summary>
public class BookPanel : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Prefab that m_ScetionsPool clones for each section widget; the pool hands those clones out
    /// and takes them back.
    /// </summary>
    public ScetionItem m_ScetionItem;
    ObjectPoolSystem.CObjectPoolManager<ScetionItem> m_ScetionsPool;

    //分类组件的父容器引用
    public RectTransform m_rtGridPool;

    /// <summary>
    /// Parent that CreateScetionItem moves allocated section widgets under, while m_rtGridPool is
    /// given to the pool in Awake.
    /// </summary>
    public RectTransform m_Grid;

    /// <summary>
    /// Scroll content whose height ChangeWidgetHeight sets from the sections, and which the intro
    /// tab puts back to m_fDefaultHeight.
    /// </summary>
    public RectTransform m_Content;

    public VerticalLayoutGroup m_vLayout;

    private EventManager m_EventManager;

    public Button m_btnNavHomePage;

    public Text m_NavBookName;

    public Image m_BookImage;

    public Text m_BookName;

    public Toggle m_IntroTog;

    public Toggle m_ContentTog;

    public GameObject IntroGo;

    public GameObject contentGo;

    /// <summary>
    /// Awake overwrites this with the content height found at start-up, so 1080 only holds until
    /// then.
    /// </summary>
    private float m_fDefaultHeight = 1080f;

    public GameObject m_Bot;

    public Button m_btnBuyBook;

    public Button m_btnActivate;

    /// <summary>
    /// Sum of all section widget heights from the last ChangeWidgetHeight call.
    /// </summary>
    private float m_fTargetHeight;

    private float m_fGraidTopHeight = 310;

    private float m_fGraidBottomHeight = 120;

    /// <summary>
    /// 一个界面的分类信息
    /// </summary>
    private List<ScetionItem> m_ScetionItems = new List<ScetionItem>();

    Dictionary<string, string> keys = new Dictionary<string, string>();

    /// <summary>
    /// Parsed catalog of the current book, replaced on every ResolverBookDir call.
    /// </summary>
    List<CSectionInfo> m_SectionInfos = new List<CSectionInfo>();

    /// <summary>
    /// Intro data of the last book loaded; its m_nBookID lets UpdateBookInfoView decide whether a
    /// new request is needed.
    /// </summary>
    CBookInfo m_BookInfo = new CBookInfo();

    int[] arrIgnoreSections = new int[0];

    /// <summary>
    /// Lesson ids dropped while the catalog is parsed; IsIgnoreLesson looks them up.
    /// </summary>
    int[] arrIgnoreLessons = new int[]{ 1395,1399,1400,1401,1402,1406,45,47, 17, 27, 68, 1198, 1776 };

    int[] arrIgnoreKnowledges = new int[0];

    //当前的bid
    private int m_CurrBID = -1;

    /// <summary>
    /// Last BookPanel to run Awake; an older one is replaced there.
    /// </summary>
    public static BookPanel instance;

    void Awake()
    {
        // A newer panel wins: the GameObject of any existing instance is destroyed before this one
        // takes its place.
        if (instance == null)
            instance = this;
        else
        {
            Destroy(instance.gameObject);
            instance = this;
        }


        // The title and cover stay blank until ResolverBookInfo fills them.
        m_BookName.text = string.Empty;
        m_BookImage.gameObject.SetActive(false);
        m_ScetionsPool = new ObjectPoolSystem.CObjectPoolManager<ScetionItem>();
        // The pool is created before any catalog request, because CreateScetionItem allocates from
        // it.
        m_ScetionsPool.InitUIPool(m_ScetionItem, 12, 25, m_rtGridPool.gameObject, "ScetionItem");
        // Records the content height from the scene, so the intro tab can restore it after the
        // catalog tab has stretched it.
        m_fDefaultHeight = m_Content.sizeDelta.y;
        m_EventManager = EventManager.instance;
        m_btnNavHomePage.onClick.AddListener(delegate
        {
            //回到首页
            m_EventManager.getSyncListenEventManager.NotifyListenerHasChange(2024, 0);
        });

        // Choosing the intro tab shrinks the content back to its start height and swaps which half
        // is visible.
        m_IntroTog.onValueChanged.AddListener((value) =>
        {
            if (value)
            {
                m_Content.sizeDelta = new Vector2(m_Content.sizeDelta.x, m_fDefaultHeight);
            }
            IntroGo.SetActive(value);
            contentGo.SetActive(!value);
        });
        // Choosing the catalog tab loads the catalog only if the book changed, then recomputes the
        // height from the widgets already present.
        m_ContentTog.onValueChanged.AddListener((value) =>
        {
            if (value)
            {
                InitBookCatalogWidget();
                ChangeWidgetHeight();
            }
            IntroGo.SetActive(!value);
            contentGo.SetActive(value);
        });
        m_btnBuyBook.onClick.AddListener(RequestBuyBook);
        m_btnActivate.onClick.AddListener(() =>
        {
            MonoSingleton<UIMgr>.GetInst().PushPanel("ActiveInputPanel");
        });
    }

    /// <summary>
    /// 是否为忽略的课程
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private bool IsIgnoreLesson(int id)
    {
        bool result = false;
        // Linear scan of arrIgnoreLessons. For id 45 it returns true at the sixth entry; for an id
        // that isn't listed it returns false after checking every entry.
        for (int i = 0; i < arrIgnoreLessons.Length; i++)
        {
            if (arrIgnoreLessons[i] == id)
            {
                result = true;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Handles the reply to the purchase request that RequestBuyBook sends.
    /// </summary>
    void ResolverJson(JsonData json)
    {
        int code = int.Parse(json["code"].ToString());
        // A non-zero code stops here: the server message appears in an error tip and no panel
        // opens.
        if (code != 0)
        {
            CDebug.LogError("PayTipWindow Error!" + json["msg"].ObjToString());
            CommonTips.instance.ShowTips("订单创建失败\n" + json["msg"].ObjToString(), false);
            return;
        }
        JsonData order = json["data"];
        string total = order["orderTotal"].ObjToString();
        string orderId = order["orderId"].ObjToString();
        string identityId = order["orderIdentifyId"].ObjToString();
        // The order id is stored on CUserInfoManager before the payment panel is pushed, so that
        // panel can read it.
        CUserInfoManager.instance.m_OrderInfo.m_nOrderID = orderId;
        MonoSingleton<UIMgr>.GetInst().PushPanel("paypanel");
    }

    void UpdateBookInfoView()
    {
        // The book is fetched again only when the cached book differs from the current one. The
        // old cover is hidden meanwhile so it doesn't appear next to the new title.
        if (m_BookInfo.m_nBookID != CUserInfoManager.instance.m_CurrBID)
        {
            m_BookImage.gameObject.SetActive(false);
            //获取书籍的简介信息
            Singleton<PostMgr>.GetInst().GetHomePageBook(CUserInfoManager.instance.m_CurrBID, ResolverBookInfo);
        }
    }

    void OnEnable()
    {
        //监听重新布局事件
        EventManager.instance.getSyncListenEventManager.AddListener<int>(1302, ResetLayout);
        // Each enable adds the three listeners that OnDisable removes, so they stay active only
        // while the panel is shown.
        EventManager.instance.getSyncListenEventManager.AddListener(1201, UpdateCatalogWidgetInfo);
        EventManager.instance.getSyncListenEventManager.AddListener(1202, UpdateCatalogWidgetInfoForExit);
        // The catalog refreshes here only when the catalog tab is visible; otherwise the catalog
        // toggle loads it later.
        if (contentGo.activeSelf)
        {
            InitBookCatalogWidget();
        }
        UpdateBookInfoView();
    }

    void OnDisable()
    {
        EventManager.instance.getSyncListenEventManager.RemoveListener<int>(1302, ResetLayout);
        EventManager.instance.getSyncListenEventManager.RemoveListener(1201, UpdateCatalogWidgetInfo);
        EventManager.instance.getSyncListenEventManager.RemoveListener(1202, UpdateCatalogWidgetInfoForExit);
    }

    void UpdateCatalogWidgetInfo()
    {
        // Resetting to -1 defeats the same-book check in InitBookCatalogWidget, so the catalog is
        // requested again even for the same book.
        m_CurrBID = -1;
        InitBookCatalogWidget();
    }

    /// <summary>
    /// 退出登录
    /// </summary>
    void UpdateCatalogWidgetInfoForExit()
    {
        // The stored user info is swapped for a new CUserInfo, then the same forced reload as in
        // UpdateCatalogWidgetInfo runs.
        CUserInfoManager.instance.m_UserInfo = new CUserInfo();
        m_CurrBID = -1;
        InitBookCatalogWidget();
    }

    /// <summary>
    /// 释放近届面分类对象
    /// </summary>
    private void FreeScetionItems()
    {
        int iCount = m_ScetionItems.Count;
        if (iCount > 0)
        {
            // Walks backwards. ClearTargets destroys each widget's lesson and point children, then
            // its callback returns the widget itself to the pool.
            for (int i = iCount - 1; i >= 0; i--)
            {
                m_ScetionItems[i].ClearTargets(() =>
                {
                    m_ScetionsPool.Free(m_ScetionItems[i]);
                });
            }
        }
        // The list is emptied only after every widget has been handed back.
        m_ScetionItems.Clear();
    }

    /// <summary>
    /// 初始化书籍目录控件
    /// </summary>
    public void InitBookCatalogWidget()
    {
        int bid = CUserInfoManager.instance.m_CurrBID;

        // If the book is the one already shown, nothing is freed or requested.
        if (bid == m_CurrBID)
        {
            return;
        }

        // m_CurrBID is set before the reply arrives, so repeated calls while the request is
        // pending don't send it again. ResolverBookDir sets it back to -1 on an error code so the
        // next call retries.
        m_CurrBID = bid;
        FreeScetionItems();
        Singleton<PostMgr>.GetInst().GetBookDir(bid, ResolverBookDir);
    }


    /// <summary>
    /// 获取首页图书的简介信息
    /// </summary>
    /// <param name="json"></param>
    void ResolverBookInfo(JsonData json)
    {
        JsonData data = json["data"];
        int code = int.Parse(json["code"].ToString());
        // On an error code, the view is left unchanged.
        if (code != 0) { string msg = json["msg"].ToString(); Debug.Log("ResolverBookInfo Error!" + msg); return; }
        int length = data.Count;
        CDebug.Log(length);
        // The reply holds an array of books. Each entry overwrites m_BookInfo, so the last one is
        // shown; an empty array leaves the previous book in place.
        for (int i = 0; i < length; i++)
        {
            JsonData bookData = data[i];
            CBookInfo bookInfo = new CBookInfo();
            bookInfo.m_nBookID = int.Parse(bookData["Id"].ToString());
            bookInfo.m_strBookName = bookData["Name"].ToString();
            bookInfo.m_strImageUrl = bookData["Imgurl"].ToString();
            bool isBuy = bool.Parse(bookData["IsBuy"].ToString());
            float price = float.Parse(bookData["Price"].ToString());
            bool isLock = bool.Parse(bookData["IsLock"].ToString());
            bookInfo.m_isLock = isLock;
            // Free books, with a price of 0 or less, count as bought.
            if(price <= 0)
            {
                isBuy = true;
            }
            
            // A user whose comma-separated job ids include "9" (for example "3,9"), or who is a
            // teacher, also counts as bought whatever the price.
            if (CUserInfoManager.instance.m_UserInfo.StrJobID.Length > 0)
            {
                var roles = CUserInfoManager.instance.m_UserInfo.StrJobID.Split(',').ToList();
                if (roles.Contains("9") || CUserInfoManager.instance.m_UserInfo.IsTeacher)
                {
                    isBuy = true;
                }
            }

            bookInfo.m_isBuy = isBuy;
            m_BookInfo = bookInfo;
        }

        // m_Bot is shown only while the book isn't bought.
        m_Bot.SetActive(!m_BookInfo.m_isBuy);

        m_NavBookName.text = m_BookInfo.m_strBookName;
        m_BookName.text = m_BookInfo.m_strBookName;
        // The cover is fetched only when this book info has no sprite yet.
        if(m_BookInfo.m_Image == null)
        {
            // The book id is captured before the asynchronous load. If another book has become
            // current by the time the sprite arrives, the sprite isn't applied.
            int id = m_BookInfo.m_nBookID;
            Singleton<PostMgr>.GetInst().LoadImage(m_BookInfo.m_strImageUrl, sprite =>
            {
                int curId = m_BookInfo.m_nBookID;
                if(id == curId)
                {
                    m_BookImage.gameObject.SetActive(true);
                    m_BookInfo.m_Image = sprite;
                    m_BookImage.sprite = sprite;
                }
                // SetNativeSize runs in both cases, sizing the image to whatever sprite it holds.
                m_BookImage.SetNativeSize();
            });
        }

    }

    private void ResolverBookDir(JsonData json)
    {
        // The list is replaced before the code check, so an error reply leaves an empty catalog.
        m_SectionInfos = new List<CSectionInfo>();

        int code = int.Parse(json["code"].ToString());
        if (code != 0) { m_CurrBID = -1; string msg = json["msg"].ToString(); Debug.Log("ResolverBooks Error!" + msg); return; }
        JsonData respData = json["data"];
        int count = respData.Count;
        for (int i = 0; i < count; i++)
        {
            JsonData item = respData[i];
            CSectionInfo info = new CSectionInfo();
            info.m_IsLock = bool.Parse(item["IsLock"].ToString());
            info.m_nSectionID = int.Parse(item["Id"].ToString());
            info.m_strSectionName = item["Description"].ToString();
            info.m_strTipsSectionName = item["Name"].ToString();
            info.m_ImageUrl = item["ImgUrl"].ToString();

            // Lessons sit under each section's Children, and knowledge points sit under each
            // lesson's Children.
            JsonData lessons = item["Children"];
            int lessonCount = lessons.Count;
            for (int j = 0; j < lessonCount; j++)
            {
                JsonData itemLesson = lessons[j];
                CLessonInfo lessonInfo = new CLessonInfo();
                lessonInfo.m_nLessonId = int.Parse(itemLesson["Id"].ToString());

                // Ignored lessons are dropped before any of their other fields are parsed.
                if (IsIgnoreLesson(lessonInfo.m_nLessonId))
                    continue;

                lessonInfo.m_IsRead = bool.Parse(itemLesson["IsRead"].ToString());
                lessonInfo.m_strLessonName = itemLesson["Name"].ToString();
                lessonInfo.m_strTipsName = itemLesson["Description"].ToString();
                lessonInfo.m_IsLock = bool.Parse(itemLesson["IsLock"].ToString());
                lessonInfo.m_PriceRanges= float.Parse(itemLesson["PriceRanges"].ToString());
                JsonData knowledges = itemLesson["Children"];
                int kCount = knowledges.Count;
                // A lesson with no knowledge points is left out of its section.
                if(kCount == 0)
                {
                    continue;
                }
                
                for (int k = 0; k < kCount; k++)
                {
                    JsonData kItemData = knowledges[k];
                    CKnowledgeInfo kInfo = new CKnowledgeInfo();
                    kInfo.m_LID = lessonInfo.m_nLessonId;
                    kInfo.m_KID = int.Parse(kItemData["Id"].ToString());
                    kInfo.m_KName = kItemData["Name"].ToString();
                    kInfo.m_IsLOCK = bool.Parse(kItemData["IsLock"].ToString());
                    kInfo.m_IsRead = bool.Parse(kItemData["IsRead"].ToString());
                    kInfo.m_KnowledgeUrl = kItemData["BookNodeUrl"].ToString();
                    kInfo.m_PriceRanges = float.Parse(kItemData["PriceRanges"].ToString());
                    kInfo.m_isComplexLevel = int.Parse(kItemData["ComplexLevel"].ToString());
                    lessonInfo.m_KnowledgeInfos.Add(kInfo);
                }
                info.m_LessonInfos.Add(lessonInfo);
            }
            m_SectionInfos.Add(info);
        }

        CreateScetionItem();
        // Event 1301 carries the current lesson id. The ScetionItem holding that lesson opens its
        // points, and the other sections ignore the id.
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(1301, CUserInfoManager.instance.m_CurrLID);
    }

    /// <summary>
    /// 创建分类组件
    /// </summary>
    private void CreateScetionItem()
    {
        int iSCount = m_SectionInfos.Count;
        for (int i = 0; i < iSCount; i++)
        {
            // Sections with no lessons left get no widget.
            if (m_SectionInfos[i].m_LessonInfos.Count <= 0)
                continue;
            // These three section ids never get a widget either.
            if (m_SectionInfos[i].m_nSectionID.Equals(1421) || m_SectionInfos[i].m_nSectionID.Equals(1289) || m_SectionInfos[i].m_nSectionID.Equals(1418))
            {
                continue;
            }

            ScetionItem item = m_ScetionsPool.Allocate();
            item.gameObject.SetActive(true);
            // SetParent keeps world position by default, so local position and scale are reset
            // next.
            item.transform.SetParent(this.m_Grid);
            //重置位置信息
            item.GetComponent<RectTransform>().localPosition = Vector3.zero;
            item.GetComponent<RectTransform>().localScale = Vector3.one;
            item.InitScetionItem(m_SectionInfos[i]);
            m_ScetionItems.Add(item);
        }
        ChangeWidgetHeight();
    }

    /// <summary>
    /// 布局改变的重新计算布局
    /// </summary>
    /// <param name="flag"></param>
    private void ResetLayout(int flag)
    {
        // HideOrOpenPoint sends 0 before a change and 1 after it; only the notice sent afterwards
        // does any work here.
        if (flag == 0)
            return;
        // Rebuilds the vertical layout at once; the coroutine then recomputes the content height
        // at the end of the frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(m_vLayout.gameObject.GetComponent<RectTransform>());
        // The coroutine is started by name, so its method must keep the name WaitForResetLayout.
        StartCoroutine("WaitForResetLayout");
    }

    /// <summary>
    /// 重新
    /// </summary>
    void ChangeWidgetHeight()
    {
        // Sums each section widget's height and adds 1300. For example, sections of 210, 495 and
        // 100 sum to 805, giving a content height of 2105.
        m_fTargetHeight = 0;
        int count = m_ScetionItems.Count;
        for(int i = 0; i < count; i++)
        {
            m_fTargetHeight += m_ScetionItems[i].gameObject.GetComponent<RectTransform>().sizeDelta.y;
        }
        float endValue = m_fTargetHeight;
        m_Content.sizeDelta = new Vector2(m_Content.sizeDelta.x, endValue + 1300);

    }

    IEnumerator WaitForResetLayout()
    {
        // Waits until the end of the frame so that section heights changed during the frame are
        // read.
        yield return new WaitForEndOfFrame();
        ChangeWidgetHeight();
    }

    /// <summary>
    /// 申请购买图书
    /// </summary>
    void RequestBuyBook()
    {
        // Buys the current book id; ResolverJson handles the reply.
        int bid = CUserInfoManager.instance.m_CurrBID;
        //申请购买书籍
        Singleton<PostMgr>.GetInst().ShopBuyBooK(bid, ResolverJson);//免费订单
    }
}
