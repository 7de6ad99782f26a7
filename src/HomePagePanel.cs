/*
 * Builds the home screen: shortcut buttons and a preview grid of at most six books. Once the user
 * is logged in, either at Start or on event 1201, it requests the first 16 books of subject 0.
 * ResolverBooks turns the reply into ItemBook clones sorted by DisplayOrder, with a placeholder
 * filling an odd last row and nomoreObj moved beneath the grid. Subject buttons store a fixed
 * subject ID in CUserInfoManager and raise event 2024 with 1, and CorsePanel.OnEnable later uses
 * that ID to pick its tab. Unlike CorsePanel, books here are instantiated and destroyed rather
 * than pooled.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HomePagePanel : MonoBehaviour
{
    [SerializeField]
    private Button btnSearch;
    [SerializeField]
    private Button btnScan;
    [SerializeField]
    private Button btnGeography;
    [SerializeField]
    private Button btnHistory;
    [SerializeField]
    private Button btnSports;
    [SerializeField]
    private Button btnScience;
    [SerializeField]
    ItemBook itemBook;
    [SerializeField]
    GameObject itemPlaceholder;
    [SerializeField]
    Transform itemBooksContainer;
    [SerializeField]
    GameObject nomoreObj;

    ListenEventManager m_EventManager;
    void Start()
    {
        // Both templates stay hidden; each clone made by CreateBooks is activated on its own.
        itemPlaceholder.SetActive(false);
        itemBook.gameObject.SetActive(false);
        // Same cell sizing as CorsePanel: 310x400 at a container 680 wide, scaled and truncated.
        var grid = itemBooksContainer.GetComponent<GridLayoutGroup>();
        float rateWidth = itemBooksContainer.GetComponent<RectTransform>().rect.width / 680f;
        float width = 310 * rateWidth;
        float height = 400 * rateWidth;
        width = (int)width;
        height = (int)height;
        grid.cellSize = new Vector2(width, height);
        itemPlaceholder.GetComponent<RectTransform>().sizeDelta = grid.cellSize;
        btnSearch.onClick.AddListener(() =>
        {
            MonoSingleton<UIMgr>.GetInst().PushPanel("Search");
            MonoSingleton<UIMgr>.GetInst().CloseTopOrMidUI("Tab", UILAYER.MID);
        });
        btnScan.onClick.AddListener(() =>
        {
            m_EventManager.NotifyListenerHasChange(UpdateEvent.PREPARE_OPENUIWINDOW, WindowsPath.WINDOW_CARWINDOW);
            m_EventManager.NotifyListenerHasChange(UpdateEvent.ARBUTTON_CLICK);
        });
        btnGeography.onClick.AddListener(() =>
        {
            GotoCorse(18);
        });
        btnHistory.onClick.AddListener(() =>
        {
            GotoCorse(19);
        });
        btnSports.onClick.AddListener(() =>
        {
            GotoCorse(20);
        });
        btnScience.onClick.AddListener(() =>
        {
            GotoCorse(25);
        });
        // The button lambdas read m_EventManager only when clicked, so assigning it here, after
        // they are added, is enough.
        m_EventManager = EventManager.instance.getSyncListenEventManager;
        AddEventListeners();
        // If the user is already logged in, books load now instead of waiting for event 1201.
        if (CUserInfoManager.instance.m_LoginStatus)
        {
            OnFinishUserInfo();
        }
    }

    private void GotoCorse(int subjectId)
    {
        CUserInfoManager.instance.m_CurrSubjectID = subjectId;
        m_EventManager.NotifyListenerHasChange(2024, 1);
    }

    private void AddEventListeners()
    {
        m_EventManager.AddListener(1201, OnFinishUserInfo);
    }
    private void RemoveEventListeners()
    {
        m_EventManager.RemoveListener(1201, OnFinishUserInfo);
    }
    void OnDestroy()
    {
        RemoveEventListeners();
        FreeBookItems();
    }

    void OnFinishUserInfo()
    {
        Singleton<PostMgr>.GetInst().GetHomePageBook(0, 0, 16, ResolverBooks);
    }

    void ResolverBooks(JsonData json)
    {
        // Old books are cleared before the reply is checked, so a failed or empty reply leaves the
        // grid empty.
        FreeBookItems();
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
            bInfo.m_nBookID = int.Parse(item["Id"].ToString());
            bInfo.m_strBookName = item["Name"].ToString();
            bInfo.m_strImageUrl = item["Imgurl"].ToString();
            bInfo.m_isLock = bool.Parse(item["IsLock"].ToString());
            bInfo.m_strPublisher = item["VendorName"].ToString();
            bInfo.m_DisplayOrder = (int)item["DisplayOrder"];
            infos.Add(bInfo);
        }
        infos.Sort((CBookInfo a, CBookInfo b) => { return a.m_DisplayOrder - b.m_DisplayOrder; });//排序
        CreateBooks(infos);

        ChangeGridHeight(infos.Count);
    }

    private void FreeBookItems()
    {
        // Only active children other than the placeholder are destroyed; inactive children stay.
        // Destroy takes effect at the end of the frame.
        for (int i = itemBooksContainer.childCount - 1; i > -1; i--)
        {
            var item = itemBooksContainer.GetChild(i);
            if (item.gameObject.activeSelf && item.gameObject != itemPlaceholder)
            {
                Destroy(item.gameObject);
            }
        }
        if (itemPlaceholder.activeSelf)
        {
            itemPlaceholder.transform.SetParent(itemBooksContainer.parent);
            itemPlaceholder.SetActive(false);
        }
    }

    private void CreateBooks(List<CBookInfo> books)
    {
        // At most six books, three rows of two, are shown, although 16 are requested.
        int count = books.Count > 6 ? 6 : books.Count;
        for (int i = 0; i < count; i++)
        {
            var item = Instantiate(itemBook, itemBooksContainer);
            item.InitBookInfo(books[i]);
            // The template is inactive, so each clone is activated after InitBookInfo, and
            // ItemBook's Start then fills in the name and cover.
            item.gameObject.SetActive(true);
        }
        if (count % 2 != 0)
        {
            itemPlaceholder.transform.SetParent(itemBooksContainer);
            itemPlaceholder.SetActive(true);
        }
    }

    private void ChangeGridHeight(int count)
    {
        // The count is capped at six to match CreateBooks.
        count = count > 6 ? 6 : count;
        var pos = nomoreObj.transform.localPosition;
        int row = count / 2;
        if (count % 2 != 0)
        {
            row += 1;
        }
        // nomoreObj is placed below the rows, counting down from a fixed 710 and then 100 more.
        // For example, with cells 400 high, 5 books give 3 rows and y = 710 - 1200 - 100 = -590.
        pos.y = 710 - row * itemPlaceholder.GetComponent<RectTransform>().sizeDelta.y - 100;
        nomoreObj.transform.localPosition = pos;
    }

    void Update()
    {
    }
}
