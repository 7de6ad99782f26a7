using System.Collections.Generic;
using UnityEngine;
using System.Linq;
#if UNITY_EDITOR
using UnityEditor;
#endif
using LitJson;
using System;
using System.Text.RegularExpressions;
public class GenKKPlugin_ClickModel : MonoBehaviour
{
    [Tooltip("是否自动生成碰撞体")]
    public bool isAutoCollider = false;
    public RuntimePlatform platform_;
    public string AB {
        get { return string.Format("all/{0}/kkplugin_clickmodel", LocalDBMgr.ToPlatformStr(platform_)); }
    }
    public string Asset {
        get {return "KKPlugin_ClickModel"; }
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

    public List<Models_AutoColliderConf_> models_AutoColliderConfs = new List<Models_AutoColliderConf_>()
    {
        new Models_AutoColliderConf_()
    };
    public void Gen()
    {
        JsonData p = new JsonData();
        p["plugin"] = Plugin;
        p["name"] = Name;

        JsonData __models = new JsonData();
        if(isAutoCollider)
        {
            __models.SetJsonType(JsonType.Array);
            for(int i = 0; i < models_AutoColliderConfs.Count; i++)
            {
                JsonData __model = new JsonData();
                __model.SetJsonType(JsonType.Array);
                if(models_AutoColliderConfs[i].isIntOrStr)
                    __model.Add(models_AutoColliderConfs[i].Index);
                else
                    __model.Add(models_AutoColliderConfs[i].IndexStr);
                __model.Add(models_AutoColliderConfs[i].GenObjName);
                __model.Add(models_AutoColliderConfs[i].Titel);

                JsonData __colliderData = new JsonData();
                __colliderData.SetJsonType(JsonType.Array);
                __colliderData.Add(models_AutoColliderConfs[i].Angle);
                __colliderData.Add(models_AutoColliderConfs[i].OffsetAngle); 
                __colliderData.Add(double.Parse(models_AutoColliderConfs[i].radius.ToString("F3")));
                JsonData __scale = new JsonData();
                __scale.SetJsonType(JsonType.Array);
                __scale.Add(double.Parse(models_AutoColliderConfs[i].Scale.x.ToString("F3")));
                __scale.Add(double.Parse(models_AutoColliderConfs[i].Scale.y.ToString("F3")));
                __scale.Add(double.Parse(models_AutoColliderConfs[i].Scale.z.ToString("F3")));
                __colliderData.Add(__scale);
                JsonData __transNrot = new JsonData();
                __transNrot.SetJsonType(JsonType.Array);

                JsonData __position = new JsonData();
                __position.SetJsonType(JsonType.Array);
                __position.Add(double.Parse(models_AutoColliderConfs[i].p_TransPo.x.ToString("F3")));
                __position.Add(double.Parse(models_AutoColliderConfs[i].p_TransPo.y.ToString("F3")));
                __position.Add(double.Parse(models_AutoColliderConfs[i].p_TransPo.z.ToString("F3")));
                __transNrot.Add(__position);

                JsonData __rotation = new JsonData();
                __rotation.SetJsonType(JsonType.Array);
                __rotation.Add(double.Parse(models_AutoColliderConfs[i].p_TransRo.x.ToString("F3")));
                __rotation.Add(double.Parse(models_AutoColliderConfs[i].p_TransRo.y.ToString("F3")));
                __rotation.Add(double.Parse(models_AutoColliderConfs[i].p_TransRo.z.ToString("F3")));
                __transNrot.Add(__rotation);

                __colliderData.Add(__transNrot);

                __model.Add(__colliderData);
                __models.Add(__model);

            }
        }
        else
        {
            __models.SetJsonType(JsonType.Array);
            GenDynamicColliderConf[] gdccs_ = transform.GetComponentsInChildren<GenDynamicColliderConf>(true);
            List<JsonData> colliders = new List<JsonData>();
            for(int i = 0, count = gdccs_.Length; i < count; ++i)
            {
                var gdcc_ = gdccs_[i];
                colliders.Add(gdcc_.Gen());
            }

            for(int i = 0, count = colliders.Count; i < count; ++i)
            {
                var collider_ = colliders[i];
                var gdcc_ = gdccs_[i];

                JsonData __model = new JsonData();
                string cIndex = "-1"; string cname = "";
                GenKKPlugin_Utils.LocateCollidersRoot(transform, gdcc_.transform, out cIndex, out cname);

                string cTitle = string.Format("找到 {0} 并点击", gdccs_[i].name);

                __model.Add(cIndex);
                __model.Add(cname);
                __model.Add(cTitle);
                __model.Add(collider_);
                __models.Add(__model);
            }
        }
        p["models"] = __models;

        Debug.LogError(Regex.Unescape(p.ToJson()));
        
        
    }
}
