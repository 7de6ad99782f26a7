/*
 * Drives the course screen: a strip of subject tabs above a two-column grid of books for the
 * selected subject. Tabs come from CUserInfoManager's shared subject list, which is fetched from
 * the server first when it is empty. A tab that switches on raises event 1001 with its subject ID,
 * and UpdateSujectsBooks then requests that subject's books. The reply passes through
 * ResolverSujectsBooks and InitBooksItem, which return the previous ItemBook objects to a pool,
 * build new ones sorted by DisplayOrder, and resize the grid and scroll content to fit.
 * CUserInfoManager.m_CurrSubjectID, set by the tabs or by HomePagePanel, decides which tab is on.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CorsePanel : MonoBehaviour
{
    [SerializeField]
    private Button btnSearch;
    [SerializeField]
    private Button btnScan;
    [SerializeField]
    private Button btnBack;//返回键
    [SerializeField]
    private Transform midTabContainer;
    [SerializeField]
    private RectTransform midTabScrollContent;
    [SerializeField]
    private GameObject nomoreObj;

    /// <summary>
    /// 科目预制体
    /// </summary>
    [SerializeField]
    private SubjectsItem subjectsItem;


    [SerializeField]
    private RectTransform scrollViewContent;

    /// <summary>
    /// Filled only by CreatSubjects, and only while it is empty, so the tabs are built once per
    /// panel.
    /// </summary>
    private Dictionary<int, SubjectsItem> subjectsItems = new Dictionary<int, SubjectsItem>();


    #region 书本相关
    CUserInfoManager userInfoManager;

    ListenEventManager listenEventManager;
    /// <summary>
    /// currPageIndex stays 0 here, so every books reply replaces the list instead of appending to
    /// it.
    /// </summary>
    private int currPageIndex = 0;
    private int currPageSize = 16;
    /// <summary>
    /// -1 means no subject yet. Tabs refuse negative IDs, so the first real selection always
    /// differs from it and triggers a load.
    /// </summary>
    private int currSubjectsItemId = -1;



    /// <summary>
    /// bookItems holds every ItemBook currently taken from booksPool, so FreeBookItems can hand
    /// each one back.
    /// </summary>
    ObjectPoolSystem.CObjectPoolManager<ItemBook> booksPool;//item对象池
    private List<ItemBook> bookItems = new List<ItemBook>();
    [SerializeField]
    private ItemBook itemBook;
    [SerializeField]
    private Transform itemBooksContainer;
    [SerializeField]
    private GameObject itemPlaceholder;

    void Start()
    {
        listenEventManager = EventManager.instance.getSyncListenEventManager;
        // The template stays hidden in the scene; only the clones made by CreatSubjects are shown.
        subjectsItem.gameObject.SetActive(false);
        listenEventManager.AddListener<int>(1001, UpdateSujectsBooks);

        btnBack.onClick.AddListener(() =>
        { 
             // HomePagePanel.GotoCorse raises the same event with 1 after it stores a subject ID.
             listenEventManager.NotifyListenerHasChange(2024, 0);//0==Homepage
        });
        btnSearch.onClick.AddListener(() =>
        {
            MonoSingleton<UIMgr>.GetInst().PushPanel("Search");
            MonoSingleton<UIMgr>.GetInst().CloseTopOrMidUI("Tab", UILAYER.MID);
        });
        InitBookItemPool();
        userInfoManager = CUserInfoManager.instance;
        List<CSubjectInfo> subjectInfos = userInfoManager.GetSubjects;
        int subjectInfoCount = subjectInfos.Count;
        // With no subjects held yet, categories are fetched first and ResolverSubjects builds the
        // tabs; otherwise the existing list is used directly.
        if (subjectInfoCount <= 0)
        {
            InitSubjectItem();
        }
        else
        {
            CreatSubjects();
        }
    }
    /// <summary>
    /// When the panel is shown again, each tab's toggle is re-synced to m_CurrSubjectID, which
    /// HomePagePanel may have changed. A toggle that flips on fires onValueChanged, so its
    /// SubjectsItem raises 1001 and the books reload. On the first enable the dictionary is still
    /// empty because Start has not run yet.
    /// </summary>
    void OnEnable()
    {
        if (subjectsItems != null)
        {
            if (subjectsItems.Count > 0)
            {
                foreach (var item in subjectsItems.Values)
                {
                    item.SetSelectedItem();
                }
            }
        }
    }
    void OnDestroy()
    {
        listenEventManager.RemoveListener<int>(1001, UpdateSujectsBooks);
    }

    /// <summary>
    /// 更新当前科目书籍列表
    /// </summary>
    /// <param name="subjectsItemId"></param>
    private void UpdateSujectsBooks(int subjectsItemId)
    {
        // Reselecting the current subject does nothing, so the OnEnable re-sync reloads books only
        // when the subject really changed.
        if (currSubjectsItemId != subjectsItemId)
        {
            currSubjectsItemId = subjectsItemId;
            if (currSubjectsItemId != -1)
            {
                // The request asks for page 0 with 16 books, and the reply arrives in
                // ResolverSujectsBooks.
                Singleton<PostMgr>.GetInst().GetHomePageBook(currSubjectsItemId, currPageIndex, currPageSize, ResolverSujectsBooks);
            }
        }
    }

    /// <summary>
    /// 加载当前科目书籍列表
    /// </summary>
    /// <param name="jsonData"></param>
    private void ResolverSujectsBooks(JsonData jsonData)
    {
        if (jsonData != null)
        {
            CDebug.Log("ResolverSujectsBooks-->" + jsonData.ToJson());
        }
        else
        {
            CDebug.Log("ResolverSujectsBooks-->null");
        }
        // A null reply still goes on, so the old list is cleared and nothing new is shown.
        InitBooksItem(jsonData);
    }
    void InitBookItemPool()
    {
        bookItems = new List<ItemBook>();
        booksPool = new ObjectPoolSystem.CObjectPoolManager<ItemBook>();
        booksPool.InitUIPool(itemBook, 10, 25, itemBooksContainer.gameObject, "ItemBook");
        var grid = itemBooksContainer.GetComponent<GridLayoutGroup>();
        // Cells are designed at 310x400 for a container 680 wide, scaled to the real width and
        // truncated. For example, a container 1080 wide gives a rate of about 1.588 and cells of
        // 492x635.
        float rateWidth = itemBooksContainer.GetComponent<RectTransform>().rect.width / 680f;
        float width = 310 * rateWidth;
        float height = 400 * rateWidth;
        width = (int)width;
        height = (int)height;
        grid.cellSize = new Vector2(width, height);
        // The placeholder gets the cell size so it can fill the empty second cell of an odd last
        // row.
        itemPlaceholder.GetComponent<RectTransform>().sizeDelta = grid.cellSize;
    }

    private void FreeBookItems()
    {
        int count = bookItems.Count;
        if (count > 0)
        {
            for (int i = count - 1; i >= 0; i--)
            {
                booksPool.Free(bookItems[i]);
            }
        }
        bookItems.Clear();
        // Moving the placeholder outside the container takes it out of the grid layout.
        // CreateBooks puts it back as the last child when it is needed.
        if (itemPlaceholder.activeSelf)
        {
            itemPlaceholder.transform.SetParent(itemBooksContainer.parent);
            itemPlaceholder.SetActive(false);
        }
    }
    /// <summary>
    /// 接收消息
    /// </summary>
    /// <param name="json"></param>
    void InitBooksItem(JsonData json)
    {
        // Old items are freed before the reply is checked, so a failed or empty reply leaves the
        // grid empty.
        if (currPageIndex <= 0)
        {
            FreeBookItems();
        }
        if (json == null)
        {
            return;
        }
        var code = int.Parse(json["code"].ToString());
        if (code != 0)
        {
            var msg = json["msg"].ToString();
            return;
        }
        int count = json["data"].Count;
        if (count == 0)
        {
            return;
        }
        var itemsData = json["data"];
        List<CBookInfo> infos = new List<CBookInfo>();
        for (int i = 0; i < count; i++)
        {
            var item = itemsData[i];
            CBookInfo bInfo = new CBookInfo();
            bInfo.m_isSearchTarget = false;
            // Fields are read as strings and parsed, except DisplayOrder, which is cast from
            // JsonData and must therefore arrive as a JSON integer.
            bInfo.m_nBookID = int.Parse(item["Id"].ToString());
            bInfo.m_strBookName = item["Name"].ToString();
            bInfo.m_strImageUrl = item["Imgurl"].ToString();
            bInfo.m_isLock = bool.Parse(item["IsLock"].ToString());
            bInfo.m_strPublisher = item["VendorName"].ToString();
            bInfo.m_DisplayOrder = (int)item["DisplayOrder"];
            infos.Add(bInfo);
        }
        // Sorted ascending, so DisplayOrder values 3, 1, 2 are shown as 1, 2, 3.
        infos.Sort((CBookInfo a, CBookInfo b) => { return a.m_DisplayOrder - b.m_DisplayOrder; });//排序
        CreateBooks(infos);

        ChangeGridHeight(infos.Count);
    }
    /// <summary>
    /// 通过对象池创建Item
    /// </summary>
    /// <param name="infos"></param>
    void CreateBooks(List<CBookInfo> infos)
    {
        int count = infos.Count;
        for (int i = 0; i < count; i++)
        {
            var item = booksPool.Allocate();
            // worldPositionStays is true, so position and scale are reset right after. This undoes
            // any adjustment made for the container's transform, and the GridLayoutGroup then
            // places the item.
            item.GetComponent<RectTransform>().SetParent(itemBooksContainer, true);
            item.GetComponent<RectTransform>().localPosition = Vector3.zero;
            item.GetComponent<RectTransform>().localScale = Vector3.one;
            item.InitBookInfo(infos[i]);
            bookItems.Add(item);
        }
        // An odd count leaves the last row half full, and the placeholder fills that cell as the
        // final child.
        if (count % 2 != 0)
        {
            itemPlaceholder.transform.SetParent(itemBooksContainer);
            itemPlaceholder.SetActive(true);
        }
    }
    /// <summary>
    /// 调整高度Grid
    /// </summary>
    /// <param name="count"></param>
    void ChangeGridHeight(int count)
    {
        GridLayoutGroup grid = itemBooksContainer.gameObject.GetComponent<GridLayoutGroup>();
        // Rows are the count halved and rounded up. For example, 5 books give 3 rows; with cells
        // 635 high the height is 1905, and nomoreObj sits at -1935, 30 below the last row.
        int row = count / 2;
        if (count % 2 != 0)
        {
            row += 1;
        }
        float height = row * grid.cellSize.y;
        var pos = nomoreObj.transform.localPosition;
        pos.y = -height - 30;
        nomoreObj.transform.localPosition = pos;

        // The clamp comes after nomoreObj is placed, so the marker stays under the books while
        // short lists still get a tall content area. For example, 2 books give 635, which is
        // raised to 1200.
        if (height < 1200)
        {
            height = 1200;
        }
        RectTransform rCon = itemBooksContainer.gameObject.GetComponent<RectTransform>();
        var sizeDelta = rCon.sizeDelta;
        // The container and the scroll content both get one extra cell of height, so 1200 becomes
        // 1835 with 635-high cells.
        sizeDelta.y = height + grid.cellSize.y;
        rCon.sizeDelta = sizeDelta;

        sizeDelta = scrollViewContent.sizeDelta;
        sizeDelta.y = height + grid.cellSize.y;
        scrollViewContent.sizeDelta = sizeDelta;
    }
    #endregion





    void InitSubjectItem()
    {
        Singleton<PostMgr>.GetInst().GetCategoryData(ResolverSubjects);
    }
    void CreatSubjects()
    {
        // Dictionary.Add would throw on a repeated subject ID, so this guard is what keeps a
        // second call from adding tabs again.
        if (subjectsItems.Count <= 0)
        {
            var subjectInfos = userInfoManager.GetSubjects;
            int subjectInfoCount = subjectInfos.Count;
            for (int i = 0; i < subjectInfoCount; i++)
            {

                // Each clone is activated because the template was hidden in Start.
                // InitSubjectsItem then sets its toggle from m_CurrSubjectID.
                GameObject item = CTools.addUIChild(subjectsItem.gameObject, midTabContainer.gameObject);
                item.SetActive(true);
                SubjectsItem subjectItem = item.GetComponent<SubjectsItem>();
                subjectItem.InitSubjectsItem(subjectInfos[i]);
                subjectsItems.Add(subjectInfos[i].m_nSubjectID, subjectItem);
            }
            var size = midTabScrollContent.sizeDelta;
            // The strip is 90 wide per tab, so 6 subjects give a width of 540.
            size.x = subjectInfoCount * 90;
            midTabScrollContent.sizeDelta = size;
        }
    }

    /// <summary>
    /// 加载"科目"
    /// </summary>
    /// <param name="json"></param>
    void ResolverSubjects(JsonData json)
    {
        var code = int.Parse(json["code"].ToString());
        if (code == 0)//Succeed
        {
            var dataCount = json["data"].Count;
            var items = json["data"];
            // The shared list is rebuilt from scratch. A local entry with ID 0, named 全部 (all),
            // comes first, followed by the server's entries in their order.
            CSubjectInfo info = new CSubjectInfo();
            info.m_nSubjectID = 0;
            info.m_strSubjectName = "全部";
            userInfoManager.GetSubjects.Clear();
            userInfoManager.GetSubjects.Add(info);

            for (int i = 0; i < dataCount; i++)
            {
                var item = items[i];
                CSubjectInfo sInfo = new CSubjectInfo();
                sInfo.m_nSubjectID = int.Parse(item["id"].ToString());
                sInfo.m_strSubjectName = item["name"].ToString();
                userInfoManager.GetSubjects.Add(sInfo);
            }
            CreatSubjects();
        }
        else
        {
            CDebug.Log("ResolverSubjects Error!");
        }
    }
}
