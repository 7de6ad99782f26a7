/*
 * Finds a descendant Transform by name. Find is tried on the direct children first, then each
 * child subtree is searched depth-first in index order, and the first match wins. The generic form
 * returns that Transform's component of type T, or null when there is no match or the match lacks
 * the component.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// 对Transform的Find方法进行拓展 可以找子对象的子对象
/// </summary>
public static class FindHelper
{
    

    public static Transform FindChild(Transform trans, string goName)
    {
        Transform childTrans = trans.Find(goName);
        if (childTrans != null)
        {
            return childTrans;
        }
        Transform go = null;

        for (int i = 0; i < trans.childCount; i++)
        {
            childTrans = trans.GetChild(i);
            go = FindChild(childTrans, goName);
            if (go != null)
            {
                return go;
            }
        }
        return null;
    }

    public static T FindChild<T>(Transform trans, string goName) where T : UnityEngine.Object
    {
        Transform childTrans = trans.Find(goName);
        if (childTrans != null)
        {
            return childTrans.GetComponent<T>();
        }
        Transform go = null;
       
        for (int i = 0; i < trans.childCount; i++)
        {
            childTrans = trans.GetChild(i);
            // Deeper levels use the non-generic search.
            go = FindChild(childTrans, goName);
            if (go != null)
            {
                return go.GetComponent<T>();
            }
        }
        return null;
    }

}
