/*
 * Lets the user pick a school grade from a fixed twelve-entry list or type one in. Start builds
 * the item pool and wires the open, close and input-field events. Opening fills the list through
 * ADDItem. A pick goes through ItemValueChanged and a finished edit goes through WriteSchoolName;
 * both store the choice in m_StrGrade and m_ProvinceCode and update the label, and only list picks
 * run m_ChooseCallback. Every path that hides the list returns its items to the pool through
 * FreeDropdownItems.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using LitJson;
public class GreadeDropdown : MonoBehaviour{
    public Button m_btnOpenSchoolList;
    public Button m_btnReturnSchoolList;
    public Text m_lbSchoolName;
    public GameObject m_Dropdown;
    public Scrollbar m_Scrollbar;
    public InputField m_InputField;
    /// <summary>
    /// Created in Start, so no list may open before Start has run; ADDItem and FreeDropdownItems
    /// both use it.
    /// </summary>
    ObjectPoolSystem.CObjectPoolManager<DropdownItem> m_DropdownItemsPool;
    public Toggle m_NavLettersItem;
    public GameObject m_NavGroup;
    public DropdownItem m_DropdownItem;
    public GameObject m_DropdownItemGrid;
    public GameObject m_Pool;
    public System.Action m_ChooseCallback;
    public string m_StrGrade = string.Empty;
    /// <summary>
    /// Holds the picked grade's ID: "1" to "12" from the list, or "-1" after a typed entry.
    /// </summary>
    public string m_ProvinceCode = "-1";
    /// <summary>
    /// Letter-to-toggle map filled only by CreateNav; ChangeNav does nothing for a letter not found
    /// here.
    /// </summary>
    Dictionary<string, NavToggle> m_NavItems = new Dictionary<string, NavToggle>();
    List<DropdownItem> m_DropdownItems = new List<DropdownItem>();
    void Start()
    {
        m_DropdownItemsPool = new ObjectPoolSystem.CObjectPoolManager<DropdownItem>();
        m_DropdownItemsPool.InitUIPool(m_DropdownItem, 10, 50, m_Pool, "DropdownItem");
        m_btnOpenSchoolList.onClick.AddListener(() =>
        {
            InitProvinceDropdown();
        });
        m_btnReturnSchoolList.onClick.AddListener(()=>{
            FreeDropdownItems();
            m_Dropdown.gameObject.SetActive(false);
            m_btnReturnSchoolList.gameObject.SetActive(false);
        });
        m_InputField.onEndEdit.AddListener((string a) =>
        {
            WriteSchoolName();
        });
    }
    public void InitProvinceDropdown()
    {
        // Guard so a second click while the list is open does not add a second set of items.
        if (!m_Dropdown.activeSelf)
        {
            m_Dropdown.gameObject.SetActive(true);
            m_btnReturnSchoolList.gameObject.SetActive(true);
            // Both the info list and the live items are cleared first, so each opening shows
            // exactly the twelve entries below.
            DropdownItemInfos.Clear();
            FreeDropdownItems();
            // The list is fixed: twelve grade names paired with IDs "1" through "12", which
            // ItemValueChanged copies into m_ProvinceCode.
            DropdownItemInfos.Add(new DropdownItemInfo("一年级", "1"));
            DropdownItemInfos.Add(new DropdownItemInfo("二年级", "2"));
            DropdownItemInfos.Add(new DropdownItemInfo("三年级", "3"));
            DropdownItemInfos.Add(new DropdownItemInfo("四年级", "4"));
            DropdownItemInfos.Add(new DropdownItemInfo("五年级", "5"));
            DropdownItemInfos.Add(new DropdownItemInfo("六年级", "6"));
            DropdownItemInfos.Add(new DropdownItemInfo("七年级", "7"));
            DropdownItemInfos.Add(new DropdownItemInfo("八年级", "8"));
            DropdownItemInfos.Add(new DropdownItemInfo("九年级", "9"));
            DropdownItemInfos.Add(new DropdownItemInfo("高一", "10"));
            DropdownItemInfos.Add(new DropdownItemInfo("高二", "11"));
            DropdownItemInfos.Add(new DropdownItemInfo("高三", "12"));

            ADDItem(DropdownItemInfos);
        }
    }
    List<DropdownItemInfo> DropdownItemInfos = new List<DropdownItemInfo>();
    /// <summary>
    /// Takes one pooled item per info, wires its letter callback to ChangeNav and its pick callback
    /// to ItemValueChanged, and parents it under the grid. Each item is tracked in m_DropdownItems
    /// so FreeDropdownItems can return it.
    /// </summary>
    void ADDItem(List<DropdownItemInfo> infos)
    {
        for (int i = 0; i < infos.Count; i++)
        {
            DropdownItem item = m_DropdownItemsPool.Allocate();
            item.InitDropdownItem(infos[i], (string a) =>
            {
                ChangeNav(a);
            }, (info) =>
            {
                ItemValueChanged(info);
            }, string.Empty);
            item.transform.SetParent(m_DropdownItemGrid.transform);
            // SetParent keeps world position by default, so local scale and position are reset to
            // fit the grid.
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            item.gameObject.SetActive(true);
            m_DropdownItems.Add(item);
        }

    }
    /// <summary>
    /// Takes typed text as the grade: the label and m_StrGrade get it, and m_ProvinceCode becomes
    /// "-1" to mark that no list ID applies. The field is then hidden and emptied, and the callback
    /// is not run on this path.
    /// </summary>
    void WriteSchoolName()
    {
        m_lbSchoolName.text = m_InputField.text;
        m_StrGrade = m_InputField.text;
        m_ProvinceCode = "-1";
        m_InputField.gameObject.SetActive(false);
        m_InputField.text = string.Empty;
    }

    /// <summary>
    /// Stores the picked item's ID and name, closes the list and frees its items, then runs
    /// m_ChooseCallback last so the listener reads the new values.
    /// </summary>
    void ItemValueChanged(DropdownItemInfo info)
    {
        m_ProvinceCode = info.m_strID.ToString();
        m_StrGrade = info.m_strName;
        m_lbSchoolName.text = m_StrGrade;
        m_Dropdown.gameObject.SetActive(false);
        m_btnReturnSchoolList.gameObject.SetActive(false);
        FreeDropdownItems();
        if (m_ChooseCallback != null)
        {
            m_ChooseCallback();
        }
    }
    /// <summary>
    /// Returns tracked items to the pool from last to first, then clears the list so a later call
    /// does not free them again; with no items only the Clear runs.
    /// </summary>
    void FreeDropdownItems()
    {
        int count = m_DropdownItems.Count;
        if (count > 0)
        {
            for (int i = count - 1; i >= 0; i--)
            {
                m_DropdownItemsPool.Free(m_DropdownItems[i]);
            }
        }
        m_DropdownItems.Clear();
    }


    /// <summary>
    /// True when any shown item's first letter equals key under String.CompareTo; with no items,
    /// false.
    /// </summary>
    public bool IsHaveSchoolInfo(string key)
    {
        for (int i = 0, count = m_DropdownItems.Count; i < count; i++)
        {
            if (m_DropdownItems[i].m_DropdownItemInfo.m_strFirstChar.CompareTo(key) == 0)
            {
                return true;
            }
        }
        return false;
    }
    void ChangeNav(string firstChar)
    {
        if (m_NavItems.ContainsKey(firstChar))
        {
            m_NavItems[firstChar].m_Toggle.isOn = true;
        }
    }
    /// <summary>
    /// Builds one toggle per letter A to Z under m_NavGroup, keyed by letter. The early return
    /// keeps a second call from adding duplicate keys, which Dictionary.Add would reject.
    /// </summary>
    void CreateNav()
    {
        if (m_NavItems.Count > 0)
        {
            return;
        }
        List<string> letters = GetLetters();
        for (int i = 0, count = letters.Count; i < count; i++)
        {
            GameObject NavItems = CTools.addUIChild(m_NavLettersItem.gameObject, m_NavGroup);
            LeftNavToggleInfo leftNavToggleInfo = new LeftNavToggleInfo();
            leftNavToggleInfo.m_strName = letters[i];
            leftNavToggleInfo.m_strID = i.ToString();
            NavToggle toggle = NavItems.GetComponent<NavToggle>();
            m_NavItems.Add(leftNavToggleInfo.m_strName, toggle);
            NavItems.SetActive(true);
        }
    }
    void ChangeShoolItem(string key)
    {
        for (int i = 0, count = m_DropdownItems.Count; i < count; i++)
        {
            if (m_DropdownItems[i].m_DropdownItemInfo.m_strFirstChar.CompareTo(key) == 0)
            {
                // Only the first matching item is used. When more than 13 items remain from it the
                // scroll fraction is set; otherwise the bar goes to the bottom.
                if (count - i > 13)
                {
                    // Example: match at index 20 of 100 gives 0.8 (1 is the top, 0 the bottom).
                    m_Scrollbar.value = 1f - i * 1f / count;
                }
                else
                {
                    m_Scrollbar.value = 0;
                }
                Debug.Log(i);
                return;
            }
        }
    }
    /// <summary>
    /// Codes 65 to 90 are 'A' to 'Z', so the list holds 26 one-letter strings.
    /// </summary>
    public List<string> GetLetters()
    {
        List<string> letters = new List<string>();
        for (int i = 65, count = 90; i <= count; i++)
        {
            letters.Add(((char)i).ToString());
        }
        return letters;
    }
}
