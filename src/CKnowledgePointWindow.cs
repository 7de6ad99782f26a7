/*
 * Builds the knowledge-point window for the current book. It requests the book's directory JSON,
 * flattens it into a list of knowledge-point records and hands that list to one of two navigation
 * widgets. The content widget is started directly from the stored book name and ID. The style
 * setting decides which widget pair is used, and the top pair is the fallback when the bottom pair
 * is not assigned. Start registers for the INIT event and also runs the setup once itself, and
 * OnDestroy removes that listener.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 知识点界面窗口
/// </summary>
public class CKnowledgePointWindow : MonoBehaviour
{
    public int kownid;
    public int bookid;
    public string bookName;
    public NavWidget navWidget; //构建导航组件
    public NavWidget BottomNavWidget; //构建导航组件移动底部
    public NavContentWidget navContentWidget; // ppt和思维导图
    public NavContentWidget BottomnavContentWidget; //ppt和思维导图底部
    public GameObject CkplayGo;
    /// <summary>
    /// The same list instance is cleared and refilled by each parse, then passed to the navigation
    /// widget; it is not reallocated when INIT runs again.
    /// </summary>
    List<CKnowledgeInfo> konwleagelist = new List<CKnowledgeInfo>();

    void Start()
    {
        // The listener is added before the first run, so an INIT raised later re-runs this same
        // setup.
        AddEventListener();
        InitCKnowledgePointWindow();
    }

    private void AddEventListener()
    {
        EventManager.instance.getSyncListenEventManager.AddListener(ListenTypeEnum.MSG_CKNOWLEDGE_POINT_WINDOW.INIT, InitCKnowledgePointWindow, false);
    }

    private void OnDestroy()
    {
        RemoveEventListener();
    }

    private void RemoveEventListener()
    {
        // Removes the same handler that Start registered, for the same event.
        EventManager.instance.getSyncListenEventManager.RemoveListener(ListenTypeEnum.MSG_CKNOWLEDGE_POINT_WINDOW.INIT, InitCKnowledgePointWindow);
    }

    /// <summary>
    /// 初始化知识点窗口
    /// </summary>
    public void InitCKnowledgePointWindow()
    {
        // The play object is optional; when it is assigned, it is shown for every knowledge type
        // except "1" and "4".
        if (CkplayGo != null)
        {
            CkplayGo.SetActive(CUserInfoManager.instance.m_nCurrKnowledgeType != "1" && CUserInfoManager.instance.m_nCurrKnowledgeType != "4");
        }

        // Only the request is started here. The navigation widgets are set up in
        // ResolverJsonAndInitNavWidget from the returned JSON, while the content widget below does
        // not depend on that result.
        Singleton<PostMgr>.GetInst().GetBookDir(CUserInfoManager.instance.m_CurrBID, ResolverJsonAndInitNavWidget);
        ////////////////////////////////////////////////////////////////////////////////如if(风格一) else(bottomNavWidget)
        if (CUserInfoManager.instance.m_Settinginfo.style.CompareTo("风格一") == 0 || CUserInfoManager.instance.m_Settinginfo.style == "0")
        {
            // Style "风格一" or "0" selects the top content widget, and the bottom one is hidden if
            // it exists.
            navContentWidget.gameObject.SetActive(true);
            if (BottomnavContentWidget != null)
            {
                BottomnavContentWidget.gameObject.SetActive(false);
            }
            //如果是PPT和思维导图类型->显示对应内容
            navContentWidget.InitNavContentWidget(CUserInfoManager.instance.m_CurrBookName, CUserInfoManager.instance.m_CurrBID);
        }
        else if (BottomnavContentWidget != null)
        {
            // The bottom layout is chosen only for other style values, and only when the bottom
            // content widget is assigned.
            navContentWidget.gameObject.SetActive(false);
            BottomnavContentWidget.gameObject.SetActive(true);
            //如果是PPT和思维导图类型->显示对应内容
            BottomnavContentWidget.InitNavContentWidget(CUserInfoManager.instance.m_CurrBookName, CUserInfoManager.instance.m_CurrBID);
        }
        else
        {
            // Any other style with no bottom widget falls back to the top content widget, the same
            // as the first branch.
            navContentWidget.gameObject.SetActive(true);
            if (BottomnavContentWidget != null)
            {
                BottomnavContentWidget.gameObject.SetActive(false);
            }
            //如果是PPT和思维导图类型->显示对应内容
            navContentWidget.InitNavContentWidget(CUserInfoManager.instance.m_CurrBookName, CUserInfoManager.instance.m_CurrBID);
        }
    }

    /// <summary>
    /// 解析知识点
    /// </summary>
    /// <param name="json"></param>
    private void ResolverJsonAndInitNavWidget(JsonData json)
    {
        /////////////解析json数据
        konwleagelist.Clear();
        // A nonzero code logs the message and returns, which leaves the list empty and the
        // navigation widgets untouched.
        int code = int.Parse(json["code"].ToString());
        if (code != 0)
        {
            string msg = json["msg"].ToString();
            CDebug.Log(msg);
            return;
        }

        // The data is three levels deep: top entries, their Children as lessons, and those
        // lessons' Children as knowledge points. Only the innermost level becomes records; for
        // example, 2 top entries with 3 lessons of 4 points each give 24 records.
        JsonData _data = json["data"];
        for (int i = 0, COUNT = _data.Count; i < COUNT; i++)
        {
            JsonData _itemDatas = _data[i];
            JsonData dataitems = _itemDatas["Children"];

            for (int j = 0, count = dataitems.Count; j < count; j++)
            {
                JsonData itemData = dataitems[j];
                CLessonInfo lesson = new CLessonInfo();
                // The lesson object only carries its Id into each child record as m_LID.
                lesson.m_nLessonId = int.Parse(itemData["Id"].ToString());

                JsonData itemDatakonwlege = itemData["Children"];
                for (int p = 0, count1 = itemDatakonwlege.Count; p < count1; p++)
                {
                    JsonData itemknowledge = itemDatakonwlege[p];
                    CKnowledgeInfo kinfo = new CKnowledgeInfo();

                    kinfo.m_LID = lesson.m_nLessonId;
                    // int.Parse and bool.Parse throw on missing or malformed values, so one bad
                    // record ends the parse with the list only partly filled.
                    kinfo.m_KID = int.Parse(itemknowledge["Id"].ToString());
                    kinfo.m_KName = itemknowledge["Name"].ToString();
                    kinfo.m_IsLOCK = bool.Parse(itemknowledge["IsLock"].ToString());
                    kinfo.m_IsRead = bool.Parse(itemknowledge["IsRead"].ToString());
                    kinfo.m_KnowledgeUrl = (itemknowledge["BookNodeUrl"].ToString());
                    kinfo.m_Description = (itemknowledge["Description"].ToString());
                    kinfo.m_isComplexLevel = int.Parse(itemknowledge["ComplexLevel"].ToString());//创建难度知识点
                    kinfo.m_isFocus = bool.Parse(itemknowledge["isFocus"].ToString());//是否收藏

                    konwleagelist.Add(kinfo);
                }
            }
        }
        ////////////////////////////////////////////////////////////////////////////////如if(风格一) else(bottomNavWidget)
        if (CUserInfoManager.instance.m_Settinginfo.style.CompareTo("风格一") == 0 || CUserInfoManager.instance.m_Settinginfo.style == "0")
        {
            // This is the same style test as in InitCKnowledgePointWindow, so the same setting
            // picks both the navigation and the content layout.
            navWidget.gameObject.SetActive(false);		//构建导航组件
            navWidget.shareWidget.gameObject.SetActive(false);		//分享模块
            if (BottomNavWidget != null)		//构建导航组件移动底部
            {
                BottomNavWidget.gameObject.SetActive(false);
                BottomNavWidget.shareWidget.gameObject.SetActive(false);
            }
            //初始化NavWidget
            navWidget.InitNavWidget(CUserInfoManager.instance.m_CurrKID, CUserInfoManager.instance.m_CurrBookName, konwleagelist);
        }
        else if (BottomNavWidget != null)
        {
            // In the bottom layout, both the bottom widget and its share module are shown, and the
            // top ones are hidden.
            navWidget.gameObject.SetActive(false);
            navWidget.shareWidget.gameObject.SetActive(false);
            BottomNavWidget.gameObject.SetActive(true);
            BottomNavWidget.shareWidget.gameObject.SetActive(true);
            //初始化NavWidget
            BottomNavWidget.InitNavWidget(CUserInfoManager.instance.m_CurrKID, CUserInfoManager.instance.m_CurrBookName, konwleagelist);
        }
        else
        {
            // This is the fallback when no bottom widget is assigned, and the top widget receives
            // the list here too.
            navWidget.gameObject.SetActive(false);
            navWidget.shareWidget.gameObject.SetActive(true);
            //初始化NavWidget
            navWidget.InitNavWidget(CUserInfoManager.instance.m_CurrKID, CUserInfoManager.instance.m_CurrBookName, konwleagelist);
        }
    }
}
