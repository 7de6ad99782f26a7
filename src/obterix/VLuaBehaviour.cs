using UnityEngine;
using UnityEngine.UI;
using vgui;
using XLua;

namespace obterix
{
    /// <summary>
    /// Adds no members; every member that Lua reaches through its wrapper comes from LuaComponent.
    /// </summary>
    public class VLuaBehaviour : LuaComponent
    {
    }
}
