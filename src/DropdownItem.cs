/*
 * Shows one row of a dropdown list. Init stores the row's data and callbacks and sets its text and
 * highlight. Hovering highlights the row and reports its first letter, and switching its toggle on
 * passes its data to the selection callback. Leaving the row restores the background and picks the
 * text colour from the toggle state.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
/// <summary>
/// 菜单子项
/// </summary>
public class DropdownItem : MonoBehaviour ,IPointerEnterHandler, IPointerExitHandler {
    public Image m_BG;
    public Text m_lbText;
    private Action<string> m_Callback;
    private Action<DropdownItemInfo> m_onValueChangedCallback;//item被选中
    public DropdownItemInfo m_DropdownItemInfo;//D菜单数据
    public Toggle m_Toggle;
    public Color m_TextDefault = new Color(0.2f,0.2f,0.2f);
    public Color m_TextHighlighted = Color.white;
    public Color m_BgDefault =Color.white;
    public Color m_BgHighlighted =new Color(0f, 0.4f, 0.89f);
    private string m_tips = string.Empty;
	void Start ()
	{
	    if (m_lbText == null)
	    {
	        // Falls back to a Text component on this object when none is assigned.
	        m_lbText = gameObject.GetComponent<Text>();
	    }
        m_Toggle.onValueChanged.AddListener(_ =>
	    {
	        // Turning the toggle off only resets the text colour; turning it on reports the row's
	        // data if a callback was given.
	        if (!m_Toggle.isOn)
	        {
	            m_lbText.color = m_TextDefault;
	        }
	        else
	        {
	            if (m_onValueChangedCallback != null)
	            {
	                m_onValueChangedCallback(m_DropdownItemInfo);
	            }
            }
	    });
	}

    public void InitDropdownItem(DropdownItemInfo info, Action<string> callback,Action<DropdownItemInfo> Changedcallback, string isOnId="")
    {
        m_Callback = callback;
        // A null ID becomes an empty string before the length check in the other overload.
        InitDropdownItem(info, Changedcallback, isOnId ?? string.Empty);
    }

    /// <summary>
    /// This overload does not touch m_Callback, so a row initialised through it keeps whatever
    /// letter callback it had before.
    /// </summary>
    public void InitDropdownItem(DropdownItemInfo info, Action<DropdownItemInfo> Changedcallback, string isOnId = "")
    {
        m_DropdownItemInfo = info;
        m_onValueChangedCallback = Changedcallback;
        // An empty ID leaves the colours as they are, and only the text is set.
        if (isOnId.Length > 0)
        {
            // The row whose ID equals the given one is highlighted and reports its first letter;
            // in CityDropdown that callback is ChangeNav.
            if (isOnId.CompareTo(info.m_strID) == 0)
            {
                if (m_Callback != null)
                {
                    m_Callback(m_DropdownItemInfo.m_strFirstChar);
                }
                m_BG.color = m_BgHighlighted;
                m_lbText.color = m_TextHighlighted;
            }
            else
            {
                m_BG.color = m_BgDefault;
                m_lbText.color = m_Toggle.isOn ? m_TextHighlighted : m_TextDefault;
            }
        }
        m_tips = info.m_strName;
        m_lbText.text = m_tips;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (m_Callback != null)
        {
            m_Callback(m_DropdownItemInfo.m_strFirstChar);
        }
        m_BG.color = m_BgHighlighted;
        m_lbText.color = m_TextHighlighted;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        m_BG.color = m_BgDefault;
        // The text stays highlighted while the toggle is on.
        m_lbText.color = m_Toggle.isOn ? m_TextHighlighted : m_TextDefault;
    }
}
