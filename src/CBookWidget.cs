/*
 * Pages a grid of book cards, either the books of a category with an optional grade, or the hits
 * of a knowledge-point search. InitBookWidget and InitSearchKPointWidget free the cards, set the
 * search flag and request page 0. AddBooks then asks for the next page in the same mode, using the
 * stored category or key. The two resolvers clear the cards only for page 0, parse results into
 * CBookInfo objects, append pooled ItemBook cards and resize the grid from the total card count.
 * The paging fields are shared by the first request and every later page, so AddBooks continues
 * whichever mode was started last.
 */
using LitJson;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;



public class CBookWidget : MonoBehaviour
{
    //绘本池
    ObjectPoolSystem.CObjectPoolManager<ItemBook> m_BooksPool;

    // 绘本对象池
    [SerializeField]
    public GameObject m_Pool;

    /// <summary>
    /// Parent that each card is moved under in CreateBooks.
    /// </summary>
    public GameObject m_BookGrid;

    public GameObject m_LoadBooksTips;

    /// <summary>
    /// Template given to the pool in Start.
    /// </summary>
    public ItemBook m_bookItem;
    public Text m_lbNullTips;
    /// <summary>
    /// Grid rect whose height ChangeGridHeight sets from the number of loaded cards.
    /// </summary>
    public RectTransform m_rtGridPool;
    /// <summary>
    /// 0 means the first page. The resolvers test it to decide whether to clear the cards and show
    /// the empty tip.
    /// </summary>
    int m_PageIndex;
    /// <summary>
    /// Category of the last InitBooksItem call, reused by AddBooks.
    /// </summary>
    int m_CurrCateId;

    /// <summary>
    /// Called after a page comes back empty (or a search fails), so the list can stop showing that it is loading.
    /// </summary>
    System.Action LoadOverCallback;

    /// <summary>
    /// Picks the request and resolver that AddBooks uses. It is set by the two public Init methods.
    /// </summary>
    bool m_IsSearchWidget;

    private float m_GridDefaultHeight = 750;
    private float m_GridHorizontalHeigt = 396;
    //当前已加载绘本
    private List<ItemBook> BookItems = new List<ItemBook>();

    //加载数量
    int m_PageSize = 16;
    /// <summary>
    /// Search key of the last search, reused by AddBooks for later pages.
    /// </summary>
    string m_strSearchKey=string.Empty;
    Vector2 m_GridSize = Vector2.zero;

    //初始化数据
    void Start()
    {
        m_BooksPool = new ObjectPoolSystem.CObjectPoolManager<ItemBook>();
        // The pool is created in Start, before any card can be allocated from it.
        m_BooksPool.InitUIPool(m_bookItem, 10, 25, m_Pool, "BookItem");
    }

    //释放绘本
    private void FreeBookItems()
    {
        int nCount = BookItems.Count;
        if (nCount > 0)
        {
            for (int i = nCount - 1; i >= 0; i--)
            {
                // Returns the cards to the pool from last to first; the list is emptied
                // afterwards.
                m_BooksPool.Free(BookItems[i]);
            }
        }
        BookItems.Clear();
    }

    /// <summary>
    /// 加载相关分类对应绘本列表
    /// </summary>
    private void InitBooksItem(int cateId,string grade)
    {
        m_lbNullTips.gameObject.SetActive(false);
        m_CurrCateId = cateId;
        m_PageIndex = 0;
        // The grade goes with the first page only. AddBooks asks for later pages with an empty
        // grade.
        Singleton<PostMgr>.GetInst().GetHomePageBook(cateId, m_PageIndex, m_PageSize, ResolverBooks,grade);
    }

    /// <summary>
    /// 按关键词搜索知识点
    /// </summary>
    private void InitKpointItem(string key)
    {
        m_lbNullTips.gameObject.SetActive(false);
        m_strSearchKey = key;
        m_PageIndex = 0;
        Singleton<PostMgr>.GetInst().GetKnowledgeKeyName(key, m_PageIndex, m_PageSize, ResolverSearchKeys);
    }

