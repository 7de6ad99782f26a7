using UnityEngine;
using UnityEngine.UI;
using XLua;

namespace obterix
{
    /// <summary>
    /// Adds no members; every member that Lua reaches comes from the rest of the class
    /// (VLuaBehaviour.Binding.cs), which is the LuaComponent this part named as its base.
    /// </summary>
    public partial class VLuaBehaviour
    {
    }
}
