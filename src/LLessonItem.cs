/*
 * Shows one lesson row in the navigation list. Its click marks an unread lesson as read,
 * broadcasts the lesson id on the hide-or-open channel so the owning section toggles that lesson's
 * knowledge points, and flips the arrow sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class LLessonItem : MonoBehaviour
{
    private CLessonInfo m_LessonInfo = new CLessonInfo();
    public Text m_lbLessonName;
    public Button m_btnLesson;

    public Image image;  //要变化的图片
    public Sprite arrowImgr;//r
    public Sprite arrowImgd;     //d

    // Use this for initialization
    void Start()
    {
        //点击lesson按钮
        m_btnLesson.onClick.AddListener(() =>
        {
            //如果没有读过改状态的话点击更新布局更改颜色读过了的话只是点击效果
            if (!m_LessonInfo.m_IsRead)
            {
                m_LessonInfo.m_IsRead = true;
                InitLLessonItem(m_LessonInfo);
            }
            EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(LIN_LISTENCODE.NAVCONTENT_HIDEOROPEN, m_LessonInfo.m_nLessonId);
            SwapArrow();
        });
    }



    //初始化lesson栏
    public void InitLLessonItem(CLessonInfo info)
    {
        // Only the current lesson is given the down arrow here; other rows keep whatever sprite
        // the prefab holds.
        if (CUserInfoManager.instance.m_CurrLID == info.m_nLessonId)
        {
            image.sprite = arrowImgd;            
        }
        m_LessonInfo = info;
        m_lbLessonName.text = info.m_strLessonName;
    }

    void SwapArrow()
    {
        if (image.sprite == arrowImgr)
        {
            image.sprite = arrowImgd;
        }
        else
        {
            image.sprite = arrowImgr;
        }

    }
}
