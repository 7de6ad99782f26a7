/*
 * A dropdown for picking a UI style; SystemWidget reads the result. Opening it fills a pooled list
 * with two fixed entries. Picking one stores its name in m_StrWidth and its ID in m_StrHeight,
 * updates the label, closes and empties the list, then calls m_ChooseCallback if one is set. Text
 * typed into m_InputField is stored instead, with height "-1".
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ObjectPoolSystem;
using System;

public class StyleDropdown : MonoBehaviour
{
    /// <summary>
    /// Empty until a choice is made; SystemWidget's Save treats an empty value as no style change.
    /// </summary>
    public string m_StrWidth = string.Empty;
    public string m_StrHeight = string.Empty;

    private Dictionary<string, NavToggle> m_NavItems = new Dictionary<string, NavToggle>();

    public Button m_btnOpenRPList;
    public Button m_btnReturnSchoolList;
    public Text m_lbSchoolName;
    public GameObject m_Dropdown;
    public Scrollbar m_Scrollbar;

    public InputField m_InputField;

    private CObjectPoolManager<DropdownItem> m_DropdownItemsPool;
    public DropdownItem m_DropdownItem;
    public GameObject m_DropdownItemGrid;
    public GameObject m_Pool;

    List<DropdownItem> m_DropdownItems = new List<DropdownItem>();
    List<DropdownItemInfo> DropdownItemInfos = new List<DropdownItemInfo>();

    /// <summary>
    /// Optional; ItemValueChanged skips the call when it is null.
    /// </summary>
    public Action m_ChooseCallback = null;
    // Use this for initialization
    void Start()
    {
        m_DropdownItemsPool = new CObjectPoolManager<DropdownItem>();
        m_DropdownItemsPool.InitUIPool(m_DropdownItem, 10, 50, m_Pool, "DropdownItem");
        m_btnOpenRPList.onClick.AddListener(() => { InitProvinceDropdown(); });
        m_btnReturnSchoolList.onClick.AddListener(() => {
            FreeDropdownItems();
            m_Dropdown.gameObject.SetActive(false);
            m_btnReturnSchoolList.gameObject.SetActive(false);
        });
        m_InputField.onEndEdit.AddListener((a) => { WriteSchoolName(); });
    }
    public void InitProvinceDropdown()
    {
        // Builds the list only while it is closed, so a second click on an open list adds no
        // duplicate entries.
        if (!m_Dropdown.activeSelf)
        {
            m_Dropdown.gameObject.SetActive(true);
            m_btnReturnSchoolList.gameObject.SetActive(true);
            DropdownItemInfos.Clear();
            FreeDropdownItems();
            // Both entries get an empty ID, so m_StrHeight is empty after either is picked.
            DropdownItemInfos.Add(new DropdownItemInfo( "风格一", string.Empty));
            DropdownItemInfos.Add(new DropdownItemInfo( "风格二", string.Empty));
            ADDItem(DropdownItemInfos);
        }
    }

    private void ADDItem(List<DropdownItemInfo> infos)
    {
        for (int i = 0; i < infos.Count; i++)
        {
            DropdownItem item = m_DropdownItemsPool.Allocate();
            // ChangeNav has an empty body, so that callback has no effect.
            item.InitDropdownItem(infos[i],ChangeNav, ItemValueChanged,string.Empty);
            // Scale and position are reset after SetParent, because reparenting keeps the world
            // transform.
            item.transform.SetParent(m_DropdownItemGrid.transform);
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            item.gameObject.SetActive(true);
            m_DropdownItems.Add(item);
        }
    }
    private void WriteSchoolName()
    {
        m_lbSchoolName.text = m_InputField.text;
        m_StrWidth = m_InputField.text;
        // A height of "-1" marks a typed value rather than a picked entry.
        m_StrHeight = "-1";
        m_InputField.gameObject.SetActive(false);
        m_InputField.text = string.Empty;
    }

    private void ItemValueChanged(DropdownItemInfo info)
    {
        m_StrHeight = info.m_strID.ToString();
        m_StrWidth = info.m_strName;

        m_lbSchoolName.text = string.Format("{0}", m_StrWidth);
        m_Dropdown.gameObject.SetActive(false);
        m_btnReturnSchoolList.gameObject.SetActive(false);

        CDebug.Log("is select");
        // The items go back to the pool only after the picked info has been copied out.
        FreeDropdownItems();
        if (m_ChooseCallback == null)
        {
            return;
        }

        m_ChooseCallback();
    }
    /// <summary>
    /// Returns every listed item to the pool from last to first and empties the list. This keeps
    /// reopening from stacking entries.
    /// </summary>
    private void FreeDropdownItems()
    {
        int count = this.m_DropdownItems.Count;
        if (count > 0)
        {
            for (int i = count - 1; i >= 0; i--)
                this.m_DropdownItemsPool.Free(this.m_DropdownItems[i]);
        }
        this.m_DropdownItems.Clear();
    }

    private void ChangeNav(string firstChar)
    {
    }
}
