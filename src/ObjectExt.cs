/*
 * Adds FindAChild to Transform. It tries Find on the direct children, then searches each child's
 * subtree depth-first in index order, returning the first match or null.
 */
using UnityEngine;



public static class  ObjectExt
{
    /// <summary>
    /// The object's text, or defaultValue when it is null.
    /// </summary>
    public static string ObjToString(this object source, string defaultValue = "")
    {
        return source == null ? defaultValue : source.ToString();
    }


    public static Transform FindAChild(this Transform parentTF, string childName)
    {
        //找父对象中子对象----1直接找:第一层
        Transform tf = parentTF.Find(childName);
        if (tf != null) return tf;

        //2间接找:第N层-----------遍历自己的下一层的transform
        for (int i = 0; i < parentTF.childCount; i++)
        {
            Transform trans = parentTF.GetChild(i);
            tf = trans.FindAChild(childName);
            if (tf != null) return tf;
        }
        return null;
    }
}
