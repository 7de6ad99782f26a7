/*
 * Records how long a page is viewed on the server (ViewRecord/StartRecord and EndRecord through
 * PostMgr). StartRecord keeps the id the server gives the record in StartRecordId, for EndRecord.
 */
using System;
using LitJson;

public class DataRecordPoint : Singleton<DataRecordPoint>
{
    public int StartRecordId = -1;

    /// <summary>
    /// The two flags are passed as false by every caller; nothing here reads them.
    /// </summary>
    public void StartRecord(eDataRecordPageType pageType, string name, int relevanceId, bool flag1, bool flag2)
    {
        Singleton<PostMgr>.GetInst().StartRecord(pageType, name, relevanceId, (JsonData json) =>
        {
            if (json != null && int.Parse(json.TryParse("code")) == 0)
            {
                StartRecordId = int.Parse(json["data"].TryParse("Id"));
            }
        });
    }

    public void EndRecord(int id, Action<JsonData> callback)
    {
        Singleton<PostMgr>.GetInst().EndRecord(id, callback);
        if (id == StartRecordId)
        {
            StartRecordId = -1;
        }
    }
}
