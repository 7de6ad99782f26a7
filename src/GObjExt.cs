/*
 * Chainable GameObject extensions: each setter changes one property (active state, name, layer or
 * a local transform value) and returns the same object. Calls can therefore be strung together, as
 * in obj.Show().SetPos(p).SetScal(s).
 */
using UnityEngine;
using System;

public static class GObjExt {
    
    public static GameObject Show(this GameObject obj)
    {
        obj.SetActive(true);
        return obj;
    }
    public static GameObject Hide(this GameObject obj)
    {
        obj.SetActive(false);
        return obj;
    }


    public static GameObject ReName(this GameObject obj, string ToName)
    {
        obj.name = ToName;
        return obj;
    }

    /// <summary>
    /// 设置层
    /// </summary>
    /// <param name="selfObj"></param>
    /// <param name="layer"></param>
    /// <returns></returns>
    public static GameObject Layer(this GameObject selfObj, int layer)
    {
        selfObj.layer = layer;
        return selfObj;
    }

    /// <summary>
    /// 结束回调
    /// </summary>
    /// <param name="selfObj"></param>
    /// <param name="callback"></param>
    public static void EndCallback(this GameObject selfObj, Action callback)
    {
        // selfObj is not used; the callback simply runs at once when it is non-null.
        if (null != callback)
        {
            callback();
        }
    }
  

    public static GameObject SetPos(this GameObject selfObj, Vector3 pos)
    {
        // Position, rotation and scale are all local, so they are relative to the parent
        // Transform.
        selfObj.transform.localPosition = pos;
        return selfObj;
    }

    /// <summary>
    /// 设置相对身家的旋转
    /// </summary>
    /// <param name="selfObj"></param>
    /// <param name="rot"></param>
    /// <returns></returns>
    public static GameObject SetRot(this GameObject selfObj, Vector3 rot)
    {
        // The vector is read as Euler angles in degrees, so (0, 90, 0) gives a 90-degree turn
        // about Y.
        selfObj.transform.localRotation = Quaternion.Euler(rot);
        return selfObj;
    }

  
    public static GameObject SetRot(this GameObject selfObj, Quaternion rot)
    {
        selfObj.transform.localRotation = rot;
        return selfObj;
    }

    public static GameObject SetScal(this GameObject selfObj, Vector3 scale)
    {
        selfObj.transform.localScale = scale;
        return selfObj;
    }
}
