/// <summary>
/// Scetionwidget.
/// 目录面板预制件中的分类容器预制件代码
/// </summary>
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ScetionItem : UnityEngine.MonoBehaviour
{

    /// <summary>
    /// Rows counted for height: each lesson built plus each point currently shown.
    /// </summary>
    private int m_nCItemCount;

    public Text m_lbScetionName;

    public Image m_lbScetionIcon;

    //课程及知识组件父容器
    public GameObject m_Grid;

    //课程组件
    public LessonItem m_LessonItem;

    //知识点组件
    public LPointItem m_PointItem;

    public Image m_Icon;

    public GameObject m_Lock;

    public Text m_LockTips;

    //组件内部的布局大小
    public float m_fMixHeight = 100;
    private float m_fFirstHeight = 55;
    private float m_fButtomHeight = 40;
    private float m_fCItemHeight = 80;

    private float m_fLockTipsHeight = 20;

    /// <summary>
    /// Id of the first lesson built, which is expanded at the end of InitScetionItem; -1 when no
    /// lesson was built.
    /// </summary>
    private int firstSectionID = -1;
    /// <summary>
    /// 分类数据信息
    /// </summary>
    public CSectionInfo m_SectionInfo = new CSectionInfo();

    /// <summary>
    /// Height last set by SetItemHeight, exposed through ItemHeight.
    /// </summary>
    private float m_ItemHeight = 210;

    public float ItemHeight
    {
        get { return m_ItemHeight; }
        set { m_ItemHeight = value; }
    }

    /// <summary>
    /// 保存课程及知识点子节点
    /// </summary>
    public List<GameObject> Targets = new List<GameObject>();

    /// <summary>
    /// 课程节点与知识面板的拥有关系
    /// </summary>
    private Dictionary<int, List<GameObject>> m_LessonKPs = new Dictionary<int, List<GameObject>>();

    /// <summary>
    /// Listens on 1301 only while enabled; BookPanel sends it with the current lesson id after
    /// loading a catalog.
    /// </summary>
    void OnEnable()
    {
        //监听创建分类组件事件
        EventManager.instance.getSyncListenEventManager.AddListener<int>(1301, HideOrOpenPoint);
    }

    void OnDisable()
    {
        //移除创建分类组件事件的监听
        EventManager.instance.getSyncListenEventManager.RemoveListener<int>(1301, HideOrOpenPoint);
    }

    public void InitScetionItem(CSectionInfo info)
    {
        //内部数据清空
        m_LessonKPs.Clear();
        // State is cleared because pooled widgets are reinitialised for a new section.
        Targets.Clear();
        m_nCItemCount = 0;
        firstSectionID = -1;
        //传递数据对象
        m_SectionInfo = info;
        //1.分类按钮的锁定状态
        m_Lock.SetActive(info.m_IsLock);
        //3.未开通不显示职称提示
        m_LockTips.gameObject.SetActive(!CUserInfoManager.instance.m_LoginStatus);
        //5.章节名称
        m_lbScetionName.text = info.m_strTipsSectionName;

        //6.创建相应的课程及知识点组件
        int lessonCount = info.m_LessonInfos.Count;
        int kpCount = 0;
        for (int i = 0; i < lessonCount; i++)
        {
            CLessonInfo lessonInfo = info.m_LessonInfos[i];
            if(lessonInfo.m_KnowledgeInfos.Count <= 0)
            {
                // Stops at the first lesson with no points, so later lessons of the section aren't
                // built either.
                break;
            }
            if(i == 0)
            {
                firstSectionID = lessonInfo.m_nLessonId;
            }
            m_nCItemCount++;
            
            GameObject lessonGo = CTools.addUIChild(m_LessonItem.gameObject, m_Grid);
            Targets.Add(lessonGo);
            lessonGo.SetActive(true);
            lessonGo.GetComponent<LessonItem>().InitLessonItem(lessonInfo);
            kpCount = info.m_LessonInfos[i].m_KnowledgeInfos.Count;
            //用来保存该课程下的节点,知识点不显示
            List<GameObject> kpItems = new List<GameObject>();
            for (int j = 0; j < kpCount; j++)
            {
                CKnowledgeInfo kInfo = lessonInfo.m_KnowledgeInfos[j];
                //只显示难易度为中和难的知识点
                if (kInfo.m_isComplexLevel == 1 || kInfo.m_KID.Equals(1324))
                    continue;
                // Points are built hidden; HideOrOpenPoint shows them.
                GameObject kItemGo = CTools.addUIChild(m_PointItem.gameObject, m_Grid);
                Targets.Add(kItemGo);
                kItemGo.SetActive(false);
                kItemGo.GetComponent<LPointItem>().InitPointItem(kInfo);
                kpItems.Add(kItemGo);
            }
            // Dictionary.Add throws if two lessons in the section share an id.
            m_LessonKPs.Add(lessonInfo.m_nLessonId, kpItems);
        }
        if(firstSectionID != -1)
        {
            // The first lesson opens expanded.
            HideOrOpenPoint(firstSectionID);
        }
        SetItemHeight();
    }

    /// <summary>
    /// 开闭子节点
    /// </summary>
    /// <param name="lid"></param>
    private void HideOrOpenPoint(int lid)
    {
        // Ids not in this section are ignored, so a 1301 broadcast only changes the section that
        // owns the lesson.
        if (!m_LessonKPs.ContainsKey(lid))
            return;
        // Sends 0 before the toggle and 1 after it; BookPanel's ResetLayout acts only on 1.
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(1302, 0);
        List<GameObject> kpItems = m_LessonKPs[lid];
        int count = kpItems.Count;
        bool curActiveState = false;
        for (int i = 0; i < count; i++)
        {
            curActiveState = kpItems[i].activeSelf;
            kpItems[i].SetActive(!curActiveState);
            // Each point shown adds one row, and each point hidden removes one.
            m_nCItemCount = curActiveState ? m_nCItemCount - 1 : m_nCItemCount + 1;
        }
        SetItemHeight();
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(1302, 1);
    }

    /// <summary>
    /// 清空节点
    /// </summary>
    public void ClearTargets(Action callback = null)
    {
        int count = Targets.Count;
        for (int i = count - 1; i >= 0; i--)
        {
            // Unity defers Destroy to the end of the frame, while the callback runs right after
            // this loop.
            Destroy(Targets[i]);
        }
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// 设置组件大小
    /// </summary>
    private void SetItemHeight()
    {
        // For example, 5 rows give 5*80+55+40 = 495. A locked section adds 20, giving 515. Any
        // height under m_fMixHeight (100) is raised to it.
        float fTargetHeight = m_nCItemCount * m_fCItemHeight + m_fFirstHeight + m_fButtomHeight;

        fTargetHeight = m_SectionInfo.m_IsLock ? fTargetHeight + m_fLockTipsHeight : fTargetHeight;

        Vector2 vSize = this.gameObject.GetComponent<RectTransform>().sizeDelta;
        vSize.y = fTargetHeight > m_fMixHeight ? fTargetHeight : m_fMixHeight;
        ItemHeight = vSize.y;
        this.gameObject.GetComponent<RectTransform>().sizeDelta = vSize;
    }
}
