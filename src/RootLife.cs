/*
 * Tells the owning LuaAdapter whenever a spawned object is destroyed, so the adapter can free
 * itself.
 */
using UnityEngine;
using XLua;

[LuaCallCSharp(GenFlag.No)]
public class RootLife : MonoBehaviour
{
    public LuaAdapter luaAdapter;
    public void SetAdapter(LuaAdapter luaAdapter)
    {
        this.luaAdapter = luaAdapter;
    }
    void OnDestroy()
    {
        luaAdapter.OnRootDestroy();
    }
}
