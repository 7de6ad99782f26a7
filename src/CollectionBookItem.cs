using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 收藏夹 Item
/// </summary>
public class CollectionBookItem : MonoBehaviour
{
    public Text m_BookName; // 书本名字
    public RectTransform m_KPItemGrid; // 知识点 Grid
    public CollectionKPItem m_CollectionKPItem; // 知识点 Item

    private Vector2 m_ItemSize = Vector2.zero; // 记录 Item 的尺寸
    private List<CollectionKPItem> m_KPItems = new List<CollectionKPItem>(); // 记录 Item

    private CollectionBookInfo m_CollectionBookInfo = new CollectionBookInfo(); // 记录当前 Item 信息

    void Start()
    {
    }

    /// <summary>
    /// 初始化 Item 数据
    /// </summary>
    /// <param name="info"></param>
    public void InitCollectionBookItem(CollectionBookInfo info)
    {
        // Items from a previous call are destroyed first, so calling this again for reuse never
        // stacks two books' topics in one grid.
        DestroyKPItem();
        m_CollectionBookInfo = info;
        m_BookName.text = info.m_strBookName;
        int lenght = info.m_KnowledgeInfos.Count;
        for (int i = 0; i < lenght; ++i)
        {
            // Numbering starts at 1, so the first topic shows "1", not "0".
            CreateCollectionKPItem(info.m_KnowledgeInfos[i], i + 1);
        }
        // The height must be reset after all topics are created, because it is computed from the
        // count of m_KPItems.
        ItemHeight();
    }
    /// <summary>
    /// 创建知识点 Item
    /// </summary>
    /// <param name="info"></param>
    public void CreateCollectionKPItem(CKnowledgeInfo info, int num)
    {
        //创建 Item 对象
        GameObject child = CTools.addUIChild(m_CollectionKPItem.gameObject, m_KPItemGrid.gameObject);

        // The search uses GetComponentInChildren, so the component may sit on the cloned root or
        // on one of its children.
        CollectionKPItem KPItem = child.GetComponentInChildren<CollectionKPItem>();
        KPItem.GetComponent<RectTransform>().localPosition = Vector3.zero;
        KPItem.GetComponent<RectTransform>().localScale = Vector3.one;
        KPItem.InitCollectionKPItem(info, num);

        child.SetActive(true);

        m_KPItems.Add(KPItem);
    }

    /// <summary>
    /// 删除知识点 Item
    /// </summary>
    private void DestroyKPItem()
    {
        int length = m_KPItems.Count;
        if (length <= 0) { return; }
        // The loop runs backwards so destroying one entry never shifts the index of another still
        // to be destroyed. The list is cleared only after the loop.
        for (int i = length - 1; i >= 0; --i)
        {
            Destroy(m_KPItems[i].gameObject);
        }
        m_KPItems.Clear();
    }

    /// <summary>
    /// 重置 Item 高度
    /// </summary>
    public void ItemHeight()
    {
        int length = m_KPItems.Count;
        // Height is 39 per topic plus 45 + 20 for the book header. For example, 3 topics give 3*39
        // + 65 = 182; an empty book still gets 65.
        float height = length * 39 /*单个知识点 Item 高度*/ + 45 + 20 /*书本 Item 高度*/;
        Vector2 size = base.gameObject.GetComponent<RectTransform>().sizeDelta;
        size.y = height;
        base.gameObject.GetComponent<RectTransform>().sizeDelta = size;

    }

}
