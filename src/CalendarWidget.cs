/*
 * Shows a popup date picker as a 6×7 grid of day buttons built from pooled DayItem objects.
 * InitCalendar is the single redraw path: it returns the previous items to the pool, sets the
 * shown month, builds the 42 dates with Days and lays out new items. The year and month buttons
 * redraw from the first day of the neighbouring month. Picking a day stores it, frees the grid,
 * reports it through the callback given to OpenCalendar and hides the widget, while the background
 * button calls the close callback and hides it.
 */
using ObjectPoolSystem;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CalendarWidget : MonoBehaviour
{
    public Button m_btnCloseBg;
    public Button m_btnYearPre;
    public Button m_btnMonthPre;
    public Button m_btnNextYear;
    public Button m_btnNextMonth;
    public Text m_lbDateTips;
    public DayItem m_diTarget;

    private int m_nYear = 1900;
    private int m_nMonth = 1;
    /// <summary>
    /// The selected date is kept apart from m_dtCurrDateTime, the month being shown, so browsing
    /// does not change the selection.
    /// </summary>
    private DateTime m_dtChooseDateTime;
    private DateTime m_dtCurrDateTime;

    public GameObject m_DayLayout;
    private CObjectPoolManager<DayItem> m_DropdownItemsPool;
    private List<DayItem> m_DayItems = new List<DayItem>();
    public GameObject m_Pool;

    private Action<DateTime> m_ChooseCallback;
    private Action m_CloseCallback;

    void Awake()
    {
        m_DropdownItemsPool = new CObjectPoolManager<DayItem>();
        m_DropdownItemsPool.InitUIPool(m_diTarget, 45, 99, m_Pool, "DayItem");
    }

    /// <summary>
    /// Awake runs first, so the pool exists before InitCalendar allocates items here. Today becomes
    /// both the selected and the shown date.
    /// </summary>
    void Start()
    {
        m_dtChooseDateTime = DateTime.Today;
        m_dtCurrDateTime = m_dtChooseDateTime;
        m_lbDateTips.text = string.Format("{0} 年 {1} 月", m_dtChooseDateTime.Year, m_dtChooseDateTime.Month);

        InitCalendar(m_dtCurrDateTime);
        if (m_btnCloseBg) {
            m_btnCloseBg.onClick.AddListener(() => 
            {
                if (m_CloseCallback != null)
                    m_CloseCallback();
                gameObject.SetActive(false);
            });
        }
        if (m_btnYearPre) {
            m_btnYearPre.onClick.AddListener(() => 
            {
                PreForYear();
            });
        }
        if (m_btnMonthPre) {
            m_btnMonthPre.onClick.AddListener(() => 
            {
                PreMonth();
            });
        }
        if (m_btnNextYear) {
            m_btnNextYear.onClick.AddListener(() => 
            {
                NextYear();
            });
        }
        if (m_btnNextMonth) {
            m_btnNextMonth.onClick.AddListener(() => 
            {
                NextMonth();
            });
        }
    }

    /// <summary>
    /// Stores the callbacks and redraws around dt, which becomes the selected date.
    /// </summary>
    public void OpenCalendar(DateTime dt,Action<DateTime> callback,Action close)
    {
        m_ChooseCallback = callback;
        m_CloseCallback = close;

        m_dtChooseDateTime = dt;
        m_dtCurrDateTime = dt;
        InitCalendar(dt);
    }

    private void PreForYear()
    {
        // Day 1 keeps the date valid: from Feb 29 2024 this gives Feb 1 2023.
        int year = m_dtCurrDateTime.Year - 1;
        DateTime dt = new DateTime(year, m_dtCurrDateTime.Month, 1);
        InitCalendar(dt);
    }

    private void NextYear()
    {
        int year = m_dtCurrDateTime.Year + 1;
        DateTime dt = new DateTime(year, m_dtCurrDateTime.Month, 1);
        InitCalendar(dt);
    }

    private void PreMonth()
    {
        int year = m_dtCurrDateTime.Year;
        int month = m_dtCurrDateTime.Month;
        // January steps back to December of the previous year, so Jan 2024 gives Dec 2023.
        year = month <= 1 ? year -1 : year;
        month = month <= 1 ? 12 : month -1;
        DateTime dt = new DateTime(year, month, 1);
        InitCalendar(dt);
    }

    private void NextMonth()
    {
        int year = m_dtCurrDateTime.Year;
        int month = m_dtCurrDateTime.Month;
        // December steps forward to January of the next year.
        year = month >= 12 ? year + 1 : year;
        month = month >= 12 ? 1 : month + 1;
        DateTime dt = new DateTime(year, month, 1);
        InitCalendar(dt);
    }

    private void InitCalendar(DateTime dt)
    {
        FreeDayItems();
        m_dtCurrDateTime = dt;
        // Coming back to the selected month puts the selected date back as the shown one, and only
        // its month and year are used afterwards.
        if (m_dtCurrDateTime.Month == m_dtChooseDateTime.Month && m_dtCurrDateTime.Year == m_dtChooseDateTime.Year) {
            m_dtCurrDateTime = m_dtChooseDateTime;
        }

        List<DateTime> days = Days(dt);

        m_lbDateTips.text = string.Format("{0} 年 {1} 月", m_dtCurrDateTime.Year, m_dtCurrDateTime.Month);

        CreatDayItems(days);
    }

    private void FreeDayItems()
    {
        Debug.Log("FreeDayItems");
        int dropCount = m_DayItems.Count;
        for (int i = 0; i < dropCount; ++i)
        {
            // Items are hidden and moved under the pool object before being freed, so none stays
            // in the grid layout.
            m_DayItems[i].gameObject.SetActive(false);
            m_DayItems[i].transform.SetParent(m_Pool.transform);
            m_DropdownItemsPool.Free(m_DayItems[i]);
        }
        m_DayItems.Clear();
    }

    private void CreatDayItems(List<DateTime> targets)
    {
        int count = targets.Count;
        for (int i = 0; i < count; ++i)
        {
            DayItem item = m_DropdownItemsPool.Allocate();
            // DateTime equality compares ticks, and Days yields midnight dates, so the selection
            // is marked only if it has no time of day. The third argument is false for leading and
            // trailing days from neighbouring months.
            if (targets[i] == m_dtChooseDateTime) {
                item.InitDayItem(targets[i], ChooseDateTime,targets[i].Month == m_dtCurrDateTime.Month,true);
            } else {
                item.InitDayItem(targets[i], ChooseDateTime, targets[i].Month == m_dtCurrDateTime.Month, false);
            }
           
            // Local position, rotation and scale are reset after reparenting, so a reused item
            // does not carry its old transform into the layout.
            item.transform.SetParent(m_DayLayout.transform);
            item.gameObject.SetActive(true);
            item.transform.localPosition = Vector3.zero;
            item.transform.localRotation = Quaternion.identity;
            item.transform.localScale = Vector3.one;
            m_DayItems.Add(item);
        }
    }

    /// <summary>
    /// Every DayItem gets this method as its click callback. The grid is freed before hiding, so a
    /// reopened calendar starts with no items.
    /// </summary>
    private void ChooseDateTime(DateTime dt)
    {
        m_dtChooseDateTime = dt;
        m_lbDateTips.text = string.Format("{0} 年 {1} 月", m_dtChooseDateTime.Year, m_dtChooseDateTime.Month);
        FreeDayItems();
        if (m_ChooseCallback != null)
            m_ChooseCallback(dt);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 根据当前日期，获取当前月的所有日期
    /// </summary>
    public List<DateTime> Days(DateTime month)
    {
        List<DateTime> days = new List<DateTime>();
        DateTime firstDay = new DateTime(month.Year, month.Month, 1);
        DayOfWeek weekday = firstDay.DayOfWeek;

        // DayOfWeek numbers Sunday as 0 through Saturday as 6, and Sunday is mapped to 7 so at
        // least one week row of the previous month always leads. A month starting on Wednesday
        // gets 3 leading days (Sun–Tue) and then 39 days from the 1st, 42 in all, and the grid
        // always starts on a Sunday.
        int interval = (int)weekday;
        if (interval.Equals(0))
        {
            interval = 7;
        }
        //向前读取日期
        for (int i = interval; i > 0; i--)
        {
            days.Add(firstDay.AddDays(-i));
        }
       
        for (int i = 0; i < 6 * 7 - interval; i++)
        {
            days.Add(firstDay.AddDays(i));
        }

        return days;
    }
}
