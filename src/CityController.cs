/*
 * The city list of ModifyPanel: when shown it loads the cities of the chosen province (pCode, else
 * the user's own province) and lists them; a chosen city is raised as 6012 <CityItem>.
 */
using LitJson;
using System.Collections.Generic;

public class CityController : ReuseScroller.BaseController<CityItem>
{
    public string pCode = string.Empty;

    protected override void OnEnable()
    {
        if (pCode.Length <= 0)
        {
            pCode = CUserInfoManager.instance.m_UserInfo.m_strPCdoe;
        }
        Singleton<PostMgr>.GetInst().GetCities(pCode, ResolverJson);
    }

    private void ResolverJson(JsonData jsonData)
    {
        if (jsonData == null || int.Parse(jsonData["code"].ToString()) != 0)
        {
            return;
        }
        JsonData JD_data = jsonData["data"];
        List<CityItem> items = new List<CityItem>();
        for (int i = 0; i < JD_data.Count; i++)
        {
            items.Add(new CityItem(JD_data[i]["Name"].ToString(), JD_data[i]["Code"].ToString()));
        }
        CellData = items;
    }
}
