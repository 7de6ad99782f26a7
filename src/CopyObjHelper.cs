/*
 * Copies an object by creating a new instance of its runtime type and recursively copying every
 * public, non-public and static field.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 复制对象
/// </summary>
public static class CopyObjHelper
{
    public static T DeepCopy<T>(T obj)
    {
        // Strings and value types end the recursion and are returned as they are.
        if (obj is string || obj.GetType().IsValueType) return obj;

        object retval = Activator.CreateInstance(obj.GetType());
        FieldInfo[] fields = obj.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance |
          BindingFlags.Public | BindingFlags.Static);
        foreach (FieldInfo field in fields)
        {
            try { field.SetValue(retval, DeepCopy(field.GetValue(obj))); }
            catch { }
        }
        return (T)retval;
    }
}
