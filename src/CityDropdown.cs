/*
 * Fills a dropdown with entries fetched by code from GetCities, lets the user pick one or type a
 * name, and stores the result in m_CityName and m_CityCode. Rows come from an object pool created
 * in Start and are tracked in m_DropdownItems. They go back to the pool whenever the list is
 * closed, a choice is made or a new response arrives. The row whose ID matches the user's stored
 * school ID is highlighted when built. A pick invokes m_ChooseCallback after the name and code are
 * stored, but a typed name does not.
 */
using Common;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 菜单
/// </summary>
public class CityDropdown : MonoBehaviour
{
    public Button m_btnOpenSchoolList;//打开学校列表
    public Button m_btnReturnSchoolList;//返回学校列表

    public Text m_lbSchoolName;
    
    public GameObject m_Dropdown;//整个菜单
    public Scrollbar m_Scrollbar; //滚动条

    public InputField m_InputField;//输入框

    private ObjectPoolSystem.CObjectPoolManager<DropdownItem> m_DropdownItemsPool;

    //nav title
    public Toggle m_NavLettersItem;//Toggle
    public GameObject m_NavGroup;
    /// <summary>
    /// Maps a letter to its navigation toggle; lookups for a letter that has no toggle are skipped.
    /// </summary>
    private Dictionary<string, NavToggle> m_NavItems = new Dictionary<string, NavToggle>();
    

    //NAV dropdown list
    public DropdownItem m_DropdownItem;//菜单item预制体
    public GameObject m_DropdownItemGrid;//菜单GRID
    private List<DropdownItem> m_DropdownItems = new List<DropdownItem>();//菜单Item
    public GameObject m_Pool;
    public System.Action m_ChooseCallback;
    public string m_CityName = string.Empty;//城市名称
    /// <summary>
    /// "-1" marks a value that matches no list entry. It is the initial value and is written again
    /// when a name is typed by hand.
    /// </summary>
    public string m_CityCode = "-1";//城市编号
    /// <summary>
    /// Sent to GetCities when the open button is clicked; it is read at click time, so it can be
    /// set after Start.
    /// </summary>
    public string code;//搜索学校的编号code
    void Start()
    {

        m_DropdownItemsPool = new ObjectPoolSystem.CObjectPoolManager<DropdownItem>();
        
        // The pool must exist before any response is parsed, since ResolverSchoolList allocates
        // rows from it.
        m_DropdownItemsPool.InitUIPool(m_DropdownItem, 10, 9999, m_Pool, "DropdownItem");

        m_btnOpenSchoolList.onClick.AddListener(()=> {
            InitProvinceDropdown(code);
        });
        m_btnReturnSchoolList.onClick.AddListener(()=> {
            FreeDropdownItems();
            m_Dropdown.gameObject.SetActive(false);
            m_btnReturnSchoolList.gameObject.SetActive(false);
        });
        m_InputField.onEndEdit.AddListener(_ => {
            WriteSchoolName();
        });
    }

    /// <summary>
    /// 加载学校列表
    /// </summary>
    public void InitProvinceDropdown(string mcode)
    {
        // Guarded by the dropdown's active state, so clicking while the dropdown is open sends no
        // second request.
        if (m_Dropdown.activeSelf==false)
        {
            m_Dropdown.gameObject.SetActive(true);
            m_btnReturnSchoolList.gameObject.SetActive(true);
            Singleton<PostMgr>.GetInst().GetCities(mcode, ResolverSchoolList);
        }
    }

