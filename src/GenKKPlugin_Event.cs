using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif
using LitJson;
using System;
using System.Text.RegularExpressions;
public class GenKKPlugin_Event : MonoBehaviour
{
    public GenKKPlugin_Utils.EEvent eventType_;
    public UnityEngine.Object[] args_;
    public void Gen()
    {
        JsonData p = new JsonData();
        p.Add(eventType_.ToString());
        if(eventType_ == GenKKPlugin_Utils.EEvent.ShowOrHideObj)
        {
            JsonData objectPath = new JsonData();
            objectPath.Add("AB包名字");
            objectPath.Add("资源名字");

            JsonData targetName = new JsonData();
            string cIndex = "-1"; string cname = "";
            GenKKPlugin_Utils.LocateCollidersRoot(((GameObject)args_[0]).transform, transform, out cIndex, out cname);
            targetName.Add(cIndex);
            targetName.Add(cname);

            JsonData localTrans = GenKKPlugin_Utils.ToLocalTrans(transform);

            p.Add(objectPath);
            p.Add(targetName);
            p.Add(localTrans);
        }
        Debug.LogError(Regex.Unescape(p.ToJson()));
    }
}
