/*
 * Lists the screen's distinct resolutions in a pooled dropdown and stores the chosen width and
 * height as strings in m_StrWidth and m_StrHeight. Start trims the resolution list, sets up the
 * item pool and wires the buttons and input field. InitProvinceDropdown fills the list when it is
 * hidden; picking an item in ItemValueChanged sets the label and the fields, returns every item to
 * the pool and then calls m_ChooseCallback. Text typed into the input field sets the width
 * instead, with height "-1".
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using ObjectPoolSystem;

public class ScreenDropdown : MonoBehaviour {
    /// <summary>
    /// Width and height of the last choice, as text.
    /// </summary>
    public string m_StrWidth = string.Empty;
    public string m_StrHeight = string.Empty;
    private Dictionary<string, NavToggle> m_NavItems = new Dictionary<string, NavToggle>();
    /// <summary>
    /// Every item here must come from m_DropdownItemsPool, since FreeDropdownItems hands each one
    /// back to it.
    /// </summary>
    private List<DropdownItem> m_DropdownItems = new List<DropdownItem>();
    private List<DropdownItemInfo> DropdownItemInfos = new List<DropdownItemInfo>();

    public Button m_btnOpenRPList;
    public Button m_btnReturnSchoolList;
    public Text m_lbSchoolName;

    public GameObject m_Dropdown;
    public Scrollbar m_Scrollbar;
    public InputField m_InputField;
    CObjectPoolManager<DropdownItem> m_DropdownItemsPool;
    public Toggle m_NavLettersItem;

    public GameObject m_NavGroup;
    public DropdownItem m_DropdownItem;
    public GameObject m_DropdownItemGrid;
    public GameObject m_Pool;

    public Action m_ChooseCallback;


    private Resolution[] resolutions;
    List<Resolution> litemp;
    /// <summary>
    /// Keeps the first resolution for each distinct text before '@', so "1920 x 1080 @ 60Hz" and
    /// "1920 x 1080 @ 144Hz" share one entry; input order is kept.
    /// </summary>
    public Resolution[] GetString(Resolution[] values) {


        List<Resolution> num = new List<Resolution>();

        List<string> litrmparr = new List<string>();
        for (int i = 0; i < values.Length; i++) {
            int start = values[i].ToString().IndexOf('@');
            string strstart = values[i].ToString().Substring(0, start);
            if (!litrmparr.Contains(strstart)) {
                litrmparr.Add(strstart);
                if (litrmparr.Contains(strstart)) {
                    num.Add(values[i]);
                }
            }
        }
            return num.ToArray(); 
    }



    void Start() {
        resolutions = Screen.resolutions;

        resolutions= GetString(resolutions);
        // Only the last entry is changed, its height reduced by 63, e.g. 1080 becomes 1017; with
        // one resolution the loop does not run.
        for (int i = resolutions.Length - 1; i > 0; i--) {
            if (i == resolutions.Length - 1) {

                resolutions[i].height = resolutions[i].height - 63;
            }
            
        }


        m_DropdownItemsPool = new CObjectPoolManager<DropdownItem>();

        m_DropdownItemsPool.InitUIPool(m_DropdownItem, 10, 50, m_Pool, "DropdownItem"); 

        m_btnOpenRPList.onClick.AddListener(() => {
            InitProvinceDropdown();
        });
        m_btnReturnSchoolList.onClick.AddListener(() => {
            FreeDropdownItems();
            m_Dropdown.gameObject.SetActive(false);
            m_btnReturnSchoolList.gameObject.SetActive(false);


        });
        m_InputField.onEndEdit.AddListener((string a) => {
            WriteSchoolName();
        });
    }

    public void InitProvinceDropdown() {
        // Does nothing while the list is already open.
        if (m_Dropdown.activeSelf == false) {
            m_Dropdown.gameObject.SetActive(true);
            m_btnReturnSchoolList.gameObject.SetActive(true);
            DropdownItemInfos.Clear();
            FreeDropdownItems();

            // Walks backwards, so the list shows resolutions in reverse order; 1920x1017 gives
            // name "1920X1017" and ID "1017".
            for (int i = resolutions.Length - 1; i >= 0; i--) {

                DropdownItemInfos.Add(new DropdownItemInfo(resolutions[i].width + "" + "X" + resolutions[i].height + "", "" + resolutions[i].height));
            }
          ADDItem(DropdownItemInfos);

        }
    }
    private void ADDItem(List<DropdownItemInfo> infos) {

        for (int i = 0; i < infos.Count; i++) {
            DropdownItem item = m_DropdownItemsPool.Allocate();
            item.InitDropdownItem(infos[i], ChangeNav, ItemValueChanged, "");
            // Each pooled item is reparented to the grid and given unit scale and zero position
            // before it is shown.
            item.transform.SetParent(m_DropdownItemGrid.transform);
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            item.gameObject.SetActive(true);
            m_DropdownItems.Add(item);
        }
    }
    void WriteSchoolName() {
        m_lbSchoolName.text = m_InputField.text;
        // The typed text becomes the width unchanged and height is set to "-1"; the field is then
        // hidden and cleared.
        m_StrWidth = m_InputField.text;
        m_StrHeight = "-1";
        
        m_InputField.gameObject.SetActive(false);
        m_InputField.text = string.Empty;
    }

    void ItemValueChanged( DropdownItemInfo info) {
        m_StrHeight = info.m_strID;
        // For "1920X1017", IndexOf('X') is 4, so width is "1920" and height "1017" comes from the
        // ID.
        int end = info.m_strName.IndexOf('X');
        m_StrWidth = info.m_strName.Substring(0, end);
        m_lbSchoolName.text = m_StrWidth + "X" + m_StrHeight + "";
        m_Dropdown.gameObject.SetActive(false);
        m_btnReturnSchoolList.gameObject.SetActive(false);
        CDebug.Log("is select");
        FreeDropdownItems();
        // The callback runs last, after the fields, label and pool are updated.
        if (m_ChooseCallback == null) return;
        m_ChooseCallback();
    }

    //清除
    void FreeDropdownItems() {
        int count = m_DropdownItems.Count;
        if (count > 0) {
            // Returns every tracked item to the pool, then empties the list so no item is freed
            // twice.
            for (int i = count - 1; i >= 0; i--) {
                m_DropdownItemsPool.Free(m_DropdownItems[i]);
            }
        }
        m_DropdownItems.Clear();
    }
    void ChangeNav(string firstChar) {
        // Keys not present in m_NavItems are ignored.
        if (m_NavItems.ContainsKey(firstChar)) {
            m_NavItems[firstChar].m_Toggle.isOn = true;
        }
    }
}


// The rest of NavToggle (NavToggle.cs), which declares m_Toggle.
public partial class NavToggle {
    public int count;
    public float viewportY = 0.0f;
}