    //解析学校列表json
    private void ResolverSchoolList(JsonData json)
    {
        // Rows from an earlier response go back to the pool first, so even an error response
        // leaves the list empty.
        FreeDropdownItems();
        int code = int.Parse(json["code"].ToString());
        if (code != 0)
        {
            string msg = json["msg"].ToString();
            Debug.Log("ResolverSchoolList Error!" + msg);
            return;
        }
        int l = json["data"].Count;
        JsonData data = json["data"];
        DropdownItemInfo info_ = new DropdownItemInfo();
        // Passed to each row as the ID to highlight. A row whose Code equals it is drawn
        // highlighted and reports its first letter to ChangeNav.
        string sid = CUserInfoManager.instance.m_UserInfo.StrSchoolID.ToString();

        for (int i = 0; i < l; i++)
        {
            DropdownItemInfo info = new DropdownItemInfo();
            JsonData item = data[i];
            info.m_strID = item["Code"].ToString();
            info.m_strName = item["Name"].ToString();
            // Enables the letter toggle for this entry's first letter, if a toggle for that letter
            // exists.
            if (m_NavItems.ContainsKey(info.m_strFirstChar))
            {
                m_NavItems[info.m_strFirstChar].m_Toggle.interactable = true;
            }


            DropdownItem item_ = m_DropdownItemsPool.Allocate();
            item_.InitDropdownItem(info, ChangeNav, ItemValueChanged, sid);
            // After reparenting, scale and local position are reset so the grid lays the row out,
            // instead of keeping values left from its last use.
            item_.transform.SetParent(m_DropdownItemGrid.transform);
            item_.transform.localScale = Vector3.one;
            item_.transform.localPosition = Vector3.zero;
            item_.gameObject.SetActive(true);
            m_DropdownItems.Add(item_);
        }
    }
    /// <summary>
    /// 学校名字
    /// </summary>
    private void WriteSchoolName()
    {
        //输入框内容显示到区信息栏
        m_lbSchoolName.text = m_InputField.text;
        // Hand-typed text replaces the name, and the code goes back to "-1" because it matches no
        // list entry; m_ChooseCallback is not called here.
        m_CityName = m_InputField.text;
        m_CityCode = "-1";
        m_InputField.gameObject.SetActive(false);
        m_InputField.text = string.Empty;


    }
    private void ChooseOhter(DropdownItemInfo info)
    {
        m_Dropdown.gameObject.SetActive(false);
        m_btnReturnSchoolList.gameObject.SetActive(false);
        m_InputField.gameObject.SetActive(true);
        FreeDropdownItems();
    }
    private void ItemValueChanged(DropdownItemInfo info)
    {
        // The name and code are stored and the list is closed before the callback runs, so the
        // callback sees the new values.
        m_CityCode = info.m_strID.ToString();
        m_CityName = info.m_strName;
        m_lbSchoolName.text = m_CityName;
        m_Dropdown.gameObject.SetActive(false);
        m_btnReturnSchoolList.gameObject.SetActive(false);
        FreeDropdownItems();
        if (m_ChooseCallback != null)
        {
            m_ChooseCallback();
        }
    }
    /// <summary>
    /// 清除学校列表
    /// </summary>
    private void FreeDropdownItems()
    {
        int l = m_DropdownItems.Count;
        if (l > 0)
        {
            // Each tracked row is returned to the pool and then the tracking list is cleared, so
            // no row is freed twice on the next call.
            for (int i = l - 1; i >= 0; i--)
            {
                m_DropdownItemsPool.Free(m_DropdownItems[i]);
            }
        }
        m_DropdownItems.Clear();
    }

    /// <summary>
    /// 判断当前首字母指向位置是否具有数据
    /// </summary>
    public bool IsHaveSchoolInfo(string key)
    {
        // A linear scan that returns on the first row with that first letter; an empty list gives
        // false.
        int length = m_DropdownItems.Count;
        for (int i = 0; i < length; i++)
        {
            if (m_DropdownItems[i].m_DropdownItemInfo.m_strFirstChar.CompareTo(key) == 0)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 点中某个菜单后更改对应的导航条
    /// </summary>
    private void ChangeNav(string firstChar)
    {
        // A letter with no toggle is ignored rather than causing a lookup failure.
        if (m_NavItems.ContainsKey(firstChar))
        {
            m_NavItems[firstChar].m_Toggle.isOn = true;
        }
    }

    /// <summary>
    /// 生成学校菜单NAV 首字母
    /// </summary>
    private void CreateNav()
    {
        if (m_NavItems.Count > 0)
        {
            return;
        }
        List<string> list = GetLetters();
        int l = list.Count;
        for (int i = 0; i < l; i++)
        {
            GameObject go = CTools.addUIChild(m_NavLettersItem.gameObject, m_NavGroup);
            LeftNavToggleInfo info = new LeftNavToggleInfo();
            info.m_strName = list[i];
            info.m_strID = i.ToString();
            NavToggle item = go.GetComponent<NavToggle>();
            m_NavItems.Add(info.m_strName, item);
            go.SetActive(true);
        }
    }

    /// <summary>
    /// 改变学校列表当前位置
    /// </summary>
    private void ChangeShoolItem(string key)
    {
        int length = m_DropdownItems.Count;
        for (int i = 0; i < length; i++)
        {
            if (m_DropdownItems[i].m_DropdownItemInfo.m_strFirstChar.CompareTo(key) == 0)
            {
                // A row is scrolled to only if more than 13 rows follow it. Otherwise the value is
                // 0, the bottom. For example, a match at 20 of 100 rows gives 0.8 (1 is the top).
                if (length - i > 13)
                {
                    m_Scrollbar.value = (1f - i * 1.0f / length);
                }
                else
                {
                    m_Scrollbar.value = 0;
                }
                Debug.Log(i);
                break;
            }
        }
    }

    /// <summary>
    /// 导航条首字母
    /// </summary>
    /// <returns></returns>
    public List<string> GetLetters()
    {

        List<string> letters = new List<string>();
        // Builds 26 strings, "A" through "Z", from the character codes in order.
        for (int i = 'A'; i <= 'Z'; i++)
        {
            letters.Add(((char)i).ToString());
        }
        return letters;
    }
}
