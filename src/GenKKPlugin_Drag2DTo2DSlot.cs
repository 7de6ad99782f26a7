using System.Collections.Generic;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif
using LitJson;
using System;
using System.Text.RegularExpressions;
public class GenKKPlugin_Drag2DTo2DSlot : MonoBehaviour
{
    public RuntimePlatform platform_;
    public string AB {
        get { return string.Format("all/{0}/kkplugin_drag2dto2dslot", LocalDBMgr.ToPlatformStr(platform_)); }
    }
    public string Asset {
        get {return "KKPlugin_Drag2DTo2DSlot"; }
    }
	public JsonData Plugin {
        get {
            JsonData p = new JsonData();
            p.Add(AB);
            p.Add(Asset);
            return p;
        }
    }

    public string Name = "插件名字";
    public string TaskName = "任务名字";
    public string CheckBlockVisible = "true";
    public List<string> slots_;

    [System.Serializable]
    public class DragableArgs
    {
        public string slot_;
        public string dragables_;
    }
    [SerializeField]
    public List<DragableArgs> dragables_;

    public void Gen()
    {
        JsonData p = new JsonData();
        p["plugin"] = Plugin;
        p["name"] = Name;
        p["taskName"] = TaskName;
        p["checkBlockVisible"] = CheckBlockVisible;

        JsonData __slots = new JsonData();
        __slots.SetJsonType(JsonType.Array);
        foreach(var slot in slots_)
        {
            __slots.Add(slot);
        }
        p["slots"] = __slots;

        JsonData __dragables = new JsonData();
        __dragables.SetJsonType(JsonType.Array);
        foreach(var dragable in dragables_)
        {
            JsonData __dragable = new JsonData();
            __dragable.SetJsonType(JsonType.Array);
            __dragable.Add(dragable.slot_);
            __dragable.Add(dragable.dragables_);
            __dragables.Add(__dragable);
        }
        p["dragables"] = __dragables;
        Debug.LogError(Regex.Unescape(p.ToJson()));
        
        
    }
}
