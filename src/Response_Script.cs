/*
 * A SourecResponse with no trigger of its own, exposed to Lua through xLua.
 */
using XLua;
using UnityEngine;


[LuaCallCSharp(GenFlag.No)]
public class Response_Script : SourecResponse
{

}
