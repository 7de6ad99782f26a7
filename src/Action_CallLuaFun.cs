/*
 * Calls a function in the adapter's Lua environment, named as table.function, and passes this
 * GameObject. A call made before any adapter is assigned is remembered and replayed when one
 * arrives.
 */
using System;
using UnityEngine;
using XLua;

[CSharpCallLua, LuaCallCSharp(GenFlag.No)]
public class Action_CallLuaFun : IResponse
{
    [SerializeField]
    private LuaAdapter _adapter;
    public string funName;
    public LuaAdapter adapter
    {
        set
        {
            // Replays the pending call once, and only when going from no adapter to one.
            if (_adapter == null && wasCallButUnhasAdapter)
            {
                _adapter = value;
                wasCallButUnhasAdapter = false;
                OnResponse();
            }
            _adapter = value; 
        }
        get
        {
            return _adapter;
        }
    }

    private bool wasCallButUnhasAdapter = false;

    public override void OnResponse()
    {
        if (adapter == null)
        {
            wasCallButUnhasAdapter = true;
            return;
        }
        try
        {
            LuaTable luaEnv = adapter.GetScriptEnv();
            int index = funName.IndexOf(".");
            // Only dotted names are resolved: the part before the first dot names a table in the
            // script environment and the rest names a function in it. A name without a dot calls
            // nothing.
            if (index >= 0)
            {
                string prefix = funName.Substring(0, index);
                string funcName = funName.Substring(index + 1, funName.Length - index - 1);
                LuaTable prefixTab = luaEnv.Get<LuaTable>(prefix);
                LuaFunction luaFunction = prefixTab.Get<LuaFunction>(funcName);
                luaFunction.Call(gameObject);

            }

        }
        catch
        {
            Debug.LogError("调用lua函数失败: " + funName);
        }
    }
}
