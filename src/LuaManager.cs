/*
 * Creates one LuaAdapter per knowledge entry as a child of this singleton object and returns an
 * event handle for it. The JSON entry supplies the key name, script uri, server head and a list of
 * bundle uris. These downloads are registered with ResDownLoad before the adapter starts fetching
 * the script. A second entry with the same script file name and the same key is rejected with an
 * exception.
 */
using LitJson;
using System;
using UnityEngine;

public class LuaManager : MonoBehaviour,IKonwledge
{
    public static LuaManager instance;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Wraps one adapter for subscribers. Only the load-progress methods do anything, while crash
    /// and exit listeners are accepted and ignored. Every method returns this so calls can be
    /// chained.
    /// </summary>
    public class LuaEvent : ILoadKonwledgeEvent
    {
        private LuaAdapter luaAdapter;
        public LuaEvent(LuaAdapter luaAdapter)
        {
            this.luaAdapter = luaAdapter;
        }

        public ILoadKonwledgeEvent AddLoadAssetProgress(Action<float> callback)
        {
            luaAdapter.delegateLoadAssetProgress += callback;
            return this;
        }

        public ILoadKonwledgeEvent RemoveLoadAssetProgress(Action<float> callback)
        {
            luaAdapter.delegateLoadAssetProgress -= callback;
            return this;
        }

        public ILoadKonwledgeEvent AddCrashListener(Action callback)
        {
            return this;
        }
        public ILoadKonwledgeEvent RemoveCrashListener(Action callback)
        {
            return this;
        }
        public ILoadKonwledgeEvent AddExitListener(Action callback)
        {
            return this;
        }
        public ILoadKonwledgeEvent RemoveExitListener(Action callback)
        {
            return this;
        }
    }
    public ILoadKonwledgeEvent LoadKonwledge(JsonData jsonData, GameObject rootGo)
    {
        return LoadLuaUri(jsonData, rootGo);
    }
    public LuaEvent LoadLuaUri(JsonData jsonData, GameObject rootGo)
    {
        // Expects the keys keyname, lua, head and assetbundle, where assetbundle holds an array of
        // uris.
        string keyname = jsonData["keyname"].ToString();
        string lua = jsonData["lua"].ToString();
        string head = jsonData["head"].ToString();
        JsonData jsonDatas = jsonData["assetbundle"];
        int contain = jsonDatas.Count;
        System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>() { };
        for (int i = 0; i < contain; i++)
        {
            string data = jsonDatas[i].ToString();
            list.Add(data);
        }
        // Registers the script and each bundle with ResDownLoad before the adapter's own download
        // calls.
        ResDownLoad.instance.Prepare<string>(lua);
        for (int i = 0; i < list.Count; i++)
        {
            ResDownLoad.instance.Prepare<AssetBundle>(list[i],"0");
        }
        return LoadLuaUri(keyname,lua, rootGo, head, list);
    }

    public LuaEvent LoadLuaUri(string keyName, string uri, GameObject rootGo, string hotServerHead, System.Collections.Generic.List<string> abUriList)
    {

        string path = GetFileName(uri);
        // Only direct children named after the same file are checked, and a conflict also needs
        // the same key, so the same file under a different key is allowed.
        foreach (Transform trans in transform)
        {
            if (trans.name.Equals(path))
            {
                LuaAdapter la = trans.GetComponent<LuaAdapter>();
                if (la != null && la.GetKeyName().Equals(keyName))
                {
                    Debug.LogError("相同的知识点已经存在");
                    throw new Exception("相同的知识点已经存在");
                }
            }
        }
        // The child is named after the file, which is what the duplicate check above compares
        // against.
        GameObject go = new GameObject(GetFileName(uri));
        go.transform.parent = transform;
        LuaAdapter la2 = go.AddComponent<LuaAdapter>();
        // Every loader this adapter creates is a HotAbLoader.
        la2.abFactory = new AbFactory(CreateAbLoader);
        la2.rootGo = rootGo;
        la2.KeyName = keyName;
        la2.hotServerHead = hotServerHead;
        la2.abUriList = abUriList;
        // The script load is started but not awaited here.
        la2.DoLuaFromUri(uri, null);
        LuaEvent luaEvent = new LuaEvent(la2);
        return luaEvent;
    }
    IAbLoader CreateAbLoader()
    {
        return new HotAbLoader();
    }
    static string GetFileName(string uri)
    {
        int i = uri.LastIndexOf("/") + 1;
        return uri.Substring(i);
    }
}
