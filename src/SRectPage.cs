/*
 * A scroll view paged by its content's children: ScrollToPage moves it to page index (clamped to the
 * pages there are).
 */
using UnityEngine;
using UnityEngine.UI;

public class SRectPage : MonoBehaviour
{
    public ScrollRect m_ScrollRect;

    public void ScrollToPage(int index)
    {
        int count = m_ScrollRect.content.childCount;
        if (count <= 1)
        {
            m_ScrollRect.horizontalNormalizedPosition = 0;
            return;
        }
        index = Mathf.Clamp(index, 0, count - 1);
        m_ScrollRect.horizontalNormalizedPosition = (float)index / (count - 1);
    }
}
