/*
 * Shows a job list fetched from the server and records the user's pick. Opening frees old items
 * and asks PostMgr for the list. ResolverJobList fills pooled items from the reply and starts
 * SetDropdownRect to size the panel to them. A pick goes through ItemValueChanged, which stores
 * the job ID, name and teacher flag, closes the list, runs m_ChooseCallback and then posts a
 * user-info reset event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using LitJson;

public class JobDropdown : MonoBehaviour
{
    public GameObject m_Pool;
    public GameObject m_Dropdown;
    public DropdownItem m_DropdownItem;
    public GameObject m_DropdownItemGrid;
    ObjectPoolSystem.CObjectPoolManager<DropdownItem> m_DropdownItemsPool;
    public Button m_btnOpenJobList;
    public Button m_btnCloseJobList;

    public bool m_isTeacher = false;
    public Text m_lbNameText;
    public System.Action m_ChooseCallback;
    List<DropdownItem> m_DropdownItems = new List<DropdownItem>();
    public string m_JobID = string.Empty;
    public string m_JobName = string.Empty;
    void Start()
    {
        m_DropdownItemsPool = new ObjectPoolSystem.CObjectPoolManager<DropdownItem>();
        m_DropdownItemsPool.InitUIPool(m_DropdownItem, 3, 25, m_Pool, "DropdownItem");
        m_btnOpenJobList.onClick.AddListener(() =>
        {
            InitDropdown();
        });
        m_btnCloseJobList.onClick.AddListener(()=>{
            Debug.Log("m_btnCloseJobList");
            FreeDropdownItems();
            m_Dropdown.gameObject.SetActive(false);
            m_btnCloseJobList.gameObject.SetActive(false);
        });
    }

    public void InitDropdown()
    {
        // Only when closed, so repeated clicks do not send repeated requests.
        if (!m_Dropdown.activeSelf)
        {
            FreeDropdownItems();
            m_Dropdown.gameObject.SetActive(true);
            m_btnCloseJobList.gameObject.SetActive(true);
            Singleton<PostMgr>.GetInst().GetJOBList(ResolverJobList);
        }
    }
    void ResolverTest(JsonData json)
    {

    }
    void ResolverJobList(JsonData json)
    {
        // Cleared again here because the reply arrives later, so a second reply cannot add to
        // items already shown.
        FreeDropdownItems();
        // A non-zero code is an error: its msg is logged and no items are built.
        int code = int.Parse(json["code"].ToString());
        if (code != 0)
        {
            string msg = json["msg"].ToString();
            Debug.Log("ResolverJobList Error!" + msg);
            return;
        }
        int count = json["data"].Count;
        JsonData datajson = json["data"];
        string CurrentJobID = CUserInfoManager.instance.m_UserInfo.StrJobID.ToString();
        for (int i = 0; i < count; i++)
        {
            DropdownItemInfo dropdownItemInfo = new DropdownItemInfo();
            JsonData jsonData = datajson[i];
            dropdownItemInfo.m_strID = jsonData["Id"].ToString();
            dropdownItemInfo.m_strName = jsonData["SystemName"].ToString();
            // bool.Parse accepts only true or false text, ignoring case, and throws on anything
            // else.
            dropdownItemInfo.m_isTeacher = bool.Parse(jsonData["IsTeacher"].ToString());
            DropdownItem item = m_DropdownItemsPool.Allocate();
            item.transform.SetParent(m_DropdownItemGrid.transform);
            item.InitDropdownItem(dropdownItemInfo, (info) =>
            {
                ItemValueChanged(info);
            }, CurrentJobID);
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
            item.gameObject.SetActive(true);
            m_DropdownItems.Add(item);
        }
        // Started by name, so renaming SetDropdownRect would leave this call without a target.
        StartCoroutine("SetDropdownRect");
    }
    /// <summary>
    /// Waits for the end of the frame so layout has sized the grid, then makes the panel the grid
    /// size plus 2 wide and 4 high; for example, 300 by 200 becomes 302 by 204.
    /// </summary>
    public IEnumerator SetDropdownRect()
    {
        yield return new WaitForEndOfFrame();
        if (m_Dropdown.GetComponent<RectTransform>() != null)
        {
            RectTransform trans = m_Dropdown.GetComponent<RectTransform>();
            Vector2 vec2 = m_DropdownItemGrid.GetComponent<RectTransform>().sizeDelta;
            vec2.y += 4;
            vec2.x += 2;
            trans.sizeDelta = vec2;

        }
    }

    void ItemValueChanged(DropdownItemInfo info)
    {
        m_JobID = info.m_strID.ToString();
        m_JobName = info.m_strName;
        m_isTeacher = info.m_isTeacher;
        m_lbNameText.text = m_JobName;
        m_Dropdown.gameObject.SetActive(false);
        m_btnCloseJobList.gameObject.SetActive(false);
        FreeDropdownItems();
        // Re-enables the open button. The event below is sent after the callback, so the callback
        // sees the new job before listeners reset user info.
        m_btnOpenJobList.interactable = true;
        if (m_ChooseCallback != null)
        {
            m_ChooseCallback();
        }
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange((int)CListenerID.LID__RESET_USER_INFO__);
    }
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
}
