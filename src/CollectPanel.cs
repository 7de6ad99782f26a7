/// <summary>
/// 收藏列表面板
/// </summary>
using System;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.EventSystems;

using UnityEngine.UI;

using LitJson;

public class CollectPanel : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Rows currently taken from the pool; ClearCollectionBook returns all of them.
    /// </summary>
    [SerializeField]
    private List<CollectItem> m_CollectionBooks = new List<CollectItem>();

    public Button btnBack;
    public CollectItem m_CollectionBookItem;
    ObjectPoolSystem.CObjectPoolManager<CollectItem> m_CollectionBooksPool;

    public RectTransform m_rtPool;

    public RectTransform m_CollectionWidget;

    /// <summary>
    /// 学习信息容器
    /// </summary>
    public RectTransform m_CollectionItemGrid;

    /// <summary>
    /// 无搜索结果
    /// </summary>
    public GameObject m_NoSearch;

    private float m_topItemHeight = 70;

    private float m_LearnProgressWidgetHeight;
    private float m_CollectionWidgetHeight;

    void Awake()
    {
        m_CollectionBooksPool = new ObjectPoolSystem.CObjectPoolManager<CollectItem>();
        // Pool of list rows, kept under m_rtPool.
        m_CollectionBooksPool.InitUIPool(m_CollectionBookItem, 10, 100, m_rtPool.gameObject, "CollectionBookItem");
        // Sends the same event 103 with value 3 that CouponPanel's back button uses.
        btnBack.onClick.AddListener(() =>
        {
            //回到用户页
            EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(103, 3);
        });
    }

    void OnEnable()
    {
        // The list is requested anew on every enable, and OnDisable frees the old rows.
        InitLearnInfoWidget();
    }

    /// <summary>
    /// 实时绘制学习面板信息
    /// </summary>
    public void InitLearnInfoWidget()
    {
        Singleton<PostMgr>.GetInst().GetLearnCollection(ResolverLearnCollection);
    }

    /// <summary>
    /// 解析收藏列表
    /// </summary>
    /// <param name="json"></param>
    private void ResolverLearnCollection(JsonData json)
    {
        // Old rows are freed before the code check, so an error leaves an empty list with the
        // no-result notice shown.
        ClearCollectionBook();
        int code = int.Parse(json["code"].ToString());
        if (code != 0)
        {
            string msg = json["msg"].ToString(); Debug.Log("ResolverLearnCollection Error!" + msg); m_NoSearch.SetActive(true);
            return;
        }
        m_NoSearch.SetActive(false);
        // Each book has BookDir entries (level one), whose Children are level two, whose Children
        // are the favourited knowledge points.
        int bookCount = json["data"].Count;
        CDebug.Log("datacount:" + bookCount);
        JsonData books = json["data"];
        for (int i = 0; i < bookCount; i++)
        {
            JsonData item = books[i];
            CollectionBookInfo info = new CollectionBookInfo();
            info.m_strBookName = item["Name"].ToString();
            JsonData levelOnes = item["BookDir"];
            var levelOneCount = levelOnes.Count;
            if (levelOneCount <= 0)
            {
                continue;
            }
            for (int j = 0; j < levelOneCount; j++)
            {
                string levelOne = string.Empty;
                JsonData levelOneData = levelOnes[j];
                // Only the first space-separated word of the level-one name is kept as a prefix.
                levelOne = ChooseFirstName(levelOneData["Name"].ToString());


                JsonData levelTwos = levelOneData["Children"];
                var levelTwoCount = levelTwos.Count;
                if (levelTwoCount <= 0)
                {
                    continue;
                }
                for (int k = 0; k < levelTwoCount; k++)
                {
                    string levelTwo = string.Empty;
                    JsonData levelTwoData = levelTwos[k];
                    levelTwo = string.Format("{0} {1}", levelOne, ChooseFirstName(levelTwoData["Name"].ToString()));

                    JsonData leveKnowledges = levelTwoData["Children"];
                    var leveKnowledgeCount = leveKnowledges.Count;
                    if (leveKnowledgeCount <= 0)
                    {
                        continue;
                    }
                    for (int l = 0; l < leveKnowledgeCount; l++)
                    {
                        CKnowledgeInfo kInfo = new CKnowledgeInfo();
                        JsonData leveKnowledgeData = leveKnowledges[l];
                        string levelKnowledge = string.Empty;
                        // The row label joins the level-one word, the level-two word and the full
                        // point name. For example, "Ch1 Basics", "S2 Sets" and "Unions" give "Ch1
                        // S2 Unions".
                        levelKnowledge = string.Format("{0} {1}", levelTwo, leveKnowledgeData["Name"].ToString());
                        kInfo.m_KName = levelKnowledge;
                        kInfo.m_KID = int.Parse(leveKnowledgeData["Id"].ToString());
                        kInfo.m_PID = int.Parse(leveKnowledgeData["PId"].ToString());
                        kInfo.m_KnowledgeUrl = leveKnowledgeData["BookNodeUrl"].ToString();
                        kInfo.m_KnowledgeProgress = float.Parse(leveKnowledgeData["Percent"].ToString());
                        // Progress over 1 is capped, so 1.3 becomes 1.
                        kInfo.m_KnowledgeProgress = kInfo.m_KnowledgeProgress > 1 ? 1 : kInfo.m_KnowledgeProgress;
                        info.m_KnowledgeInfos.Add(kInfo);
                    }
                }
            }
            // Runs even for books with no points; CreatCollectionBookItem then returns without
            // adding rows.
            CreatCollectionBookItem(info);
        }
        // Whether the notice shows depends on the rows made across all books.
        m_NoSearch.SetActive(m_CollectionBooks.Count <= 0);
    }

    public void CreatCollectionBookItem(CollectionBookInfo info)
    {
        // A book with no favourited points adds no rows; the empty notice is decided after all books.
        if (info.m_KnowledgeInfos.Count <= 0)
        {
            return;
        }
        // One pooled row per point, each tied to the book's info.
        for (int i = 0; i < info.m_KnowledgeInfos.Count; i++)
        {
            var obj = m_CollectionBooksPool.Allocate();
            obj.transform.SetParent(m_CollectionItemGrid.transform);
            //重置位置信息
            obj.GetComponent<RectTransform>().localPosition = Vector3.zero;
            obj.GetComponent<RectTransform>().localScale = Vector3.one;
            obj.InitItem(info,info.m_KnowledgeInfos[i]);
            m_CollectionBooks.Add(obj);
        }
    }

    public void ClearCollectionBook()
    {
        int count = m_CollectionBooks.Count;
        if (count <= 0)
            return;
        for (int i = 0; i < count; i++)
        {
            m_CollectionBooksPool.Free(m_CollectionBooks[i]);
        }
        m_CollectionBooks.Clear();
    }

    /// <summary>
    /// Returns the text before the first space, the whole name if it has no space, and an empty
    /// string for an empty name.
    /// </summary>
    private string ChooseFirstName(string name)
    {
        string[] str = name.Split(' ');
        return str[0];
    }

    void OnDisable()
    {
        ClearCollectionBook();
    }
}
