/*
 * Searches knowledge points by keyword and shows the matching books as pooled items in a grid. A
 * search starts when the panel is enabled, using the last key, or when the search-value event
 * delivers a new key; each search resets to page 0. On the first page, the response callback frees
 * the previous items. It then shows a tip on an error or an empty result, or builds a CBookInfo
 * per entry and places a pooled ItemBook for each. The event listener added in Awake is removed in
 * OnDestroy.
 */
using DG.Tweening;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SearchContent : MonoBehaviour
{
    [SerializeField] GameObject m_Pool;
    /// <summary>
    /// Pool of ItemBook views. BookItems holds the ones currently shown so they can be returned to
    /// it.
    /// </summary>
    ObjectPoolSystem.CObjectPoolManager<ItemBook> m_BooksPool;
    public ItemBook m_bookItem;
    public GameObject m_BookGrid;
    public Text m_lbNullTips;
    private int m_PageIndex = 0;
    private int m_PageSize = 10;
    /// <summary>
    /// Invoked, when set, after an error or an empty result.
    /// </summary>
    Action LoadOverCallback;
    List<ItemBook> BookItems = new List<ItemBook>();
    /// <summary>
    /// Default key searched the first time the panel is enabled.
    /// </summary>
    public string m_strSearchKey = "人";

    void Awake()
    {
        m_BooksPool = new ObjectPoolSystem.CObjectPoolManager<ItemBook>();
        m_BooksPool.InitUIPool(m_bookItem, 10, 25, m_Pool, "BookItem");
        EventManager.instance.getSyncListenEventManager.AddListener<string>(UpdateEvent.UP_TO_PARENT_SETINHOMEPAGE_SEARCHVALUE, InitKpointItem);
    }

    void OnEnable()
    {
        InitKpointItem(m_strSearchKey);
    }

    void OnDestroy()
    {
        EventManager.instance.getSyncListenEventManager.RemoveListener<string>(UpdateEvent.UP_TO_PARENT_SETINHOMEPAGE_SEARCHVALUE, InitKpointItem);
    }

    private void InitKpointItem(string key)
    {
        m_strSearchKey = key;
        // Resetting to page 0 makes the callback treat the response as a fresh first page and
        // clear the old results.
        m_PageIndex = 0;
        Singleton<PostMgr>.GetInst().GetKnowledgeKeyName(key, m_PageIndex, m_PageSize, ResolverSearchKeys);
    }


    private void ResolverSearchKeys(JsonData json)
    {
        // On the first page the old items and tip are cleared before the code is checked, so an
        // error still leaves the grid empty.
        if (m_PageIndex <= 0)
        {
            m_lbNullTips.gameObject.SetActive(false);
            FreeBookItems();
        }

        int code = int.Parse(json["code"].ToString());
        if (code != 0)
        {
            string msg = json["msg"].ToString();
            if (m_PageIndex <= 0)
            {
                m_lbNullTips.gameObject.SetActive(true);
                m_lbNullTips.text = msg;
            }
            if (LoadOverCallback != null)
                LoadOverCallback();
            return;
        }

        int count = json["data"].Count;
        if (count == 0)
        {
            if (m_PageIndex <= 0)
            {
                m_lbNullTips.gameObject.SetActive(true);
                m_lbNullTips.text = "没有匹配到结果哦~请试试其他关键词~";
            }
            if (LoadOverCallback != null)
                LoadOverCallback();
            return;
        }
        JsonData b = json["data"];


        List<CBookInfo> books = new List<CBookInfo>();
        for (int i = 0; i < count; i++)
        {
            JsonData bookInfo = b[i];
            CBookInfo K_Info = new CBookInfo();
            K_Info.m_isSearchTarget = true;


            // Entries without a bookid are logged and skipped before any parsing.
            if (string.IsNullOrEmpty(bookInfo["bookid"].ToString()))
            {
                CDebug.LogError(bookInfo["name"].ToString() + "-->bookid为空，请检查！");
                continue;
            }

            // bookid and kid must be integer strings. A non-numeric value throws and stops the
            // whole page from being built.
            K_Info.m_nBookID = int.Parse(bookInfo["bookid"].ToString());
            K_Info.m_nSearchKid = int.Parse(bookInfo["kid"].ToString());
            K_Info.m_strBookName = bookInfo["name"].ToString();
            K_Info.m_strImageUrl = bookInfo["imgurl"].ToString();
            K_Info.m_strSearchKidBookName = bookInfo["bookname"].ToString();
            K_Info.m_isLock = false;
            books.Add(K_Info);
        }
        CreateBooks(books);
    }

    private void FreeBookItems()
    {
        int count = BookItems.Count;
        if (count <= 0)
        {
            return;
        }

        // Each tracked item goes back to the pool, and then the list is emptied.
        for (int i = count - 1; i >= 0; i--)
        {
            m_BooksPool.Free(BookItems[i]);
        }
        BookItems.Clear();
    }

    private void CreateBooks(List<CBookInfo> infos)
    {
        int count = infos.Count;

        for (int i = 0; i < count; i++)
        {
            var go = m_BooksPool.Allocate();
            // Reparenting into the grid and resetting position and scale make each reused item
            // start from zero local position and unit scale.
            go.GetComponent<RectTransform>().SetParent(m_BookGrid.transform);
            go.GetComponent<RectTransform>().localPosition = Vector3.zero;
            go.GetComponent<RectTransform>().localScale = Vector3.one;
            go.InitBookInfo(infos[i]);
            BookItems.Add(go);
        }
    }
}