    /// <summary>
    /// 加载下一页
    /// </summary>
    public void AddBooks(Action callback)
    {
        // The callback is kept for this page. The resolvers call it only when a page comes back
        // empty or a search fails.
        LoadOverCallback = callback;
        m_PageIndex += 1;
        if (m_IsSearchWidget)
        {
            Singleton<PostMgr>.GetInst().GetKnowledgeKeyName(m_strSearchKey, m_PageIndex, m_PageSize, ResolverSearchKeys);
        }
        else
        {
            Singleton<PostMgr>.GetInst().GetHomePageBook(m_CurrCateId, m_PageIndex, m_PageSize, ResolverBooks, string.Empty);
        }
    }


    private void OnEnable()
    {
        EventManager.instance.getSyncListenEventManager.AddListener((int)EListenEventType.eEvent_NeedRefreshUserInfo, UpdateBookWidget);
        EventManager.instance.getSyncListenEventManager.AddListener((int)EListenEventType.eEvent_ExitLoginUserInfo, UpdateBookForExitUserInfo);
        // A grade change reloads the current subject's books filtered by that grade.
        EventManager.instance.getSyncListenEventManager.AddListener<string>((int)EListenEventType.eEvent_HomeBookCatalog, UpdateBookForGradeWidget);
    }

    private void OnDisable()
    {
        EventManager.instance.getSyncListenEventManager.RemoveListener((int)EListenEventType.eEvent_NeedRefreshUserInfo, UpdateBookWidget);
        EventManager.instance.getSyncListenEventManager.RemoveListener((int)EListenEventType.eEvent_ExitLoginUserInfo, UpdateBookForExitUserInfo);
        EventManager.instance.getSyncListenEventManager.RemoveListener<string>((int)EListenEventType.eEvent_HomeBookCatalog, UpdateBookForGradeWidget);
    }

    private void UpdateBookWidget()
    {
        //更新书视图信息
        InitBookWidget(CUserInfoManager.instance.m_CurrSubjectID, string.Empty);
    }

    private void UpdateBookForGradeWidget(string grade)
    {
        //更新书视图信息
        InitBookWidget(CUserInfoManager.instance.m_CurrSubjectID, grade);
    }

    private void UpdateBookForExitUserInfo()
    {
        //退出更新用户信息
        CUserInfoManager.instance.m_UserInfo = new CUserInfo();
        //更新书视图信息
        InitBookWidget(CUserInfoManager.instance.m_CurrSubjectID, string.Empty);
    }
    private void ResolverBooks(JsonData json)
    {
        // A first-page reply clears the cards again when it arrives, so it replaces whatever is on
        // screen.
        if (m_PageIndex <= 0)
        {
            FreeBookItems();
        }
        int Code = int.Parse(json["code"].ToString());
        // On a nonzero code the reply is dropped: no tip is shown and LoadOverCallback is not
        // called.
        if (Code != 0)
        {
            string Msg = json["msg"].ToString();
            return;
        }
        //获取当前书Json
        else
        {
            int Count = json["data"].Count;
            //没有数据
            if (Count == 0)
            {
                // The empty tip appears only when the first page is empty. An empty later page
                // just signals the end through the callback.
                if (m_PageIndex <= 0)
                {
                    m_lbNullTips.gameObject.SetActive(true);
                    m_lbNullTips.text = "没有相关搜索内容哦~";
                }
                LoadOverCallback?.Invoke();
                return;
            }
            JsonData data = json["data"];
            List<CBookInfo> bookInfos = new List<CBookInfo>();
            for (int i = 0; i < Count; i++)
            {
                JsonData bookItem_Json = data[i];
                CBookInfo bookInfo = new CBookInfo();
                bookInfo.m_isSearchTarget = false;
                bookInfo.m_nBookID = int.Parse(bookItem_Json["Id"].ToString());
                bookInfo.m_strBookName = bookItem_Json["Name"].ToString();
                bookInfo.m_strImageUrl = bookItem_Json["Imgurl"].ToString();
                // Category results carry their own lock flag. Search results are always unlocked.
                bookInfo.m_isLock = bool.Parse(bookItem_Json["IsLock"].ToString());
                bookInfo.m_strPublisher = bookItem_Json["VendorName"].ToString();
                bookInfos.Add(bookInfo);
            }
            //生成视图
            CreateBooks(bookInfos);
            //重置视图高度
            ChangeGridHeight(BookItems.Count);
        }
    }
    private void ResolverSearchKeys(JsonData json)
    {
        if (m_PageIndex <= 0)
        {
            FreeBookItems();
        }       
        int Code = int.Parse(json["code"].ToString());
        if (Code != 0)
        {
            string Msg = json["msg"].ToString();
            // On the first page the server's message is shown as the tip. On later pages it is
            // only signalled through the callback.
            if (m_PageIndex <= 0)
            {
                m_lbNullTips.gameObject.SetActive(true);
                m_lbNullTips.text = Msg;
            }
            LoadOverCallback?.Invoke();
            return;
        }
        //获取当前书Json
        else
        {
            int Count = json["data"].Count;
            //没有数据
            if (Count == 0)
            {
                if (m_PageIndex <= 0)
                {
                    m_lbNullTips.gameObject.SetActive(true);
                    m_lbNullTips.text = "没有匹配到结果哦~请试试其他关键词~";
                }
                LoadOverCallback?.Invoke();
                return;
            }
            JsonData data = json["data"];
            List<CBookInfo> bookInfos = new List<CBookInfo>();
            for (int i = 0; i < Count; i++)
            {
                JsonData bookItem_Json = data[i];
                CBookInfo bookInfo = new CBookInfo();
                // Search hits use lowercase keys and carry both the book id and the matched
                // knowledge point id, plus the point's name and the book's name.
                bookInfo.m_isSearchTarget = true;
                bookInfo.m_nBookID = int.Parse(bookItem_Json["bookid"].ToString());
                bookInfo.m_nSearchKid= int.Parse(bookItem_Json["kid"].ToString());
                bookInfo.m_strBookName = bookItem_Json["name"].ToString();
                bookInfo.m_strImageUrl = bookItem_Json["imgurl"].ToString();
                bookInfo.m_strSearchKidBookName = bookItem_Json["bookname"].ToString();
                bookInfo.m_isLock = false;
                bookInfos.Add(bookInfo);
            }
            
            //生成视图
            CreateBooks(bookInfos);
            //重置视图高度
            ChangeGridHeight(BookItems.Count);
        }
    }


