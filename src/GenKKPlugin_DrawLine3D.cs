using System.Collections.Generic;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif
using LitJson;
using System;
using System.Text.RegularExpressions;
public class GenKKPlugin_DrawLine3D : MonoBehaviour
{
    public RuntimePlatform platform_;
    public string AB {
        get { return string.Format("all/{0}/kkplugin_drawline3d", LocalDBMgr.ToPlatformStr(platform_)); }
    }
    public string Asset {
        get {return "KKPlugin_DrawLine3D"; }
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
    [Tooltip("重置动画名称")]
    public string resetAnim = "";
    public Color color_ = new Color(1, 0, 0, 1);
    public float width_ = 0.05f;
    public JsonData DrawColor {
        get {
            JsonData p = new JsonData();
            p.Add(double.Parse((color_.r*255).ToString("F3")));
            p.Add(double.Parse((color_.g*255).ToString("F3")));
            p.Add(double.Parse((color_.b*255).ToString("F3")));
            p.Add(double.Parse((color_.a*255).ToString("F3")));
            return p;
        }
    }
    public double DrawWidth {
        get {
            return double.Parse(width_.ToString("F3"));
        }
    }
    public void Gen()
    {
        JsonData p = new JsonData();
        p["plugin"] = Plugin;
        p["child_Index"] = Index;
        if(resetAnim != string.Empty)
            p["resetAnim"] = resetAnim;

        GenDynamicColliderConf[] gdccs_ = transform.GetComponentsInChildren<GenDynamicColliderConf>(true);
        List<JsonData> colliders = new List<JsonData>();
        for(int i = 0, count = gdccs_.Length; i < count; ++i)
        {
            var gdcc_ = gdccs_[i];
            colliders.Add(gdcc_.Gen());
        }

        JsonData drawColor = DrawColor;
        double drawWidth = DrawWidth;

        JsonData __models = new JsonData();
        __models.SetJsonType(JsonType.Array);
        for(int i = 0, count = colliders.Count; i < count; ++i)
        {
            var collider_ = colliders[i];
            var gdcc_ = gdccs_[i];

            JsonData __model = new JsonData();
            string cIndex = "-1"; string cname = "";
            GenKKPlugin_Utils.LocateCollidersRoot(transform, gdcc_.transform, out cIndex, out cname);
            string cTitle = string.Format("按住笔刷 画出 {0} 的线段", gdccs_[i].name);
            __model.Add(cIndex);
            __model.Add(cname);
            __model.Add(cTitle);
            __model.Add(collider_);
            __model.Add(drawColor);
            __model.Add(drawWidth);
            __models.Add(__model);
        }
        p["models"] = __models;
        
        Debug.LogError(Regex.Unescape(p.ToJson()));
        
        
    }
}
