/*
 * Offers a searchable school dropdown. Each edit of the input field requests the school list for
 * m_UseCode and replaces the cached DropdownItemInfo list with the reply. GetSchoolList then takes
 * pooled DropdownItem objects for the names that contain the typed text. Picking an item stores
 * its id and name, shows the name and clears the search. Items always go back to the pool before a
 * new set is taken.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;
using ObjectPoolSystem; 

public class SearchSchool : MonoBehaviour
{
    public InputField searchIF;
    public string searchKey = string.Empty;

    private ObjectPoolSystem.CObjectPoolManager<DropdownItem> m_DropdownItemsPool;

    public DropdownItem m_DropdownItem;

    public GameObject m_Pool;

    public GameObject m_DropdownItemGrid;

    public GameObject m_Dropdown;

    public Text m_schoolText;

    public Text m_Tip;

    public RectTransform contentRect;

    public System.Action m_ChooseCallback;

    private List<DropdownItem> m_DropdownItems = new List<DropdownItem>();

    private List<DropdownItemInfo> m_DropdownItemsinfos = new List<DropdownItemInfo>();

    public string m_strSchoolID = string.Empty;

    public string m_strSchoolName = string.Empty;

    bool isCansearch = true;

    public string m_UseCode = string.Empty;

    void Start()
    {
        m_DropdownItemsPool = new CObjectPoolManager<DropdownItem>();
        m_DropdownItemsPool.InitUIPool(m_DropdownItem, 100, 9999, m_Pool, "DropdownItem");
        m_Dropdown.SetActive(false);

        // The request is sent with the area code only, and the typed text filters the reply
        // locally. Clearing the field only returns the shown items to the pool.
        searchIF.onValueChanged.AddListener((string a) => {
            m_schoolText.text = string.Empty;
            Debug.Log("地区---------------->" + m_UseCode);
            if (searchIF.text.Length > 0)
            {
                Singleton<PostMgr>.GetInst().GetSchoolList(m_UseCode, ResolverJson);
                return;
            }
            FreeDropdownItems();         
        });
    }

    public void WriteSchoolName()
    {
        m_schoolText.text = string.Empty;
        m_Tip.gameObject.SetActive(true);
    }

    /// <summary>
    /// Filters the items already shown by toggling their visibility, rather than rebuilding them
    /// from the cached infos.
    /// </summary>
    private void GetSearchSchoolList(string key)
    {

        m_Dropdown.SetActive(true);
        int length = m_DropdownItems.Count;
        for (int i = 0; i < length; i++)
        {
            if (m_DropdownItems[i].m_lbText.text.Contains(key))
            {
                m_DropdownItems[i].gameObject.SetActive(true);
            }
            else
            {
                m_DropdownItems[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void GetSchoolList()
    {
        // An empty field or a selection in progress hides the dropdown and keeps the cached infos
        // for the next search.
        if (searchIF.text.Length <= 0 || !isCansearch)
        {
            m_Dropdown.gameObject.SetActive(false);
            return;
        }

        FreeDropdownItems();

        string mySchoolID = CUserInfoManager.instance.m_UserInfo.StrSchoolID.ToString();

        int length = m_DropdownItemsinfos.Count;
        for (int i = 0; i < length; i++)
        {

            // This is a plain substring match. For example, typing "一中" shows every school whose
            // name contains it anywhere.
            if (m_DropdownItemsinfos[i].m_strName.Contains(searchIF.text))
            {
                DropdownItem item = m_DropdownItemsPool.Allocate();
                item.InitDropdownItem(m_DropdownItemsinfos[i], HideTip, ItemSelect, mySchoolID);
                item.transform.SetParent(m_DropdownItemGrid.transform);
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = Vector3.zero;
                item.gameObject.SetActive(true);
                m_Dropdown.SetActive(true);
                m_DropdownItems.Add(item);
            }
        }

    }

    void HideTip(string s = "")
    {
        m_Tip.gameObject.SetActive(false);
    }

    private void ResolverJson(JsonData json)
    {

        FreeDropdownItems();
        // The old results are dropped even when the reply turns out to be an error, which leaves
        // an empty dropdown.
        m_DropdownItemsinfos.Clear();

        int code = int.Parse(json["code"].ToString());
        if (code != 0)
        {
            string message = json["msg"].ToString();
            Debug.Log("ResolverSchoolList Error!" + message);
            return;
        }

        int length = json["data"].Count;

        JsonData datas = json["data"];

        for (int i = 0; i < length; i++)
        {
            DropdownItemInfo info = new DropdownItemInfo();
            JsonData data = datas[i];
            info.m_strID = data["Id"].ToString();
            info.m_strName = data["Name"].ToString();
            info.m_strFirstChar = data["FirstChar"].ToString();
            m_DropdownItemsinfos.Add(info);
        }
        GetSchoolList();     
    }

    void ItemSelect(DropdownItemInfo info)
    {
        m_strSchoolID = info.m_strID.ToString();
        m_strSchoolName = info.m_strName;
        // Setting the text to empty raises onValueChanged. With an empty field, that only frees
        // the items, so no new request is sent.
        isCansearch = false;
        searchIF.text = string.Empty;
        m_schoolText.gameObject.SetActive(true);
        m_schoolText.text = m_strSchoolName;
        FreeDropdownItems();
        m_Dropdown.SetActive(false);
        isCansearch = true;
    }

    private void FreeDropdownItems()
    {
        int length = m_DropdownItems.Count;

        if (length > 0)
        {
            // Every tracked item goes back to the pool. The list is then cleared so the same item
            // is never freed twice.
            for (int i = length - 1; i >= 0; i--)
            {
                m_DropdownItemsPool.Free(m_DropdownItems[i]);
            }
        }

        m_DropdownItems.Clear();
    }
}
