/*
 * The identity (job) list of ModifyPanel: when shown it loads the jobs and lists them; a chosen
 * job is raised as 6015 <IDItem>.
 */
using LitJson;
using System.Collections.Generic;

public class IDController : ReuseScroller.BaseController<IDItem>
{
    protected override void OnEnable()
    {
        Singleton<PostMgr>.GetInst().GetJOBList(ResolverJson);
    }

    private void ResolverJson(JsonData jsonData)
    {
        if (jsonData == null || int.Parse(jsonData["code"].ToString()) != 0)
        {
            return;
        }
        JsonData JD_data = jsonData["data"];
        List<IDItem> items = new List<IDItem>();
        for (int i = 0; i < JD_data.Count; i++)
        {
            items.Add(new IDItem(JD_data[i]["SystemName"].ToString(), JD_data[i]["Id"].ToString()));
        }
        CellData = items;
    }
}
