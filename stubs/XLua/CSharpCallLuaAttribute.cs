// Stand-in for xLua's CSharpCallLuaAttribute (marks delegates/interfaces that C# uses to call Lua; no code is generated here).
using System;

namespace XLua
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface | AttributeTargets.Delegate | AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public class CSharpCallLuaAttribute : Attribute
    {
    }
}
