/*
 * Clicking the button on this object requests JSON for the current user's id; the callback parses
 * the string in data.U3DJson as JSON and takes its Base entry.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class TestGetJosn : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        this.gameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            Singleton<PostMgr>.GetInst().GetJsonData(CUserInfoManager.instance.m_CurrKID, ResolverJsonData);
        });
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void ResolverJsonData(JsonData json)
    {
        JsonData uiInfo = JsonMapper.ToObject(json["data"]["U3DJson"].ObjToString())["Base"];
    }
}
