/*
 * A start/end date picker built on a shared calendar widget. Each button opens the calendar at the
 * last date chosen for that side, or at today, and passes the matching choose callback plus a
 * common close callback. The background outline is highlighted while the calendar is open and
 * reset by whichever callback fires. Once both sides are set, a new pick is clamped so that start
 * never passes end. The result is written as year-month-day rich text on the button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 选择时间控件
/// </summary>
public class ChooseTimeWidget : MonoBehaviour
{
    public CalendarWidget m_CalendarWidget;          // 日历控件
    public Outline m_BGOutline;                      // 背景框描边
    public Button m_btnChooseStartTime;              // 选择开始时间按钮
    public Button m_btnChooseEndTime;                // 选择结束按钮
    private Color m_cDefaultOLColor = new Color(0.839f, 0.839f, 0.839f);    // 默认描边颜色
    private Color m_cChooseOLColor = new Color(0.403f, 0.615f, 1);          // 选中后描边颜色
    /// <summary>
    /// These flags decide the calendar's initial date and whether to clamp against the other side;
    /// until a flag is set, its DateTime field holds default and is ignored.
    /// </summary>
    private bool m_isChooseStartTime;              // 是否选择了开始时间
    private bool m_isChooseEndTime;                // 是否选择了结束时间
    private DateTime m_dtStartTime;              // 选择开始的时间
    private DateTime m_dtEndTime;                // 选择结束的时间


    private void Start()
    {
        m_isChooseStartTime = false;
        m_isChooseEndTime = false;
        // 开始时间绑定
        m_btnChooseStartTime.onClick.AddListener(() =>
        {
            OpenCalendarWidgetForStartTime();
        });
        // 结束时间绑定
        m_btnChooseEndTime.onClick.AddListener(() =>
        {
            OpenCalendarWidgetForEndTime();
        });
        // Gray placeholder text; GetComponent expects the Text on the button's own GameObject.
        m_btnChooseStartTime.GetComponent<Text>().text = string.Format("<color=#c0c0c0>开始日期</color>");
        m_btnChooseEndTime.GetComponent<Text>().text = string.Format("<color=#c0c0c0>结束日期</color>");
    }


    /// <summary>
    /// 打开日历控件并绘制
    /// </summary>
    private void OpenCalendarWidgetForStartTime()
    {
        m_CalendarWidget.gameObject.SetActive(true);
        m_BGOutline.effectColor = m_cChooseOLColor;
        // Reopening shows the start date chosen earlier instead of jumping back to today.
        m_CalendarWidget.OpenCalendar(m_isChooseStartTime ? m_dtStartTime : DateTime.Today, ChooseStartDatrTimeCallback, CloseCallback);
    }

    /// <summary>
    /// 打开日历控件并绘制
    /// </summary>
    private void OpenCalendarWidgetForEndTime()
    {
        m_CalendarWidget.gameObject.SetActive(true);
        m_BGOutline.effectColor = m_cChooseOLColor;
        m_CalendarWidget.OpenCalendar(m_isChooseEndTime ? m_dtEndTime : DateTime.Today, ChooseEndDatrTimeCallback, CloseCallback);
    }

    /// <summary>
    /// 选择开始时间回调
    /// </summary>
    /// <param name="dt"></param>
    private void ChooseStartDatrTimeCallback(DateTime dt)
    {
        m_BGOutline.effectColor = m_cDefaultOLColor;
        m_isChooseStartTime = true;
        if (m_isChooseEndTime)
        {
            // Example: with end on the 10th, picking the 20th sets start to the 10th; an equal
            // date is kept.
            m_dtStartTime = dt < m_dtEndTime ? dt : m_dtEndTime;
        }
        else
        {
            m_dtStartTime = dt;
        }
        // Month and day are not zero-padded, so the fifth of March shows as year-3-5.
        m_btnChooseStartTime.GetComponent<Text>().text = string.Format("<color=#333333>{0}-{1}-{2}</color>", m_dtStartTime.Year, m_dtStartTime.Month, m_dtStartTime.Day);
    }

    /// <summary>
    /// 选择结束时间回调
    /// </summary>
    /// <param name="dt"></param>
    private void ChooseEndDatrTimeCallback(DateTime dt)
    {
        m_BGOutline.effectColor = m_cDefaultOLColor;
        m_isChooseEndTime = true;
        if (m_isChooseStartTime)
        {
            // A pick before the start is raised to the start date, so the range cannot invert.
            m_dtEndTime = dt > m_dtStartTime ? dt : m_dtStartTime;
        }
        else
        {
            m_dtEndTime = dt;
        }
        m_btnChooseEndTime.GetComponent<Text>().text = string.Format("<color=#333333>{0}-{1}-{2}</color>", m_dtEndTime.Year, m_dtEndTime.Month, m_dtEndTime.Day);
    }

    /// <summary>
    /// 关闭日历或取消选择时间回调
    /// </summary>
    private void CloseCallback()
    {
        // Cancelling keeps the chosen dates and flags; only the highlight is cleared.
        m_BGOutline.effectColor = m_cDefaultOLColor;
    }
}
