/*
 * Binds VNetMgr to Lua as an instance type: three methods on the object table and a constructor on
 * the class table. Each method wrapper takes the VNetMgr from stack slot 1 and its arguments from
 * slot 2 onward, then calls the C# method. It returns no Lua values, because results arrive later
 * through the Action<bool, object> delegate. Exceptions are raised as Lua errors carrying the
 * exception text.
 */
using System;
using XLua;

namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    using LuaAPI = XLua.LuaDLL.Lua;

    public class VNetMgrWrap
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Type type = typeof(VNetMgr);
            // The counts match the registrations: three methods at index -3, and empty getter and
            // setter tables.
            Utils.BeginObjectRegister(type, L, translator, 0, 3, 0, 0, -1);
            Utils.RegisterFunc(L, -3, "Recv", _m_Recv);
            Utils.RegisterFunc(L, -3, "SaveGameStatus", _m_SaveGameStatus);
            Utils.RegisterFunc(L, -3, "GetGameRanks", _m_GetGameRanks);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            // The class table gets only the constructor; no static members are added.
            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int __CreateInstance(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // The class itself fills slot 1, so a stack height of 1 means a call with no
                // arguments. Any extra argument falls through to the invalid-arguments error
                // below.
                if (LuaAPI.lua_gettop(L) == 1)
                {
                    VNetMgr instance = new VNetMgr();
                    translator.Push(L, instance);
                    return 1;
                }
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to VNetMgr constructor!");
        }

        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_Recv(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // FastGetCSObj reads the receiver from slot 1, as supplied by a colon call such as
                // mgr:Recv(json, cb).
                VNetMgr self = (VNetMgr)translator.FastGetCSObj(L, 1);
                LitJson.JsonData json = (LitJson.JsonData)translator.GetObject(L, 2, typeof(LitJson.JsonData));
                // The Lua function is wrapped as an Action<bool, object>. On success, its second
                // argument is the three-element array that Recv builds.
                Action<bool, object> callBack = translator.GetDelegate<Action<bool, object>>(L, 3);
                self.Recv(json, callBack);
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_SaveGameStatus(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                VNetMgr self = (VNetMgr)translator.FastGetCSObj(L, 1);
                string gameStatus = LuaAPI.lua_tostring(L, 2);
                // gameId is read as an integer here, while GetGameRanks reads it as a string. This
                // follows the two C# signatures.
                int gameId = LuaAPI.xlua_tointeger(L, 3);
                Action<bool, object> callBack = translator.GetDelegate<Action<bool, object>>(L, 4);
                self.SaveGameStatus(gameStatus, gameId, callBack);
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_GetGameRanks(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                VNetMgr self = (VNetMgr)translator.FastGetCSObj(L, 1);
                string gameId = LuaAPI.lua_tostring(L, 2);
                int pageIndex = LuaAPI.xlua_tointeger(L, 3);
                // The callback receives the rank root object on success, or false and nil when the
                // request fails.
                Action<bool, object> callBack = translator.GetDelegate<Action<bool, object>>(L, 4);
                self.GetGameRanks(gameId, pageIndex, callBack);
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
    }
}
