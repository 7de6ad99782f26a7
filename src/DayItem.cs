/*
 * Shows one day cell of a calendar. InitDayItem stores the date and colours the cell as selected,
 * plain, or outside the current month, and the button passes the stored date back to the caller's
 * callback. Hovering highlights days of the current month. Leaving restores the plain look unless
 * the day is selected.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DayItem : MonoBehaviour, IPointerExitHandler, IPointerEnterHandler
{

    public Text m_lbDayTips;//日期时间
    public Button m_btnChoose;//选择
    public Image m_bg;
    private DateTime m_DateTime;
    private bool m_isChoose;//是否选中日期
    private bool m_isCurMonth; //是否为当月
    private Color m_cDefaultColor= new Color(0.215f,0.215f,0.215f);
    private Color m_cChooseColor = new Color(1.0f,1.0f,1.0f);
    private Color m_cDontChooseColor = new Color(0.752f,0.752f,0.752f);
    public void InitDayItem(DateTime dt, Action<DateTime> callback, bool curmonth=true, bool isChoose = false)
    {
        m_DateTime = dt;
        m_isChoose = isChoose;
        m_isCurMonth = curmonth;
        // Days outside the current month get a disabled button, the grey colour and no hover
        // effect.
        m_btnChoose.interactable = curmonth;
        if (m_lbDayTips)
        {
            m_lbDayTips.text = dt.Day.ToString();
            m_lbDayTips.color = curmonth?(m_isChoose? m_cChooseColor : m_cDefaultColor): m_cDontChooseColor;
        }
        if (m_btnChoose)
        {
            // Old listeners are removed first so that a reused cell does not call the previous
            // callback.
            m_btnChoose.onClick.RemoveAllListeners();
            // The lambda reads the m_DateTime field, which this call has just set.
            m_btnChoose.onClick.AddListener(()=> { callback(m_DateTime); });
        }
        if (m_bg)
        {
            m_bg.gameObject.SetActive(isChoose);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!m_isCurMonth)
        {
            return;
        }
        m_bg.gameObject.SetActive(true);
        if (m_lbDayTips)
        {
            m_lbDayTips.color = m_cChooseColor;
        }
        
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!m_isCurMonth)
        {
            return;
        }
        // A selected day keeps its highlight when the pointer leaves.
        if (m_isChoose)
        {
            return;
        }
        m_bg.gameObject.SetActive(false);
        if (m_lbDayTips)
        {
            m_lbDayTips.color = m_isChoose ? m_cChooseColor :m_cDefaultColor;
        }
    }
}
