/*
 * Unity component that keeps a serialized list of string-keyed GameObject entries in which a key
 * may repeat, so entries sharing a key are told apart by their 0-based occurrence number among
 * that key. Every method scans the list linearly in order, and SetValue either overwrites an
 * existing occurrence or appends entries until that occurrence exists.
 */
using UnityEngine;
using System.Collections.Generic;
using XLua;

[LuaCallCSharp(GenFlag.No)]
public class Relation : MonoBehaviour
{
    [System.Serializable]
    public class StrToGameObject
    {
        public string k;
        public GameObject v;
    }
    [SerializeField]
    public List<StrToGameObject> list = new List<StrToGameObject>();

    public List<GameObject> GetObjectByName(string key)
    {
        // Stays null when no entry with the key has a non-null object, so callers get null rather
        // than an empty list.
        List<GameObject> objs = null;
        foreach (StrToGameObject stg in list)
        {

            if (stg.k.Equals(key) && stg.v != null)
            {
                if (objs == null)
                {
                    objs = new List<GameObject>();
                }
                objs.Add(stg.v);
            }
        }
        return objs;
    }

    public void Add(string key, GameObject obj)
    {
        StrToGameObject stg = new StrToGameObject();
        stg.k = key;
        stg.v = obj;
        list.Add(stg);
    }

    /// <summary>
    /// Returns the list position of the count-th (0-based) entry with this key; with fewer matches
    /// it returns list.Count - 1.
    /// </summary>
    public int GetListIndex(string key, int count)
    {
        int c = -1,i=-1;
        foreach (StrToGameObject stg in list)
        {
            i++;
            if (stg.k.Equals(key))
            {
                c++;
                if (count == c)
                {
                    return i;
                }
            }
        }
        return i;
    }

    public void SetValue(string key, GameObject obj, int index)
    {
        int c = -1;
        bool hasValue=false;
        foreach (StrToGameObject stg in list)
        {
            if (stg.k.Equals(key))
            {
                c++;
                if (index == c)
                {
                    stg.v = obj;
                    hasValue = true;
                }
            }
        }
        if (!hasValue)
        {
            StrToGameObject stg2 = null;
            // c is the match count minus one; e.g. with two matches (c = 1) and index 3, two
            // entries are appended: one holding null, then one holding obj.
            for(int i= c; i < index; )
            {
                stg2 = new StrToGameObject();
                stg2.k = key;
                if (i + 1 == index)
                {
                    stg2.v = obj;
                }
                else
                {
                    stg2.v = null;
                }
                list.Add(stg2);
                i++;
            }
        }
    }
}
