/*
 * Copies an object by creating a new instance of its runtime type (an array is cloned, and a
 * one-dimensional array's elements copied; a type with no parameterless constructor is made
 * without one) and recursively copying every public and non-public instance field; an object met
 * again in the graph gets its one copy.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 复制对象
/// </summary>
public static class CopyObjHelper
{
    public static T DeepCopy<T>(T obj, Dictionary<object, object> copies = null)
    {
        // Nulls, strings and value types end the recursion and are returned as they are.
        if (obj == null || obj is string || obj.GetType().IsValueType) return obj;
        copies = copies ?? new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        if (copies.TryGetValue(obj, out object copy)) return (T)copy;

        Type type = obj.GetType();
        object retval = obj is Array array ? array.Clone()
            : type.GetConstructor(Type.EmptyTypes) == null ? RuntimeHelpers.GetUninitializedObject(type) : Activator.CreateInstance(type);
        copies[obj] = retval;
        if (retval is Array items && items.Rank == 1)
            for (int i = 0; i < items.Length; i++) items.SetValue(DeepCopy(items.GetValue(i), copies), i);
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
