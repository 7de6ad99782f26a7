/*
 * Shows a user's learning progress and collected knowledge points as two stacked panels filled
 * from server responses. InitLearnInfoWidget empties both item lists and sends two requests. Their
 * callbacks parse the JSON into info objects and place pooled item views in the grids. The
 * progress panel's height comes from its book count, and the collection panel's height is read
 * each frame from its grid; their sum with the fixed top row decides whether a scroll value is
 * sent to the home page. m_Books and m_CollectionBooks track every item taken from the pools so
 * they can be handed back on the next refresh.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;



public class CLearnInfoWidget : MonoBehaviour
{
    public LearnBookItem m_LearnBookItem;
    private ObjectPoolSystem.CObjectPoolManager<LearnBookItem> m_LearnBooksPool;

    public CollectionBookItem m_CollectionBookItem;
    private ObjectPoolSystem.CObjectPoolManager<CollectionBookItem> m_CollectionBooksPool;

    public RectTransform m_rtPool;
    public RectTransform m_LearnBookItemGrid;
    public RectTransform m_LearnProgressWidget;
    
    public RectTransform m_CollectionWidget;
    public RectTransform m_CollectionItemGrid;

    private List<LearnBookItem> m_Books = new List<LearnBookItem>();
    private List<CollectionBookItem> m_CollectionBooks = new List<CollectionBookItem>();

    /// <summary>
    /// Last heights written to the two panels; ChangeWindowHeight adds them to m_topItemHeight.
    /// </summary>
    private float m_LearnProgressWidgetHeight;   
    private float m_CollectionWidgetHeight;
    private float m_topItemHeight = 70f;

    void Awake()
    {
        // The pools exist only after Awake, so items can be created or cleared only after it has
        // run; pooled items start under m_rtPool.
        m_LearnBooksPool = new ObjectPoolSystem.CObjectPoolManager<LearnBookItem>();
        m_LearnBooksPool.InitUIPool(m_LearnBookItem, 10, 100, m_rtPool.gameObject, "LearnBookItem");

        m_CollectionBooksPool = new ObjectPoolSystem.CObjectPoolManager<CollectionBookItem>();
        m_CollectionBooksPool.InitUIPool(m_CollectionBookItem, 10, 100, m_rtPool.gameObject, "CollectionBookItem");

    }

    void Start()
    {
    }

    void Update()
    {
        // The collection panel is not resized when its data arrives. Instead the grid height is
        // polled here, and the panel becomes grid height plus 80 on the first frame after layout
        // changes the grid. Comparing with the stored height keeps this to frames where the grid
        // size changed.
        Vector2 temp = m_CollectionItemGrid.sizeDelta;
        if (m_CollectionWidgetHeight != temp.y + 80)
        {
            SetCollectionWidgetHeight(temp);
        }
    }

    public void InitLearnInfoWidget()
    {
        // Both lists are emptied before each request so a repeated call does not stack new items
        // on the old ones; the callbacks refill them when the responses arrive.
        ClearLearnBookItem();
        // 处理学习进度
        Singleton<PostMgr>.GetInst().GetLearnProgress(ResolverLearnProgress);

        ClearCollectionBook();
        Singleton<PostMgr>.GetInst().GetLearnCollection(ResolverLearnCollection);
    }

    private void ResolverLearnProgress(JsonData json)
    {
        // A non-zero code logs msg and returns, leaving the list empty after the clear in
        // InitLearnInfoWidget and the panel height unchanged. Non-numeric values make int.Parse or
        // float.Parse throw, which ends the loop.
        int code = int.Parse(json["code"].ToString());

        if(code != 0)
        {
            string msg = json["msg"].ToString();
            Debug.Log("ResolverLearnProgress Error!" + msg);
            return;
        }

        int count = json["data"].Count;
        JsonData data = json["data"];

        for (int i = 0; i < count; i++)
        {
            JsonData json_Item = data[i];

            LearnBookInfo temp = new LearnBookInfo();

            temp.m_fPercent = float.Parse(json_Item["Percent"].ToString());
            temp.m_BID = int.Parse(json_Item["Id"].ToString());
            temp.m_strName = json_Item["Name"].ToString();
            
            // The book's own item gives Percent, Id and Name; the last node's id, name, image URL
            // and link come from the nested LastNode object.
            JsonData json_Node = json_Item["LastNode"];
            temp.m_LastNodeKPID = int.Parse(json_Node["Id"].ToString());
            temp.m_strLastNodeKPName = json_Node["Name"].ToString();
            temp.m_ImgUrl = json_Node["ImgUrl"].ToString();
            temp.m_LastNodeKPURL = json_Node["BookNodeUrl"].ToString();

            CreatLearnBookItem(temp);
        }

        // Height is set once, after all items are added, from the final m_Books count.
        SetLearnInfoWidgetHeight();

    }

    public void CreatLearnBookItem(LearnBookInfo info)
    {
        // Each item is taken from the pool and moved under the grid with position and scale reset.
        // It is recorded in m_Books so ClearLearnBookItem can return it.
        LearnBookItem temp = m_LearnBooksPool.Allocate();

        temp.transform.SetParent(m_LearnBookItemGrid.transform);
        temp.GetComponent<RectTransform>().localPosition = Vector3.zero;
        temp.GetComponent<RectTransform>().localScale = Vector3.one;
        temp.gameObject.SetActive(false);
        temp.InitLearnBookItem(info);

        m_Books.Add(temp);
    }

    public void ClearLearnBookItem()
    {
        int count = m_Books.Count;

        if(count <= 0)
        {
            return;
        }

        for (int i = 0; i < count; i++)
        {
            // Each tracked item is handed back to the pool; the list is cleared only after the
            // loop so the indexes stay valid.
            m_LearnBooksPool.Free(m_Books[i]);
        }

        m_Books.Clear();
    }



    /// <summary>
    /// 处理学习收藏
    /// </summary>
    /// <param name="json"></param>
    private void ResolverLearnCollection(JsonData json)
    {
        int code = int.Parse(json["code"].ToString());

        if (code != 0)
        {
            string msg = json["msg"].ToString();
            Debug.Log("ResolverLearnCollection Error!" + msg);
            return;
        }

        int count = json["data"].Count;
        Debug.Log("datacount:" + count);

        JsonData data = json["data"];
        for (int i = 0; i < count; i++)
        {
            JsonData json_Item = data[i];

            CollectionBookInfo temp = new CollectionBookInfo();
            temp.m_strBookName = json_Item["Name"].ToString();

            // BookDir is walked three levels deep. The name combines the first word of the
            // directory name, the first word of the child name and the full leaf name: "1 A", "2
            // B" and "X" give "1 2 X". Only leaf entries become CKnowledgeInfo records.
            JsonData dirjson = json_Item["BookDir"];

            int dircount = dirjson.Count;
            if(dircount <= 0)
            {
                // A book with an empty BookDir is skipped before CreatCollectionBookItem, so it
                // gets no item view.
                continue;
            }

            for (int j = 0; j < dircount; j++)
            {
                string strkname = string.Empty;
                JsonData diritemjson = dirjson[j];
                strkname = ChooseFirstName(diritemjson["Name"].ToString());

                JsonData cjson = diritemjson["Children"];

                int ccount = cjson.Count;
                // An empty Children list at either level is skipped without adding anything.
                if (ccount <= 0)
                {
                    continue;
                }

                for (int c = 0; c < ccount; c++)
                {
                    string strckname = string.Empty;

                    JsonData cdiritemjson = cjson[c];
                    strckname = string.Format("{0} {1}", strkname, ChooseFirstName(cdiritemjson["Name"].ToString()));

                    JsonData ccjson = cdiritemjson["Children"];

                    int cccount = ccjson.Count;
                    if (cccount <= 0)
                    {
                        continue;
                    }

                    for (int cc = 0; cc < cccount; cc++)
                    {
                        CKnowledgeInfo temp1 = new CKnowledgeInfo();

                        JsonData temp1json = ccjson[cc];
                        string strcckname = string.Empty;
                        strcckname = string.Format("{0} {1}", strckname, temp1json["Name"].ToString());
                        temp1.m_KName = strcckname;
                        temp1.m_KID = int.Parse(temp1json["Id"].ToString());
                        temp1.m_PID = int.Parse(temp1json["PId"].ToString());
                        temp1.m_KnowledgeUrl = temp1json["BookNodeUrl"].ToString();
                        temp1.m_KnowledgeProgress = float.Parse(temp1json["Percent"].ToString());
                        // Progress is capped at 1, so a Percent of 1.3 becomes 1; values below 1
                        // pass through unchanged.
                        temp1.m_KnowledgeProgress = temp1.m_KnowledgeProgress > 1f ? 1f : temp1.m_KnowledgeProgress;
                        temp.m_KnowledgeInfos.Add(temp1);
                    }

                }


            }
            // Books whose directories produced no leaves still reach here, and
            // CreatCollectionBookItem drops them.
            CreatCollectionBookItem(temp);
        }
    }

    public void CreatCollectionBookItem(CollectionBookInfo info)
    {
        // No item is allocated for a book without knowledge points, so m_CollectionBooks only
        // holds books with at least one.
        if (info.m_KnowledgeInfos.Count <= 0)
        {
            return;
        }

        CollectionBookItem temp = m_CollectionBooksPool.Allocate();

        temp.transform.SetParent(m_CollectionItemGrid.transform);
        temp.GetComponent<RectTransform>().localPosition = Vector3.zero;
        temp.GetComponent<RectTransform>().localScale = Vector3.one;

        temp.InitCollectionBookItem(info);

        m_CollectionBooks.Add(temp);
    }

    public void ClearCollectionBook()
    {
        int count = m_CollectionBooks.Count;

        if (count <= 0)
        {
            return;
        }

        for (int i = 0; i < count; i++)
        {
            m_CollectionBooksPool.Free(m_CollectionBooks[i]);
        }

        m_CollectionBooks.Clear();
    }


    /// <summary>
    /// 动态调整面板高度
    /// </summary>
    private void SetLearnInfoWidgetHeight()
    {
        int bookitem_column = 2;
        int nBookItemCount = m_Books.Count;
        Vector2 temp = m_LearnProgressWidget.sizeDelta;

        // Items sit two to a row, each row 240 high, plus 80. Five books give 2*240 + 1*240 + 80 =
        // 800, which is three rows. With no books the panel is fixed at 320.
        temp.y = 
             nBookItemCount == 0 ? 320f: (nBookItemCount / bookitem_column) * 240f
            + (nBookItemCount % bookitem_column) * 240f + 80;

        m_LearnProgressWidget.sizeDelta = temp;
        m_LearnProgressWidgetHeight = temp.y;

        // The window check uses the stored heights and runs before the layout group is toggled.
        ChangeWindowHeight();
        ResetWidgetHeight();
    }

    /// <summary>
    /// 重设Widget的高度
    /// </summary>
    private void ResetWidgetHeight()
    {
        // Disabling and re-enabling the VerticalLayoutGroup makes Unity rebuild the layout, so the
        // sibling panels move to fit the new height.
        this.gameObject.GetComponent<VerticalLayoutGroup>().enabled = false;
        this.gameObject.GetComponent<VerticalLayoutGroup>().enabled = true;
    }

    /// <summary>
    /// 动态调整高度
    /// </summary>
    /// <param name="size"></param>
    public void SetCollectionWidgetHeight(Vector2 size)
    {
        Vector2 temp = m_CollectionWidget.sizeDelta;
        // This adds the same 80 that Update compares against, so Update sees no change until the
        // grid resizes again.
        temp.y = size.y + 80;
        m_CollectionWidgetHeight = temp.y;
        m_CollectionWidget.sizeDelta = temp;

        ChangeWindowHeight();
    }

    private void ChangeWindowHeight()
    {
        // The total is both panels plus the 70 top row, and only the part above 1080 counts. For
        // example, 800 + 400 + 70 = 1270 exceeds 1080 by 190, and 190 + 1440 = 1630 is sent as the
        // home page scroll value. At 1080 or less nothing is sent.
        float sizeheight = m_CollectionWidgetHeight + m_topItemHeight + m_LearnProgressWidgetHeight;
        float height = sizeheight - 1080 > 0 ? (sizeheight - 1080) : 0;
        if (height > 0)
        {
            height += 1440;
            EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<float>(UpdateEvent.HOMEPAGE_SCROLLHORIZONTAL_BYVALUE, height);
        }
    }

    /// <summary>
    /// 章节名字为数字格式，只取章的名字
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    private string ChooseFirstName(string name)
    {
        // Returns the text before the first space: "3 B" gives "3". A name without spaces is
        // returned whole, and an empty name gives an empty string.
        return name.Split(new char[] {' '})[0];
    }

}
