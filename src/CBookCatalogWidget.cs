/*
 * Shows the table of contents for the current book: a header with cover, name, publisher and a buy
 * button, and a vertical list of pooled section items. InitBookCatalogWidget frees the old items
 * and sends two requests for the book id held by CUserInfoManager. ResolverBookInfo fills the
 * header, and ResolverBookDir builds a section, lesson and knowledge-point tree, creates the items
 * and then raises the catalog-change event. Because this widget listens for that event,
 * ResetLayout follows; one frame later it sums the item heights and publishes the grid height.
 * Listeners are added in OnEnable and removed in OnDisable, so events reach the widget only while
 * it is active.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using System;

public class CBookCatalogWidget : MonoBehaviour
{
    /// <summary>
    /// Template handed to the pool's InitUIPool in Awake, along with the GameObject of
    /// m_rtGridPool.
    /// </summary>
    public  ScetionItem                                                     m_ScetionItem;
    /// <summary>
    /// Pool for section items: CreateScetionItem takes items from it, and FreeScetionItems hands
    /// them back through each item's ClearTargets callback.
    /// </summary>
    ObjectPoolSystem.CObjectPoolManager<ScetionItem>                        m_ScetionsPool;
    public RectTransform                                                    m_rtGridPool;
    /// <summary>
    /// Parent that each allocated section item is moved under. Its vertical layout group stacks the
    /// items.
    /// </summary>
    public RectTransform m_Grid;
    public VerticalLayoutGroup m_vLayout;
    private EventManager m_EventManager;
    public Button m_btnNavHomePage;
    public Text m_NavBookName;
    public Image m_BookImage;
    public Text m_BookName;
    public Text m_PublisherName;
    public Button m_btnBuyBook;

    private float m_fDefaultHeight = 1080;
    /// <summary>
    /// Together with m_fGraidBottomHeight, this is added to the summed item heights in
    /// ChangeWidgetHeight. For example, three items 200 high give 600 + 310 + 120 = 1030.
    /// </summary>
    private float m_fGraidTopHeight = 310;
    private float m_fGraidBottomHeight = 120;
    /// <summary>
    /// Reset to 0 at the start of every ChangeWidgetHeight, so it never carries over a previous
    /// sum.
    /// </summary>
    private float m_fTargetHeight ;

    /// <summary>
    /// Items currently on screen, in creation order. ChangeWidgetHeight sums their heights, and
    /// FreeScetionItems empties the list.
    /// </summary>
    private List<ScetionItem> m_ScetionItems = new List<ScetionItem>();
    private Dictionary<string, string> keys = new Dictionary<string, string>();
    //视图层级
    private List<CSectionInfo> m_SectionInfos = new List<CSectionInfo>();
    /// <summary>
    /// Holds the last book parsed by ResolverBookInfo. The image-load callback compares its id to
    /// decide whether a sprite still applies.
    /// </summary>
    private CBookInfo m_BookInfo = new CBookInfo();

   // 在Awake中执行   
    void Awake()
    {        
        //初始化练习视图
        m_ScetionsPool = new ObjectPoolSystem.CObjectPoolManager<ScetionItem>();
        m_ScetionsPool.InitUIPool(m_ScetionItem, 10, 25, m_rtGridPool.gameObject, "ScetionItem");
        //初始化事件管理器
        m_EventManager = EventManager.instance;
        // The home button only raises the home-book event and leaves this widget as it is.
        m_btnNavHomePage.onClick.AddListener(() =>
        {
            m_EventManager.getSyncListenEventManager.NotifyListenerHasChange((int)EListenEventType.eEvent_HomeBook);
        });
        m_btnBuyBook.onClick.AddListener(() =>
        {
           // A logged-out user gets the login-to-buy prompt instead of the payment window.
           if (!CUserInfoManager.instance.m_LoginStatus)
            {              
                MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("LoginBuyTipsWidget", UILAYER.MID);
                return;
            }         
           MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("PayTipWindow", UILAYER.MID);
        });

    }

    void OnEnable()
    {
        // ResetLayout receives the int sent with the event (the current lesson id from
        // ResolverBookDir) but does not use it.
        EventManager.instance.getSyncListenEventManager.AddListener<Int32>((int)EListenEventType.eEvent_CurrCatalogChange, ResetLayout);
        EventManager.instance.getSyncListenEventManager.AddListener((int)EListenEventType.eEvent_NeedRefreshUserInfo, UpdateCatalogWidgetInfo);
        EventManager.instance.getSyncListenEventManager.AddListener((int)EListenEventType.eEvent_ExitLoginUserInfo, UpdateCatalogWidgetInfoForExit);
    }

    void OnDisable()
    {
        EventManager.instance.getSyncListenEventManager.RemoveListener<Int32>((int)EListenEventType.eEvent_CurrCatalogChange, ResetLayout);
        EventManager.instance.getSyncListenEventManager.RemoveListener((int)EListenEventType.eEvent_NeedRefreshUserInfo, UpdateCatalogWidgetInfo);
        EventManager.instance.getSyncListenEventManager.RemoveListener((int)EListenEventType.eEvent_ExitLoginUserInfo, UpdateCatalogWidgetInfoForExit);
    }

    /// <summary>
    /// On a user-info refresh, both the header and the directory are fetched again for the current
    /// book id.
    /// </summary>
    private void UpdateCatalogWidgetInfo()
    {
        InitBookCatalogWidget();
    }

    private void UpdateCatalogWidgetInfoForExit()
    {
        // The user info is replaced with a fresh object before reloading, so ResolverBookInfo no
        // longer reads the logged-out user's job ids or teacher flag.
        CUserInfoManager.instance.m_UserInfo = new CUserInfo();
        InitBookCatalogWidget();
    }

    private void FreeScetionItems()
    {
        int nCount = m_ScetionItems.Count;
        if (nCount > 0)
        {
            // Walks backwards over the items. Each item gets a callback that returns it to the
            // pool once its ClearTargets work ends.
            for (int i = nCount - 1; i >= 0; i--)
            {
                m_ScetionItems[i].ClearTargets(()=> { m_ScetionsPool.Free(m_ScetionItems[i]); });               
            }
           
        }
        // The list is emptied at once, without waiting for the ClearTargets callbacks.
        m_ScetionItems.Clear();
    }


    //--------------------------------------------------   
    /// <summary>
    /// 初始化绘本目录
    /// </summary>
    public void InitBookCatalogWidget()
    {        
        FreeScetionItems();
        int _BID = CUserInfoManager.instance.m_CurrBID;
        // The cover stays hidden until the image-load callback in ResolverBookInfo shows it for
        // the matching book.
        m_BookImage.gameObject.SetActive(false);
        // The two requests are independent: the header and the directory are each filled by their
        // own resolver, in whatever order the replies arrive.
        Singleton<PostMgr>.GetInst().GetHomePageBook(_BID, ResolverBookInfo);
        Singleton<PostMgr>.GetInst().GetBookDir(_BID, ResolverBookDir);
    }

    private void ResolverBookInfo(LitJson.JsonData json)
    {
        LitJson.JsonData data = json["data"];
        // A nonzero code is logged and leaves the header as it was.
        int Code = int.Parse(json["code"].ToString());
        if (Code != 0)
        {
            string Msg = json["msg"].ToString();
            Debug.Log("ResolverBookInfo Error!" + Msg);
            return;
        }
        //获取当前书Json
        else
        {
            //书信息
            int Count = data.Count;            
            // Each entry overwrites m_BookInfo and the buy button's state, so when data holds
            // several books, the last one is what the header shows.
            for (int i = 0; i < Count; i++)
            {
                LitJson.JsonData bookItem_Json = data[i];
                CBookInfo bookInfo = new CBookInfo();               
                bookInfo.m_nBookID = int.Parse(bookItem_Json["Id"].ToString());
                bookInfo.m_strBookName = bookItem_Json["Name"].ToString();
                bookInfo.m_strImageUrl = bookItem_Json["Imgurl"].ToString();
                bookInfo.m_strPublisher = bookItem_Json["VendorName"].ToString();
                bool buyStatus = bool.Parse(bookItem_Json["IsBuy"].ToString());
                float price = float.Parse(bookItem_Json["Price"].ToString());
                // The book counts as owned when IsBuy is true or the price is zero or below. The
                // job-id check below can also set it. For example, IsBuy false, Price 12.5 and
                // StrJobID "3,9" end with buyStatus true, and the buy button is hidden.
                if (price <= 0)
                {
                    buyStatus = true;
                }

                if (CUserInfoManager.instance.m_UserInfo.StrJobID.Length > 0)
                {
                    // Splitting on commas means only an exact "9" entry matches. An id such as
                    // "19" does not.
                    List<string> jobIds= CUserInfoManager.instance.m_UserInfo.StrJobID.Split(','). ToList();
                    //权限控制
                    if (jobIds.Contains("9") || (CUserInfoManager.instance.m_UserInfo.IsTeacher))
                    {
                        buyStatus = true;
                    }
                }                
                m_btnBuyBook.gameObject.SetActive(!buyStatus);
                m_BookInfo = bookInfo;
            }

            m_NavBookName.text = m_BookInfo.m_strBookName;
            m_BookName.text = m_BookInfo.m_strBookName;
            if (m_BookInfo.m_Image == null)
            {
                // The book id is captured before the request. The callback compares it with
                // m_BookInfo at reply time, so a late image for a book no longer shown is dropped.
                int currBid = m_BookInfo.m_nBookID;
                Singleton<PostMgr>.GetInst().LoadImage(m_BookInfo.m_strImageUrl, (sprite) =>
                {
                    int rid = m_BookInfo.m_nBookID;
                    if (currBid == rid)
                    {
                        m_BookImage.gameObject.SetActive(true);
                        m_BookInfo.m_Image = sprite;
                        m_BookImage.sprite = sprite;
                    }
                });
            }
            m_PublisherName.text = m_BookInfo.m_strPublisher;
        }
    }
    //解析绘本目录
    private void ResolverBookDir(LitJson.JsonData json)
    {
        // The list is replaced before the code check, so after an error reply it is empty.
        m_SectionInfos = new List<CSectionInfo>();
        int Code = int.Parse(json["code"].ToString());
        if (Code != 0)
        {
            string Msg = json["msg"].ToString();
            Debug.Log("ResolverBooks Error!" + Msg);
            return;
        }
        //获取当前书Json
        else
        {
            LitJson.JsonData ItemJson = json["data"];
            int sectionCount = ItemJson.Count;
            for (int i = 0; i < sectionCount; i++)
            {
                LitJson.JsonData itemInfo = ItemJson[i];
                CSectionInfo sInfo = new CSectionInfo();
                sInfo.m_IsLock = bool.Parse(itemInfo["IsLock"].ToString());
                sInfo.m_nSectionID = int.Parse(itemInfo["Id"].ToString());
                sInfo.m_strSectionName = itemInfo["Description"].ToString();
                sInfo.m_strTipsSectionName = itemInfo["Name"].ToString();
                sInfo.m_ImageUrl = itemInfo["ImgUrl"].ToString();
                // The nesting is section, then Children (lessons), then their Children (knowledge
                // points); each level is parsed with its own keys.
                LitJson.JsonData LessonItemJson = itemInfo["Children"];
                int lessionCount = LessonItemJson.Count;               
                for (int j = 0; j < lessionCount; j++)
                {
                    LitJson.JsonData lessonInfo = LessonItemJson[j];
                    CLessonInfo lInfo = new CLessonInfo();
                    lInfo.m_nLessonId = int.Parse(lessonInfo["Id"].ToString());
                    lInfo.m_IsRead = bool.Parse(lessonInfo["IsRead"].ToString());
                    lInfo.m_strLessonName = lessonInfo["Name"].ToString();
                    lInfo.m_strTipsName = lessonInfo["Description"].ToString();
                    lInfo.m_IsLock = bool.Parse(lessonInfo["IsLock"].ToString());
                    lInfo.m_PriceRanges = float.Parse(lessonInfo["PriceRanges"].ToString());

                    LitJson.JsonData knowledgeItemJson = lessonInfo["Children"];
                    int knowledgeCount = knowledgeItemJson.Count;
                    // A lesson with no knowledge points is skipped before it is added to the
                    // section, so it never appears in the catalog.
                    if (knowledgeCount == 0)
                    {
                        continue;
                    }
                    for (int k = 0; k < knowledgeCount; k++)
                    {
                        LitJson.JsonData knowledgeInfo = knowledgeItemJson[k];
                        CKnowledgeInfo knowInfo = new CKnowledgeInfo();
                        // Each knowledge point keeps its parent lesson id in m_LID.
                        knowInfo.m_LID = lInfo.m_nLessonId;
                        knowInfo.m_KID = int.Parse(knowledgeInfo["Id"].ToString());
                        knowInfo.m_KName = knowledgeInfo["Name"].ToString();
                        knowInfo.m_IsLOCK = bool.Parse(knowledgeInfo["IsLock"].ToString());
                        knowInfo.m_IsRead = bool.Parse(knowledgeInfo["IsRead"].ToString());
                        knowInfo.m_KnowledgeUrl = knowledgeInfo["BookNodeUrl"].ToString();
                        knowInfo.m_PriceRanges = float.Parse(knowledgeInfo["PriceRanges"].ToString());
                        knowInfo.m_isComplexLevel = int.Parse(knowledgeInfo["ComplexLevel"].ToString());

                        lInfo.m_KnowledgeInfos.Add(knowInfo);
                    }
                    sInfo.m_LessonInfos.Add(lInfo);
                }
                // Every section is stored, even one left with no lessons. CreateScetionItem
                // filters those out.
                m_SectionInfos.Add(sInfo);
            }
            //生成视图
            CreateScetionItem();
            // The event is raised after the items exist. This widget's own ResetLayout handler
            // then re-lays them out and publishes the height, with the current lesson id as the
            // event value.
            EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange((int)EListenEventType.eEvent_CurrCatalogChange, CUserInfoManager.instance.m_CurrLID);
        }
    }

       

    //创建练习视图
    private void CreateScetionItem()
    {
        int nCount = m_SectionInfos.Count;
        for (int i=0;i< nCount;i++)
        {
            //排除测试数据
            if (m_SectionInfos[i].m_LessonInfos.Count <= 0)
                continue;

            // Only sections with at least one lesson get an item. That includes leaving out
            // sections whose lessons all lacked knowledge points.
            ScetionItem sItem = m_ScetionsPool.Allocate();
            sItem.gameObject.SetActive(true);
            // SetParent keeps the world position by default, so local position and scale are reset
            // on the next lines.
            sItem.transform.SetParent(m_Grid);
            sItem.GetComponent<RectTransform>().localPosition = Vector3.zero;
            sItem.GetComponent<RectTransform>().localScale = Vector3.one;
            sItem.InitScetionItem(m_SectionInfos[i]);
            m_ScetionItems.Add(sItem);
        }
        //重置视图高度
        ChangeWidgetHeight();
    }

    private void ResetLayout(int id)
    {
        // Turning the VerticalLayoutGroup off and on again makes it rebuild, so children are
        // placed again after their contents change.
        m_vLayout.enabled = false;
        m_vLayout.enabled = true;        
        // The coroutine is started by name, so the string must match the iterator method's name
        // exactly.
        StartCoroutine("WaitForResetLayout");
    }

    IEnumerator WaitForResetLayout()
    {
        // Waiting until the end of the frame lets the layout rebuild run before the item sizes are
        // read.
        yield return new WaitForEndOfFrame();
        ChangeWidgetHeight();
    }

    private void ChangeWidgetHeight()
    {
       
        m_fTargetHeight = 0;
        int lineCount = m_ScetionItems.Count;        
        for (int i = 0; i < lineCount; i++)
        {
            // sizeDelta.y equals the item's height only when its anchors do not stretch
            // vertically.
            m_fTargetHeight += this.m_ScetionItems[i].gameObject.GetComponent<RectTransform>().sizeDelta.y;           
        }

        float gridHeight = m_fTargetHeight + m_fGraidTopHeight + m_fGraidBottomHeight;

        // The height is only published here. Whichever listener handles
        // eEvent_ChangeCatalogGridHeight applies it.
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<float>((int)EListenEventType.eEvent_ChangeCatalogGridHeight, gridHeight);

    }
}
