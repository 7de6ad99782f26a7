/*
 * Holds a searchable school list for the scroller. InitController stores the search key and
 * requests the schools for pCode. ResolverJson rebuilds the full list and calls GetResult, which
 * keeps only the names containing the key. SchoolCell raises event 6013 with the clicked item, and
 * a listener elsewhere uses it to pick the school.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public struct SchoolItem
{
    public string name;
    public string code;

    public SchoolItem(string _name, string _code)
    {
        name = _name;
        code = _code;
    }
};

public class SchoolCell : ReuseScroller.BaseCell<SchoolItem>
{
    public UnityEngine.UI.Text label;

    public Button button;

    public override void UpdateContent(SchoolItem item)
    {
        label.text = item.name;
        // Listeners are cleared first because a reused cell gets new content many times.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() =>
        {
            EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(6013, item);
        });
    }
}

public class SchoolController : ReuseScroller.BaseController<SchoolItem>
{
    /// <summary>
    /// City code for the school request. It is set by the city picker, and an empty value falls
    /// back to the user's stored city code.
    /// </summary>
    public string pCode = string.Empty;

    public string m_sKey = string.Empty;

    private List<SchoolItem> items = new List<SchoolItem>();

    private List<SchoolItem> itemResult = new List<SchoolItem>();

    protected override void Start()
    {
        base.Start();
    }

    protected override float GetCellSize(int index)
    {
        return defaultCellSize;
    }

    /// <summary>
    /// Empty, so enabling the controller sends no request; data loads only through InitController.
    /// </summary>
    protected override void OnEnable()
    {
    }

    private void GetData()
    {
        if (pCode.Length <= 0)
        {
            pCode = CUserInfoManager.instance.m_UserInfo.m_strCityCdoe;
        }
        Singleton<PostMgr>.GetInst().GetSchoolList(pCode, ResolverJson);
    }

    private void ResolverJson(JsonData jsonData)
    {
        items.Clear();
        itemResult.Clear();
        int cnt = jsonData["data"].Count;
        JsonData JD_data = jsonData["data"];
        for (int i = 0; i <= cnt - 1; i++)
        {
            JsonData _data = JD_data[i];
            items.Add(new SchoolItem(_data["Name"].ToString(), _data["Id"].ToString()));
        }
        GetResult(m_sKey);
    }

    public void InitController(string s)
    {
        // The key is trimmed, but the fetch test uses the untrimmed text. Example: "  " passes the
        // test, the key becomes "", and every school matches.
        m_sKey = s.Trim();
        CellData.Clear();
        if (s.Length > 0)
        {
            GetData();
        }
    }

    private void GetResult(string s)
    {
        // Case-sensitive substring match against the key, in server order.
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].name.Contains(s))
            {
                itemResult.Add(items[i]);
            }
        }
        CellData = itemResult;

        // With no matches the list hides itself.
        if (itemResult.Count <= 0)
        {
            this.gameObject.SetActive(false);
            return;
        }
    }

}
