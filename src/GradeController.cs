/*
 * The grade list of ModifyPanel: when shown it loads the grades (Common/GetGradeAll) and lists them;
 * a chosen grade is raised as 6014 <GradeSItem> by its GradeCell.
 */
using LitJson;
using System.Collections.Generic;

public class GradeController : ReuseScroller.BaseController<GradeSItem>
{
    protected override void OnEnable()
    {
        Singleton<PostMgr>.GetInst().GetGrade(ResolverJson);
    }

    private void ResolverJson(JsonData jsonData)
    {
        if (jsonData == null || int.Parse(jsonData["code"].ToString()) != 0)
        {
            return;
        }
        JsonData JD_data = jsonData["data"];
        List<GradeSItem> items = new List<GradeSItem>();
        for (int i = 0; i < JD_data.Count; i++)
        {
            items.Add(new GradeSItem(JD_data[i]["Name"].ToString(), JD_data[i]["Id"].ToString()));
        }
        CellData = items;
    }
}
