/*
 * Helpers of the GenKKPlugin_* / GenPhyKKPlugin_* authoring tools: where a part of a knowledge
 * point's model hierarchy lies (which model of the point, by its 1-based order, and the path
 * below it), a part's path as the plug-in finds it at run time, and a local pose as JSON.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class GenKKPlugin_Utils
{
    // The plug-in events an authoring component can describe (GenKKPlugin_Event).
    public enum EEvent
    {
        ShowOrHideObj,
    }

    // root's children are the point's models in order. cIndex is the 1-based order of the model
    // that holds target, cname the path from that model down to target (empty for the model
    // itself). A target outside root keeps cIndex "-1" and cname "".
    public static void LocateCollidersRoot(Transform root, Transform target, out string cIndex, out string cname)
    {
        cIndex = "-1";
        cname = "";
        List<string> names = new List<string>();
        for (Transform t = target; t != null; t = t.parent)
        {
            if (t.parent == root)
            {
                names.Reverse();
                cIndex = (t.GetSiblingIndex() + 1).ToString();
                cname = string.Join("/", names.ToArray());
                return;
            }
            names.Add(RealName(t));
        }
    }

    // The path of model below root ("a/b/c"), names without the "(Clone)" of an instantiated copy,
    // as Transform.Find takes it.
    public static string GetRealModelPath(Transform root, Transform model)
    {
        List<string> names = new List<string>();
        for (Transform t = model; t != null && t != root; t = t.parent)
        {
            names.Add(RealName(t));
        }
        names.Reverse();
        return string.Join("/", names.ToArray());
    }

    // [[px,py,pz],[rx,ry,rz],[sx,sy,sz]] of the local pose, each number to three decimals.
    public static JsonData ToLocalTrans(Transform trans)
    {
        JsonData data = new JsonData();
        data.Add(ToArray(trans.localPosition));
        data.Add(ToArray(trans.localEulerAngles));
        data.Add(ToArray(trans.localScale));
        return data;
    }

    static JsonData ToArray(Vector3 v)
    {
        JsonData arr = new JsonData();
        arr.Add(double.Parse(v.x.ToString("F3")));
        arr.Add(double.Parse(v.y.ToString("F3")));
        arr.Add(double.Parse(v.z.ToString("F3")));
        return arr;
    }

    static string RealName(Transform t)
    {
        return t.name.Replace("(Clone)", "");
    }
}
