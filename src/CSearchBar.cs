/*
 * Runs the search bar. Typing fetches matching knowledge keys and shows them in a drop-down, and
 * Enter or the search button sends the typed text as an event and empties the field. The drop-down
 * reuses a fixed set of SearchItem rows made once in Start; each response hides them all, fills
 * the first rows and sizes the grid to the rows shown. The AR button opens the login panel for a
 * logged-out user and otherwise raises the window-opening and AR events.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using LitJson;
using System.Collections;

public class CSearchBar : MonoBehaviour
{
    public Button m_btnSearch;
    public Button m_btnAR;
    public GameObject m_SearchPointGrid;                        // 下拉列表Grid
    public RectTransform m_SearchGrid;                          // 下拉列表Grid
    public SearchItem m_searchItem;
    public InputField m_SearchInputField;
    
    private string m_strSearchValue;
    private int m_nKeyCount;
    private float m_fSearchItemHeight;                          // 每个item的高度
    /// <summary>
    /// Keeps the grid's starting size from Start; only y changes afterwards, so the width set in
    /// the scene is kept.
    /// </summary>
    private Vector2 m_SearchGridSizeDelta = Vector2.zero;       // 下拉列表Grid 每个item的高度  sizeDelta
    public GameObject m_SearchList;                             // 搜索下拉
    public List<SearchItem> m_SearchItems = new List<SearchItem>();
    public int m_ListSearchItemsCount = 10;
    
    private EventManager m_EventManager;                        //事件管理器

    void Start()
    {
        if (m_EventManager == null)
        {
            m_EventManager = EventManager.instance;
        }
        // Row height is read from the template item that every created row copies. Rows are
        // created only if none were assigned in the scene.
        m_fSearchItemHeight = m_searchItem.gameObject.GetComponent<RectTransform>().rect.height;
        m_SearchGridSizeDelta = m_SearchGrid.sizeDelta;

        if(m_SearchItems.Count <= 0)
        {
            CreateListSearchItems();
        }

        InitButtonEvent();

        // The grid starts empty with zero height.
        UpdateSearchGridsize(0);
    }

    void Update()
    {
        // Enter submits only non-empty text, while the search button submits whatever the field
        // holds.
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            m_strSearchValue = m_SearchInputField.text;
            if(m_strSearchValue.Length > 0)
            {
                //设置图书
                EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(UpdateEvent.UP_TO_PARENT_SETINHOMEPAGE_SEARCHVALUE, m_strSearchValue);
                m_SearchInputField.text = string.Empty;
            }
        }
    }

    private void InitButtonEvent()
    {
        m_SearchInputField.onValueChanged.AddListener(InputChangeValue);
        m_SearchInputField.onEndEdit.AddListener(InputEndValue);

        m_btnSearch.onClick.AddListener(delegate () {
                m_strSearchValue = m_SearchInputField.text;
                //设置图书
                EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(UpdateEvent.UP_TO_PARENT_SETINHOMEPAGE_SEARCHVALUE, m_strSearchValue);
                m_SearchInputField.text = string.Empty;
            }
        );

        m_btnAR.onClick.AddListener(delegate () {
            // A user who is not logged in gets the login panel on the middle layer instead of the
            // AR events.
            if (!CUserInfoManager.instance.m_LoginStatus)
            {
                MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI(WindowsPath.WINDOW_LOGINPANEL, UILAYER.MID);
            }
            else
            {
                EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(UpdateEvent.PREPARE_OPENUIWINDOW, WindowsPath.WINDOW_CARWINDOW);
                EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(UpdateEvent.ARBUTTON_CLICK);
            }
        }
        );
    }

    private void OpenARWidget()
    {
        m_EventManager.getSyncListenEventManager.NotifyListenerHasChange(UpdateEvent.ARBUTTON_CLICK);
    }

    private void InputChangeValue(string value)
    {
        // The callback value is ignored when its length differs from the field's current text. An
        // emptied field hides the list without sending a request.
        if(value.Length != m_SearchInputField.text.Length)
        {
            return;
        }
        Debug.Log(value + " " + value.Length + " " + m_SearchInputField.text);
        if(value.Length <= 0)
        {
            m_SearchList.gameObject.SetActive(false);
        }
        else
        {
            Singleton<PostMgr>.GetInst().GetKnowledgeKeyName(value, 0, 16, ResolverJson);
        }
    }

    private void InputEndValue(string value)
    {
        // The list is hidden 0.1 s after editing ends rather than at once, so a click on a row
        // that ended the edit still lands on a visible row. The coroutine is started by name, so
        // the method must keep the name WaitClose.
        StartCoroutine("WaitClose");
    }

    IEnumerator WaitClose()
    {
        yield return new WaitForSeconds(0.1f);
        m_SearchList.gameObject.SetActive(false);
    }

    private void ResolverJson(JsonData json)
    {
        // Rows are hidden before the code check, so an error response leaves the drop-down empty;
        // the list is shown only when data holds entries.
        ClearSearchGrid();

        int code = int.Parse(json["code"].ToString());

        if (code != 0)
        {
            CDebug.Log("ResolverJson Error!");
            return;
        }

        List<SearchKey> keyinfo = new List<SearchKey>();

        int count = json["data"].Count;
        m_SearchList.gameObject.SetActive(count > 0);

        JsonData data = json["data"];
        for (int i = 0; i < count; i++)
        {
            SearchKey temp = new SearchKey();
            JsonData temp_json = data[i];

            temp.m_Kid = int.Parse(temp_json["kid"].ToString());
            temp.m_strKey = temp_json["name"].ToString();
            temp.m_nBookId = int.Parse(temp_json["bookid"].ToString());
            temp.m_strBookName = temp_json["bookname"].ToString();

            keyinfo.Add(temp);
        }

        UpdateSearchGrid(keyinfo);
    }

    private void CreateListSearchItems()
    {
        for (int i = 0; i < m_ListSearchItemsCount; i++)
        {
            GameObject go = CTools.addUIChild(m_searchItem.gameObject, m_SearchPointGrid.gameObject);
            m_SearchItems.Add(go.GetComponent<SearchItem>());
        }
    }

    public void UpdateSearchGrid(List<SearchKey> keys)
    {
        ClearSearchGrid();

        // Only as many keys as there are rows are shown: 16 keys with 10 rows shows 10, and the
        // rest are dropped.
        m_nKeyCount = Mathf.Min(keys.Count, m_SearchItems.Count);
        for (int i = 0; i < m_nKeyCount; i++)
        {
            // Picking a row empties the field and hides both the list and its rows.
            m_SearchItems[i].InitSearchItem(keys[i], delegate {
                m_SearchInputField.text = string.Empty;
                m_SearchList.gameObject.SetActive(false);
                ClearSearchGrid();
            });

            m_SearchItems[i].gameObject.SetActive(true);
        }

        UpdateSearchGridsize(m_nKeyCount);
    }

    public void ClearSearchGrid()
    {
        // Hides rows by index up to m_ListSearchItemsCount and then resets the grid to zero
        // height.
        for (int i = 0; i < m_ListSearchItemsCount; i++)
        {
            m_SearchItems[i].gameObject.SetActive(false);
        }

        m_nKeyCount = 0;
        UpdateSearchGridsize(0);
    }

    private void UpdateSearchGridsize(int ItemCount)
    {
        // Zero rows give zero height; otherwise the height is rows times item height plus 1, so 3
        // rows of 40 give 121.
        m_SearchGridSizeDelta.y = ItemCount == 0 ? 0 : m_fSearchItemHeight * ItemCount + 1;
        m_SearchGrid.sizeDelta = m_SearchGridSizeDelta;
    }
}
