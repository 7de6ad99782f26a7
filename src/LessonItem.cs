/*
 * One lesson row of a book's catalogue: its name and a lock icon. In BookPanel's sections
 * (InitLessonItem(CLessonInfo)) a tap raises 1301 with the lesson id, which makes the section show or
 * hide that lesson's knowledge points. In a chapter page (InitLessonItem(LessonInfo, page, callback))
 * a tap hands the row to the callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LessonItem : MonoBehaviour
{
    public Text m_lbLessonName;
    public Button m_btnLesson;
    public GameObject m_Lock;

    public int m_nLessonId;
    public int m_Page;

    public void InitLessonItem(CLessonInfo info)
    {
        m_nLessonId = info.m_nLessonId;
        m_lbLessonName.text = info.m_strLessonName;
        m_Lock.SetActive(info.m_IsLock);
        m_btnLesson.onClick.RemoveAllListeners();
        m_btnLesson.onClick.AddListener(() =>
        {
            EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(1301, m_nLessonId);
        });
    }

    public void InitLessonItem(LessonInfo info, int page, Action<GameObject> callback)
    {
        m_nLessonId = info.Id;
        m_Page = page;
        m_lbLessonName.text = info.Name;
        m_Lock.SetActive(!info.Free);
        m_btnLesson.onClick.RemoveAllListeners();
        m_btnLesson.onClick.AddListener(() =>
        {
            callback?.Invoke(gameObject);
        });
    }
}
