/*
 * Lets the user pick a province from a list the server returns, or keep a typed name. Opening
 * shows the panel and asks PostMgr for province data, and ResolverSchoolList rebuilds pooled items
 * from the reply. A pick goes through ItemValueChanged into m_ProvinceCode and m_ProvinceName
 * before m_ChooseCallback runs. Typed text ends in WriteSchoolName, which sets the code to "-1".
 * FreeDropdownItems returns items to the pool on every close.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using LitJson;
public class ProvinceDropdown : MonoBehaviour{
    public Button m_btnOpenSchoolList;
    public Button m_btnReturnSchoolList;
    public Text m_lbSchoolName;
    public GameObject m_Dropdown;
    public Scrollbar m_Scrollbar;
    public InputField m_InputField;
    ObjectPoolSystem.CObjectPoolManager<DropdownItem> m_DropdownItemsPool;
    public Toggle m_NavLettersItem;
    public GameObject m_NavGroup;
    public DropdownItem m_DropdownItem;
    public GameObject m_DropdownItemGrid;
    public GameObject m_Pool;
    public System.Action m_ChooseCallback;
    public string m_ProvinceName = string.Empty;
    /// <summary>
    /// "-1" until a list pick, and again after a typed name.
    /// </summary>
    public string m_ProvinceCode = "-1";
    Dictionary<string, NavToggle> m_NavItems = new Dictionary<string, NavToggle>();
    List<DropdownItem> m_DropdownItems = new List<DropdownItem>();
    void Start()
    {
        m_DropdownItemsPool = new ObjectPoolSystem.CObjectPoolManager<DropdownItem>();
        m_DropdownItemsPool.InitUIPool(m_DropdownItem, 10, 9999, m_Pool, "DropdownItem");
        m_btnOpenSchoolList.onClick.AddListener(() =>
        {
            InitProvinceDropdown();
        });
        m_btnReturnSchoolList.onClick.AddListener(() =>
        {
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
        // Guards against a second request and a doubled list while the panel is open.
        if (!m_Dropdown.activeSelf)
        {
            m_Dropdown.gameObject.SetActive(true);
            m_btnReturnSchoolList.gameObject.SetActive(true);
            Singleton<PostMgr>.GetInst().GetProvince("cn", ResolverSchoolList);
        }
    }
    void ResolverSchoolList(JsonData json)
    {
        // Frees first so each reply replaces the list rather than appending to it.
        FreeDropdownItems();
        // A non-zero code logs msg and leaves the list empty.
        int code = int.Parse(json["code"].ToString());
        if (code != 0)
        {
            string msg = json["msg"].ToString();
            Debug.Log("ResolverSchoolList Error!" + msg);
            return;
        }
        int count = json["data"].Count;
        JsonData datajson = json["data"];
        DropdownItemInfo dropdownItemInfo = new DropdownItemInfo();
        string CurrentSchoolID = CUserInfoManager.instance.m_UserInfo.StrSchoolID.ToString();
        for (int i = 0; i < count; i++)
        {
            DropdownItemInfo info = new DropdownItemInfo();
            JsonData jsonData = datajson[i];
            // The province's Code field becomes the item ID, which ItemValueChanged later copies
            // into m_ProvinceCode.
            info.m_strID = jsonData["Code"].ToString();
            info.m_strName = jsonData["Name"].ToString();
            // Enables the nav toggle for the item's first letter only if that letter is in
            // m_NavItems.
            if (m_NavItems.ContainsKey(info.m_strFirstChar))
            {
                m_NavItems[info.m_strFirstChar].m_Toggle.interactable = true;
            }
            DropdownItem item = m_DropdownItemsPool.Allocate();
            item.InitDropdownItem(info, (string a) =>
            {
                ChangeNav(a);
            }, (info1) =>
            {
                ItemValueChanged(info1);
            }, CurrentSchoolID);
            item.transform.SetParent(m_DropdownItemGrid.transform);
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            item.gameObject.SetActive(true);
            
            m_DropdownItems.Add(item);
        }
        
    }
    /// <summary>
    /// The typed name becomes the label and m_ProvinceName, and the code resets to "-1" to show it
    /// came from no list entry. The field is then hidden and cleared, and m_ChooseCallback is not
    /// run here.
    /// </summary>
    void WriteSchoolName()
    {
        m_lbSchoolName.text = m_InputField.text;
        m_ProvinceName = m_InputField.text;
        m_ProvinceCode = "-1";
        m_InputField.gameObject.SetActive(false);
        m_InputField.text = string.Empty;
    }

    /// <summary>
    /// Closes the list and shows the input field so a name can be typed; the info argument is not
    /// read.
    /// </summary>
    void ChooseOhter(DropdownItemInfo info)
    {
        m_Dropdown.gameObject.SetActive(false);
        m_btnReturnSchoolList.gameObject.SetActive(false);
        m_InputField.gameObject.SetActive(true);
        FreeDropdownItems();
    }
    /// <summary>
    /// Stores the ID and name, updates the label, closes and frees the list, then calls
    /// m_ChooseCallback if it is set.
    /// </summary>
    void ItemValueChanged(DropdownItemInfo info)
    {
        m_ProvinceCode = info.m_strID.ToString();
        m_ProvinceName = info.m_strName;
        m_lbSchoolName.text = m_ProvinceName;
        m_Dropdown.gameObject.SetActive(false);
        m_btnReturnSchoolList.gameObject.SetActive(false);
        FreeDropdownItems();
        if (m_ChooseCallback != null)
        {
            m_ChooseCallback();
        }
    }
    /// <summary>
    /// Frees items last to first and clears the list, so no item is freed twice.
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
    /// True if any current item's first letter equals key.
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
    /// <summary>
    /// Turns on the toggle for a letter when one exists; items call this with their first letter.
    /// </summary>
    void ChangeNav(string firstChar)
    {
        if (m_NavItems.ContainsKey(firstChar))
        {
            m_NavItems[firstChar].m_Toggle.isOn = true;
        }
    }
    /// <summary>
    /// Fills m_NavItems with toggles A to Z once. Later calls return at once, so Dictionary.Add
    /// never meets a duplicate key.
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
                // Scroll to the ratio from the top (1 is the top, 0 the bottom) only when more than
                // 13 items follow; otherwise go to the bottom.
                if (count - i > 13)
                {
                    // Example: with 50 items, a first match at index 10 leaves 40 from it, giving
                    // 1 - 10/50 = 0.8.
                    m_Scrollbar.value = 1f - i * 1f / count;
                }
                else
                {
                    // Example: with 50 items, a match at index 40 leaves 10, so the bar goes to 0.
                    m_Scrollbar.value = 0;
                }
                Debug.Log(i);
                return;
            }
        }
    }
    /// <summary>
    /// Characters 65 to 90 are 'A' to 'Z': 26 letters.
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
