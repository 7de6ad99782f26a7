/*
 * Fills a chapter's content area with lesson items, one prefab copy per lesson info, each set up
 * with that info, the page number and the shared callback.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class ChapterContent : MonoBehaviour
{
    public GameObject m_LessonItem;

    [SerializeField] private RectTransform m_RectContent;
    private ScrollRect m_SRectView;

    private void Awake()
    {
        m_SRectView = GetComponentInChildren<ScrollRect>();
    }

    public void InitChapterContent(ChapterInfo info,int page, Action<GameObject> callback = null)
    {
        // This loop removes no earlier items before adding new ones.
        for (int i = 0; i < info.Linfos.Count; i++)
        {
            var item = UIHelper.AddUIChild(m_LessonItem.gameObject, m_RectContent.gameObject);
            item.GetComponent<LessonItem>().InitLessonItem(info.Linfos[i],page,callback);
        }
    }
}
