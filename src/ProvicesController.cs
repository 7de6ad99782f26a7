/*
 * Loads the province list each time the scroller is enabled and turns every entry of the reply's
 * "data" array into a ProvinceItem built from its Name and Code. Every cell uses the default size.
 */
using LitJson;
using System.Collections.Generic;

public class ProvicesController : ReuseScroller.BaseController<ProvinceItem>
{
    protected override void Start()
    {
        base.Start();
    }
    protected override float GetCellSize(int index)
    {
        return defaultCellSize;
    }

    protected override void OnEnable()
    {
        // Runs on every enable, so reopening the list fetches the data again.
        Singleton<PostMgr>.GetInst().GetProvince(string.Empty, ResolverJson);
    }

    public void ResolverJson(JsonData jsonData)
    {
        int cnt = jsonData["data"].Count;
        JsonData JD_data = jsonData["data"];
        List<ProvinceItem> items = new List<ProvinceItem>();
        for (int i = 0; i <= cnt - 1; i++)
        {
            JsonData _data = JD_data[i];
            items.Add(new ProvinceItem(_data["Name"].ToString(), _data["Code"].ToString()));
        }
        this.CellData = items;
    }
}
