using System.Collections.Generic;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif
using LitJson;
using System.Text.RegularExpressions;
public class GenKKPlugin_Drag2DTo3D_CreateColliderAsChild : MonoBehaviour
{
    public RuntimePlatform platform_;
    public string AB {
        get { return string.Format("all/{0}/kkplugin_drag2dto3d_createcollideraschild", LocalDBMgr.ToPlatformStr(platform_)); }
    }
    public string Asset {
        get {return "KKPlugin_Drag2DTo3D_CreateColliderAsChild"; }
    }
	public JsonData Plugin {
        get {
            JsonData p = new JsonData();
            p.Add(AB);
            p.Add(Asset);
            return p;
        }
    }

    public string Name {
        get {return "插件名字"; }
    }
    public string TaskName
    {
        get { return "任务名字"; }
    }
    public string CheckBlockVisible = "true";
    public string SuccessHide = "false";

    public void Gen()
    {
        JsonData p = new JsonData();
        p["plugin"] = Plugin;
        p["name"] = Name;
        p["taskName"] = TaskName;
        p["checkBlockVisible"] = CheckBlockVisible;
        p["successHide"] = SuccessHide;

        GenDynamicColliderConf[] gdccs_ = transform.GetComponentsInChildren<GenDynamicColliderConf>(true);
        List<JsonData> colliders = new List<JsonData>();
        for(int i = 0, count = gdccs_.Length; i < count; ++i)
        {
            var gdcc_ = gdccs_[i];
            colliders.Add(gdcc_.Gen());
        }

        JsonData __models = new JsonData();
        __models.SetJsonType(JsonType.Array);
        for(int i = 0, count = colliders.Count; i < count; ++i)
        {
            var collider_ = colliders[i];
            var gdcc_ = gdccs_[i];

            JsonData __model = new JsonData();
            string cIndex = "-1"; string cname = "";
            GenKKPlugin_Utils.LocateCollidersRoot(transform, gdcc_.transform, out cIndex, out cname);
            string cTitle = string.Format("{0}", gdccs_[i].name);
            __model.Add(cIndex);
            __model.Add(cname);
            __model.Add(cTitle);
            __model.Add(collider_);
            __models.Add(__model);
        }
        p["models"] = __models;

        Debug.LogError(Regex.Unescape(p.ToJson()));
        
        
    }

}
