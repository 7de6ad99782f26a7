/*
 * Stores string key-value pairs serialized on a GameObject and reads them back as strings, escaped
 * strings, numbers or Result wrappers. Lookups scan the list in order: single-value getters return
 * the first match or null, and plural ones collect every match or return null when there is none.
 * Number getters use int.Parse and float.Parse, which follow the current culture and throw on text
 * that is not a number.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using XLua;

[LuaCallCSharp(GenFlag.No)]
public partial class HotDataSet : MonoBehaviour
{
    public static readonly string no_breaking_space = "\u00A0";//防止trim()
    public HotDataSet()
    {
    }
    [SerializeField]
    List<StrToStr> _data;
    [HideInInspector]
    public List<StrToStr> data
    {
        // Created on first read, so lookups on a component with no serialized data find nothing
        // instead of throwing.
        get
        {
            if (_data == null)
            {
                _data = new List<StrToStr>();
            }
            return _data;
        }
    }
    [Serializable]
    public class StrToStr
    {
        public string k;
        public string v;
    }
    /// <summary>
    /// Pairs a value with a success flag. When success is false, val stays at its default, such as
    /// 0.
    /// </summary>
    [LuaCallCSharp(GenFlag.No)]
    public class Result<T>
    {
        public bool success;
        public T val;
    }
    private void Awake()
    {
    }
    //---------------api---------------
    public string GetStrReplaceEscape(string key)
    {
        foreach (var item in data)
        {
            if (item.k.Equals(key))
            {
                return StrReplaceEscape(item.v);
            }
        }
        return null;
    }
    public string GetStr(string key)
    {
        foreach (var item in data)
        {
            if (item.k.Equals(key))
            {
                return item.v;
            }
        }
        return null;
    }
    public List<string> GetStrs(string key)
    {
        List<string> ret = null;
        foreach (var item in data)
        {
            if (item.k.Equals(key))
            {
                if (ret == null)
                {
                    ret = new List<string>();
                }
                ret.Add(item.v);
            }
        }
        return ret;
    }
    /// <summary>
    /// Exposes the ref overload as a returned object, for callers that cannot use ref parameters.
    /// </summary>
    public Result<int> GetInt(string key)
    {
        var result = new Result<int>();
        result.success = GetInt(key, ref result.val);
        return result;
    }
    public Result<float> GetFloat(string key)
    {
        var result = new Result<float>();
        result.success = GetFloat(key, ref result.val);
        return result;
    }
    /// <summary>
    /// Unlike GetFloat, each match is parsed directly and success is always true; a value that is
    /// not a number throws.
    /// </summary>
    public List<Result<float>> GetFloats(string key)
    {
        List<Result<float>> ret = null;
        foreach (var item in data)
        {
            if (item.k.Equals(key))
            {
                if (ret == null)
                {
                    ret = new List<Result<float>>();
                }
                var val = new Result<float>();
                val.success = true;
                val.val = float.Parse(item.v);
                ret.Add(val);
            }
        }
        return ret;
    }
    public Result<Vector3> GetVector3(string key)
    {
        var result = new Result<Vector3>();
        result.success = GetVector3(key, ref result.val);
        return result;
    }
    public Result<Vector4> GetVector4(string key)
    {
        var result = new Result<Vector4>();
        result.success = GetVector4(key, ref result.val);
        return result;
    }


    /// <summary>
    /// Returns false and leaves num untouched when the key is missing. A present value that does
    /// not parse throws instead of returning false.
    /// </summary>
    public bool GetInt(string key, ref int num)
    {
        var str = GetStr(key);
        if (str != null)
        {
            num = int.Parse(str);
            return true;
        }
        return false;

    }

    public bool GetFloat(string key, ref float num)
    {
        var str = GetStr(key);
        if (str != null)
        {
            num = float.Parse(str);
            return true;
        }
        return false;
    }


    /// <summary>
    /// Returns the index of the first character at or after begin that is not among chars, or
    /// str.Length if all of them are. For example, the text of two spaces, a comma and x, with
    /// chars space and comma, gives 3.
    /// </summary>
    int PassChar(string str, int begin, params char[] chars)
    {
        bool bfind = false;
        int i = begin;
        for (; i < str.Length; i++)
        {
            bfind = false;
            for (int j = 0; j < chars.Length; j++)
            {
                if (str[i].Equals(chars[j]))
                {
                    bfind = true;
                    break;
                }
            }
            if (!bfind)
            {
                return i;
            }
        }
        return i;
    }
    /// <summary>
    /// Turns the two-character sequences backslash-n and backslash-t into a real newline and tab,
    /// then every ordinary space into a no-break space. So a, backslash, n, b, space, c becomes a,
    /// newline, b, no-break space, c. source must not be null.
    /// </summary>
    public static string StrReplaceEscape(string source)
    {
        string ret = source.Replace("\\n", "\n");
        ret = ret.Replace("\\t", "\t");
        ret = ret.Replace(" ", no_breaking_space);
        return ret;
    }
}