    //------------------------接口调用--------------
    /// <summary>
    /// 载入对应分类绘本
    /// </summary>
    public void InitBookWidget(int sid=0,string grade="")
    {
        // Cards are freed at once, and the page-0 reply frees again before the new cards are
        // added.
        FreeBookItems();
        m_IsSearchWidget = false;
        InitBooksItem(sid, grade);
    }

    public void InitSearchKPointWidget(string key)
    {
        FreeBookItems();
        m_IsSearchWidget = true;
        InitKpointItem(key);
    }
    /// <summary>
    /// 生成绘本视图
    /// </summary>
    private void CreateBooks(List<CBookInfo> infos)
    {
        int nCount = infos.Count;
        for (int i=0;i< nCount;i++)
        {
            ItemBook bItem = m_BooksPool.Allocate();
            // The card keeps its world position when reparented, so local position and scale are
            // reset right after.
            bItem.GetComponent<RectTransform>().SetParent(m_BookGrid.transform,true);
            bItem.GetComponent<RectTransform>().localPosition = Vector3.zero;
            bItem.GetComponent<RectTransform>().localScale = Vector3.one;
            bItem.InitBookInfo(infos[i]);
           
            BookItems.Add(bItem);
        }
    }

    /// <summary>
    /// 绘本视图高度
    /// </summary>
    /// <param name="count"></param>
    private void ChangeGridHeight(int count)
    {       
        m_GridSize = m_rtGridPool.sizeDelta;
        // Cards sit four to a row, and a partly filled row counts as a full row. For example, 10
        // cards give 396 * 2 = 792, and 10 % 4 = 2 adds a row for 1188.
        m_GridSize.y = m_GridHorizontalHeigt * (count / 4);
        m_GridSize.y = count % 4 > 0 ? m_GridSize.y + m_GridHorizontalHeigt : m_GridSize.y;

        m_rtGridPool.sizeDelta = m_GridSize;
        // Adds a fixed 750 to the grid height for the rest of the page; the count is every item
        // loaded so far.
        float resHeight = m_GridSize.y + 750;
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<float>((int)EListenEventType.eEvent_ChangeCatalogGridHeight, resHeight);
    }
}
