/*
 * Builds the whole-book navigation list from a server reply. ResolverBookDir turns the JSON data
 * array into sections, lessons and knowledge points. CreateScetionItem then takes a pooled
 * LSectionItem for each section that has lessons and initializes it. After building, it broadcasts
 * the current lesson id so that lesson's points are shown. It also listens for reset-layout and
 * change-height messages from the items, rebuilding the grid layout or summing the section
 * heights.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class NavContentWidget : MonoBehaviour
{
    public Text BookName;
    public LSectionItem lsItem;
    public float startHeight;
    public float lsItemHeight;
    public int ItemCount;

    /// <summary>
    /// Pool of section items built from the lsItem template in Awake and parented under
    /// m_rtGridPool.
    /// </summary>
    private ObjectPoolSystem.CObjectPoolManager<LSectionItem> m_LScetionsPool;
    private List<LSectionItem> Lm_ScetionItems = new List<LSectionItem>();
    private CBookInfo m_BookInfo = new CBookInfo();
    private List<CSectionInfo> m_SectionInfos = new List<CSectionInfo>();

    public RectTransform m_Grid;
    public RectTransform m_rtGridPool;
    public RectTransform m_KnowList;

    private float m_fTargetHeight;
    /// <summary>
    /// Height that the summed section heights are compared against in ChangeWidgetHeight.
    /// </summary>
    private float m_fDefaultHeight = 1080f;

    public VerticalLayoutGroup m_vLayout;


    void Awake()
    {
        m_LScetionsPool = new ObjectPoolSystem.CObjectPoolManager<LSectionItem>();
        m_LScetionsPool.InitUIPool(lsItem, 10, 25, m_rtGridPool.gameObject, "LSectionItem");
    }

    // Use this for initialization
    void Start()
    {        
        startHeight = m_KnowList.sizeDelta.y;
    }

    //清除与lsItem有关的所有对象
    private void FreeLm_ScetionItems()
    {
        // Items are returned to the pool from last to first, then the list is emptied.
        int count = Lm_ScetionItems.Count;
        if (count > 0)
        {
            for (int i = count - 1; i >= 0; i--)
            {
                m_LScetionsPool.Free(Lm_ScetionItems[i]);
            }
        }

        Lm_ScetionItems.Clear();
    }

    //初始化函数
    public void InitNavContentWidget(CBookInfo info)
    {

    }

    public void InitNavContentWidget(string bookname, int bid)
    {
    

    }


    void ResolverBookDir(JsonData json)
    {
        // The list is replaced before the code check, so an error reply leaves it empty and no
        // items are created.
        m_SectionInfos = new List<CSectionInfo>();
        int nRetCode = int.Parse(json["code"].ToString());
        if (nRetCode != 0)
        {
            string strErrMsg = json["msg"].ToString();
            CDebug.Log("ResolverBooks Error!" + strErrMsg);
            return;
        }

        //解析段落数据
        JsonData jsonSectionItems = json["data"];
        // Sections, lessons and points each come from a Children array. Every field is read by
        // name, and the int, bool and float parses throw on malformed values.
        int nSectionCount = jsonSectionItems.Count;
        for (int i = 0; i < nSectionCount; i++)
        {
            JsonData jsonSectionItem = jsonSectionItems[i];
            CSectionInfo sectionInfo = new CSectionInfo();

            // The section lock accepts any casing of true and treats any other text as false. The
            // lesson and point flags below use bool.Parse, which also ignores case but throws on
            // other text.
            sectionInfo.m_IsLock = jsonSectionItem["IsLock"].ToString().ToLowerInvariant() == "true" ? true : false;
            sectionInfo.m_nSectionID = int.Parse(jsonSectionItem["Id"].ToString());
            sectionInfo.m_strSectionName = jsonSectionItem["Description"].ToString();
            sectionInfo.m_strTipsSectionName = jsonSectionItem["Name"].ToString();
            sectionInfo.m_ImageUrl = jsonSectionItem["ImgUrl"].ToString();


            //解析知识条数据，每次读一个（这里的data是数据部分）
            JsonData jsonLessonItems = jsonSectionItem["Children"];
            int nLessonItemCount = jsonLessonItems.Count;
            for (int j = 0; j < nLessonItemCount; j++)
            {
                JsonData jsonLessonItem = jsonLessonItems[j];
                CLessonInfo lessonInfo = new CLessonInfo();
                lessonInfo.m_nLessonId = int.Parse(jsonLessonItem["Id"].ToString());
                lessonInfo.m_IsRead = bool.Parse(jsonLessonItem["IsRead"].ToString());
                lessonInfo.m_strLessonName = jsonLessonItem["Name"].ToString();
                lessonInfo.m_strTipsName = jsonLessonItem["Description"].ToString();
                lessonInfo.m_IsLock = bool.Parse(jsonLessonItem["IsLock"].ToString());
                lessonInfo.m_PriceRanges = float.Parse(jsonLessonItem["PriceRanges"].ToString());

                //解析考点数据,每次读一个（这里的data是数据部分）
                JsonData jsonKPItems = jsonLessonItem["Children"];
                int nKpItemCount = jsonKPItems.Count;
                for (int k = 0; k < nKpItemCount; k++)
                {
                    JsonData jsonKpItem = jsonKPItems[k];
                    CKnowledgeInfo kpInfo = new CKnowledgeInfo();
                    // Each point stores its lesson id so LPointItem can switch lessons on click.
                    kpInfo.m_LID = lessonInfo.m_nLessonId;
                    kpInfo.m_KID = int.Parse(jsonKpItem["Id"].ToString());
                    kpInfo.m_KName = jsonKpItem["Name"].ToString();
                    kpInfo.m_IsLOCK = bool.Parse(jsonKpItem["IsLock"].ToString());
                    kpInfo.m_IsRead = bool.Parse(jsonKpItem["IsRead"].ToString());
                    kpInfo.m_KnowledgeUrl = jsonKpItem["BookNodeUrl"].ToString();
                    kpInfo.m_isComplexLevel = int.Parse(jsonKpItem["ComplexLevel"].ToString());
                    lessonInfo.m_KnowledgeInfos.Add(kpInfo);
                }

                sectionInfo.m_LessonInfos.Add(lessonInfo);
            }
            m_SectionInfos.Add(sectionInfo);
        }
        CreateScetionItem();
    }
    //从对象池取出LSectionItem，初始化后加入Lm_ScetionItems
    private void CreateScetionItem()
    {

        int sInfoSize = m_SectionInfos.Count;
        for (int i = 0; i < sInfoSize; i++)
        {
            // Sections without lessons get no item; sections whose lessons all lack points still
            // get one.
            if (m_SectionInfos[i].m_LessonInfos.Count <= 0)
                continue;
            LSectionItem temp = m_LScetionsPool.Allocate();
            temp.gameObject.SetActive(true);
            // Position and scale are set after reparenting, so the item sits at the grid's origin
            // at unit scale.
            temp.transform.SetParent(m_Grid);
            temp.GetComponent<RectTransform>().localPosition = Vector3.zero;
            temp.GetComponent<RectTransform>().localScale = Vector3.one;
            temp.InitScetionItem(m_SectionInfos[i]);
            Lm_ScetionItems.Add(temp);
        }
        // Sent after every section exists, so the section holding the current lesson opens its
        // points; sections without that id ignore it.
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(LIN_LISTENCODE.NAVCONTENT_HIDEOROPEN, CUserInfoManager.instance.m_CurrLID);
        ChangeWidgetHeight();
    }


    //监听更新布局和更改高度
    private void OnEnable()
    {
        // Registered in OnEnable and removed in OnDisable, so only an enabled widget reacts to
        // item messages.
        EventManager.instance.getSyncListenEventManager.AddListener<int>(LIN_LISTENCODE.NAVCONTENT_RESETLAYOUT, ResetLayout, false);
        EventManager.instance.getSyncListenEventManager.AddListener(LIN_LISTENCODE.NAVCONTENT_CHANGEHEIGHT, ChangeWidgetHeight, false);
    }
    //移除更新布局和更改高度
    private void OnDisable()
    {
        EventManager.instance.getSyncListenEventManager.RemoveListener<int>(LIN_LISTENCODE.NAVCONTENT_RESETLAYOUT, ResetLayout);
        EventManager.instance.getSyncListenEventManager.RemoveListener(LIN_LISTENCODE.NAVCONTENT_CHANGEHEIGHT, ChangeWidgetHeight);
    }


    //强制重新更新布局
    private void ResetLayout(int id)
    {
        // Only the grid is rebuilt; the lesson id carried by the message is ignored.
        LayoutRebuilder.ForceRebuildLayoutImmediate(m_Grid.GetComponent<RectTransform>());
    }


    //重新改变高度的方法(滚动条)
    private void ChangeWidgetHeight()
    {
        m_fTargetHeight = 0;
        // Example: three sections of 289, 55 and 400 sum to 744, which is below the 1080 default,
        // so t is 0.
        int count = Lm_ScetionItems.Count;
        for (int i = 0; i < count; i++)
        {
            m_fTargetHeight += Lm_ScetionItems[i].gameObject.GetComponent<RectTransform>().sizeDelta.y;
        }        
        float t = m_fTargetHeight - m_fDefaultHeight > 0 ? m_fTargetHeight - m_fDefaultHeight : 0;
    }
}
