using System.Collections.Generic;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif
using LitJson;
using System;
using System.Text.RegularExpressions;
public class GenKKPlugin_ClickBtnPlayAnim : MonoBehaviour
{
    public RuntimePlatform platform_;
    public string AB {
        get { return string.Format("all/{0}/kkplugin_clickbtnplayanim", LocalDBMgr.ToPlatformStr(platform_)); }
    }
    public string Asset {
        get {return "KKPlugin_ClickBtnPlayAnim"; }
    }
	public JsonData Plugin {
        get {
            JsonData p = new JsonData();
            p.Add(AB);
            p.Add(Asset);
            return p;
        }
    }

    [Tooltip("知识点模型顺序")]
    public int Index = 1;
    [Tooltip("是否播放多个动画")]
    public bool isContinuousAnim = false;
    [Tooltip("点击播放的单个动画")]
    public string clickAnim = "";
    [Tooltip("播放按钮名称")]
    public string playBtnName = "";
    [Tooltip("暂停按钮名称")]
    public string stopBtnName = "";
    [Tooltip("多个动画列表")]
    public List<string> clickAnims = new List<string>();

    public void Gen()
    {
        JsonData p = new JsonData();
        p["plugin"] = Plugin;
        p["child_Index"] = Index;

        if(!isContinuousAnim)
        {
            JsonData models = new JsonData();
            models["clickAnim"] = clickAnim;
            models["playBtnName"] = playBtnName;
            models["stopBtnName"] = stopBtnName;
            p["singleAnimModels"] = models;
        }
        else
        {
            JsonData models = new JsonData();
            JsonData __clickAnims = new JsonData();
            __clickAnims.SetJsonType(JsonType.Array);
            foreach(string clickAnim in clickAnims)
                __clickAnims.Add(clickAnim);
            models["clickAnims"] = __clickAnims;
            p["continuousAnimModels"] = models;
        }

        Debug.LogError(Regex.Unescape(p.ToJson()));
    }


}
