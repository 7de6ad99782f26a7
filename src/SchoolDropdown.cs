/*
 * Lets the user pick a school from a server list or type a school name, with an A–Z bar for
 * jumping through the list. Opening shows the panel, asks PostMgr for schools and builds the
 * letter toggles once. ResolverSchoolList puts an "other" entry first and then one pooled item per
 * school. Picking a school stores m_strSchoolID and m_strSchoolName and runs m_ChooseCallback;
 * picking "other" opens the input field, whose end-edit stores the typed name with ID "-1". Letter
 * toggles call ChangeShoolItem to scroll to the first school with that letter.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using LitJson;
public class SchoolDropdown : MonoBehaviour{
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
    public string m_strSchoolName = string.Empty;
    /// <summary>
    /// "-1" before any pick and after a typed name; otherwise the server Id of the picked school.
    /// </summary>
    public string m_strSchoolID = "-1";
    Dictionary<string, NavToggle> m_NavItems = new Dictionary<string, NavToggle>();
    List<DropdownItem> m_DropdownItems = new List<DropdownItem>();
    void Start()
    {
        m_DropdownItemsPool = new ObjectPoolSystem.CObjectPoolManager<DropdownItem>();
        m_DropdownItemsPool.InitUIPool(m_DropdownItem, 10, 9999, m_Pool, "DropdownItem");
        m_btnOpenSchoolList.onClick.AddListener(() =>
        {
            InitSchoolDropdown();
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
    public void InitSchoolDropdown()
    {
        // Only when closed, so repeated clicks neither resend the request nor double the list.
        if (!m_Dropdown.activeSelf)
        {
            m_Dropdown.gameObject.SetActive(true);
            m_btnReturnSchoolList.gameObject.SetActive(true);
            Singleton<PostMgr>.GetInst().GetSchoolList(string.Empty,ResolverSchoolList);
            // Runs right after the request is sent and does not depend on the reply; it builds
            // toggles only on the first opening.
            CreateNav();
        }
    }
    void ResolverSchoolList(JsonData json)
    {
        // The reply may arrive later, so items left from any earlier fill are freed first.
        FreeDropdownItems();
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
        // The first entry, named "其他" with ID "0" and an empty first letter, routes to ChooseOhter
        // instead of ItemValueChanged, so it never sets the school.
        dropdownItemInfo.m_strID = "0";
        dropdownItemInfo.m_strName = "其他";
        dropdownItemInfo.m_strFirstChar = string.Empty;
        DropdownItem item = m_DropdownItemsPool.Allocate();
        item.InitDropdownItem(dropdownItemInfo, (string a) =>
        {
            ChangeNav(a);
        }, (info) =>
        {
            ChooseOhter(info);
        }, string.Empty);
        item.transform.SetParent(m_DropdownItemGrid.transform);
        item.transform.localScale = Vector3.one;
        item.transform.localPosition = Vector3.zero;
        item.gameObject.SetActive(true);
        m_DropdownItems.Add(item);
        for (int i = 0; i < count; i++)
        {
            DropdownItemInfo info = new DropdownItemInfo();
            JsonData jsonData = datajson[i];
            info.m_strID = jsonData["Id"].ToString();
            info.m_strName = jsonData["Name"].ToString();
            // Each school carries its own FirstChar from the reply, which links it to the A–Z
            // toggles.
            info.m_strFirstChar = jsonData["FirstChar"].ToString();
            if (m_NavItems.ContainsKey(info.m_strFirstChar))
            {
                // A toggle becomes interactable when at least one school starts with its letter.
                m_NavItems[info.m_strFirstChar].m_Toggle.interactable = true;
            }
            DropdownItem item1 = m_DropdownItemsPool.Allocate();
            item1.InitDropdownItem(info, (string a) =>
            {
                ChangeNav(a);
            }, (info1) =>
            {
                ItemValueChanged(info1);
            }, CurrentSchoolID);
            item1.transform.SetParent(m_DropdownItemGrid.transform);
            item1.transform.localScale = Vector3.one;
            item1.transform.localPosition = Vector3.zero;
            item1.gameObject.SetActive(true);
            
            m_DropdownItems.Add(item1);
        }
        
    }
    /// <summary>
    /// Ends a typed entry after "other": the text becomes the label and school name, and the ID
    /// becomes "-1". The field is then hidden and cleared, and m_ChooseCallback is not run.
    /// </summary>
    void WriteSchoolName()
    {
        m_lbSchoolName.text = m_InputField.text;
        m_strSchoolName = m_InputField.text;
        m_strSchoolID = "-1";
        m_InputField.gameObject.SetActive(false);
        m_InputField.text = string.Empty;
    }

    /// <summary>
    /// Closes and frees the list and shows the input field so the user can type a school that is
    /// not in the list.
    /// </summary>
    void ChooseOhter(DropdownItemInfo info)
    {
        m_Dropdown.gameObject.SetActive(false);
        m_btnReturnSchoolList.gameObject.SetActive(false);
        m_InputField.gameObject.SetActive(true);
        FreeDropdownItems();
    }
    /// <summary>
    /// Takes a school's ID and name, updates the label, closes and frees the list, then runs
    /// m_ChooseCallback last.
    /// </summary>
    void ItemValueChanged(DropdownItemInfo info)
    {
        m_strSchoolID = info.m_strID.ToString();
        m_strSchoolName = info.m_strName;
        m_lbSchoolName.text = m_strSchoolName;
        m_Dropdown.gameObject.SetActive(false);
        m_btnReturnSchoolList.gameObject.SetActive(false);
        FreeDropdownItems();
        if (m_ChooseCallback != null)
        {
            m_ChooseCallback();
        }
    }
    /// <summary>
    /// Frees items in reverse and clears the list so the next call starts empty.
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
    /// NavToggle uses this to color its letter: true if any current item's first letter equals key.
    /// The "other" entry's empty first letter never matches a letter.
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
    /// Builds 26 letter toggles once, each calling ChangeShoolItem with its letter and linked back
    /// to this dropdown. The early return keeps later openings from adding duplicate keys.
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
            toggle.InitNavToggle(leftNavToggleInfo, (key) =>
            {
                ChangeShoolItem(key);
            }, this);
            m_NavItems.Add(leftNavToggleInfo.m_strName, toggle);
            NavItems.SetActive(true);
        }
    }
    void ChangeShoolItem(string key)
    {
        // Scans from the top and uses only the first school with the letter; the "other" entry at
        // index 0 counts in both i and count.
        for (int i = 0, count = m_DropdownItems.Count; i < count; i++)
        {
            if (m_DropdownItems[i].m_DropdownItemInfo.m_strFirstChar.CompareTo(key) == 0)
            {
                // Jump to the first school with the letter, as a fraction of the list from the top
                // (1 is the top, 0 the bottom); with 13 or fewer left, go to the bottom (0).
                if (count - i > 13)
                {
                    // Example: first "M" at index 30 of 120 gives 0.75.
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
    /// Codes 65 to 90 give the letters 'A' to 'Z'.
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
