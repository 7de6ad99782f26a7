/*
 * A letter toggle in the school list's A–Z bar. It shows its letter and turns a highlight color
 * when the linked SchoolDropdown has an item with that first letter. On press it reports its
 * letter to the callback set by InitNavToggle.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public partial class NavToggle : MonoBehaviour, IPointerDownHandler
{
    public Text m_Text;
    public Image m_Bg;
    public Toggle m_Toggle;
    SchoolDropdown m_SchoolDropdown;
    Action<string> m_Callback;
    LeftNavToggleInfo m_NavToggleInfo;
    void Start()
    {
        m_Toggle.onValueChanged.AddListener((bool a) =>
        {
            OnToggleChangeValue();
        });
    }
    /// <summary>
    /// Must run before the toggle changes or is pressed, since both handlers use the fields set
    /// here.
    /// </summary>
    public void InitNavToggle(LeftNavToggleInfo info, Action<string> callback, SchoolDropdown schoolDropdown)
    {
        m_NavToggleInfo = info;
        m_Callback = callback;
        m_SchoolDropdown = schoolDropdown;
        m_Text.text = info.m_strName;
    }
    void OnToggleChangeValue()
    {
        if (m_SchoolDropdown.IsHaveSchoolInfo(m_NavToggleInfo.m_strName))
        {
            m_Bg.color = new Color(1, 0.356f, 0.458f);
        }
        else
        {
            m_Bg.color = new Color(0.8f,0.8f,0.8f);
        }
        m_Text.text = m_Toggle.isOn ? string.Format("<color=#ffffff>{0}</color>", m_NavToggleInfo.m_strName)
            : string.Format("<color=#929292>{0}</color>", m_NavToggleInfo.m_strName);
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        // Pointer-down arrives before the Toggle's click flips isOn, so the callback fires only if
        // the toggle was already on when pressed.
        if (m_Toggle.isOn)
        {
            m_Callback(m_NavToggleInfo.m_strName);
        }
    }
}
public class LeftNavToggleInfo
{
    public string m_strID = string.Empty;
    public string m_strName = string.Empty;
}
