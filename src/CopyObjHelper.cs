/*
 * Copies an object by creating a new instance of its runtime type and recursively copying every
 * public and non-public instance field; an object met again in the graph gets its one copy.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 复制对象
/// </summary>
public static class CopyObjHelper
{
    public static T DeepCopy<T>(T obj, Dictionary<object, object> copies = null)
    {
        // Strings and value types end the recursion and are returned as they are.
        if (obj is string || obj.GetType().IsValueType) return obj;
        copies = copies ?? new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        if (copies.TryGetValue(obj, out object copy)) return (T)copy;

        object retval = Activator.CreateInstance(obj.GetType());
        copies[obj] = retval;
        FieldInfo[] fields = obj.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance |
          BindingFlags.Public);
        foreach (FieldInfo field in fields)
        {
            try { field.SetValue(retval, DeepCopy(field.GetValue(obj), copies)); }
            catch { }
        }
        return (T)retval;
    }
}
