/*
 * Once enabled, waits one second, then gives the LuaManager on the same object either a script and
 * bundle URLs under the streaming-assets folder or, when runJson is set, a field parsed from
 * jsonStr. On disable it asks XmlFileDB to write asynchronously.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class TestRunLua : MonoBehaviour
{
    [SerializeField]
    public string hotServerHead;
    public string luaPath;
    public string KeyName;
    public GameObject rootGo;
    public List<string> abPathList;
    public bool runJson;
    public string jsonStr = string.Empty;

    void Start()
    {
    }
    void OnEnable()
    {
        StartCoroutine(StartNextF());
    }
    void Update()
    {
    }

    IEnumerator StartNextF()
    {
        yield return new WaitForSeconds(1);
        // The inspector value is replaced here, so every path is taken relative to the
        // streaming-assets folder as a file URI.
        hotServerHead = "file://" + Application.streamingAssetsPath+"/";
        string myuri = hotServerHead + luaPath;
        Debug.Log(myuri);
        List<string> abUrls = new List<string>();
        foreach (var item in abPathList)
        {
            abUrls.Add(hotServerHead + item);
        }
        LuaManager luaManager = this.GetComponent<LuaManager>();

        if (!runJson)
        {
            luaManager.LoadLuaUri(KeyName, myuri, rootGo, hotServerHead, abUrls).AddLoadAssetProgress((float process) =>
            {
                Debug.Log(process);
            });
        }
        else
        {
            LitJson.JsonData jsondata = LitJson.JsonMapper.ToObject(jsonStr);
            // jsonStr must parse as a JSON object holding an appointStrJson entry.
            luaManager.LoadLuaUri(jsondata["appointStrJson"],rootGo);
        }
    }

    void OnDisable()
    {
        XmlFileDB.instance.WriteXmlAsync();
    }
}
