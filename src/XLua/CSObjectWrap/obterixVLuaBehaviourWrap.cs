/*
 * Binds obterix.VLuaBehaviour to Lua: three methods, eight readable fields and seven writable
 * ones, plus a constructor with no arguments. __Register puts each wrapper in the method, getter
 * or setter table. Reading obj.luaScript is routed to its _g_get_ function, and assigning
 * obj.luaScript = "x" to its _s_set_ function. Every wrapper reads the instance from stack slot 1.
 * Getters push one value; setters read the new value from slot 2 and push nothing. bev has a
 * getter only, so Lua can read it but not assign it.
 */
using System;
using XLua;

namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    using LuaAPI = XLua.LuaDLL.Lua;

    public class obterixVLuaBehaviourWrap
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Type type = typeof(obterix.VLuaBehaviour);
            // The counts line up with the registrations below: 3 methods at -3, 8 getters at -2
            // and 7 setters at -1.
            Utils.BeginObjectRegister(type, L, translator, 0, 3, 8, 7, -1);

            Utils.RegisterFunc(L, -3, "InitBev", _m_InitBev);
            Utils.RegisterFunc(L, -3, "Clear", _m_Clear);
            Utils.RegisterFunc(L, -3, "ClearBev", _m_ClearBev);

            // Getter and setter tables share field names, so ID, luaScript, the four injection
            // arrays and isAutoLoad_ can be both read and written. bev appears only here, so an
            // assignment to it from Lua finds no setter.
            Utils.RegisterFunc(L, -2, "bev", _g_get_bev);
            Utils.RegisterFunc(L, -2, "ID", _g_get_ID);
            Utils.RegisterFunc(L, -2, "luaScript", _g_get_luaScript);
            Utils.RegisterFunc(L, -2, "injections", _g_get_injections);
            Utils.RegisterFunc(L, -2, "monoInjections", _g_get_monoInjections);
            Utils.RegisterFunc(L, -2, "stringInjections", _g_get_stringInjections);
            Utils.RegisterFunc(L, -2, "objectInjections", _g_get_objectInjections);
            Utils.RegisterFunc(L, -2, "isAutoLoad_", _g_get_isAutoLoad_);

            Utils.RegisterFunc(L, -1, "ID", _s_set_ID);
            Utils.RegisterFunc(L, -1, "luaScript", _s_set_luaScript);
            Utils.RegisterFunc(L, -1, "injections", _s_set_injections);
            Utils.RegisterFunc(L, -1, "monoInjections", _s_set_monoInjections);
            Utils.RegisterFunc(L, -1, "stringInjections", _s_set_stringInjections);
            Utils.RegisterFunc(L, -1, "objectInjections", _s_set_objectInjections);
            Utils.RegisterFunc(L, -1, "isAutoLoad_", _s_set_isAutoLoad_);

            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            // Only the creator is registered on the class side; there are no static fields or
            // functions.
            Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int __CreateInstance(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Slot 1 holds the class, so only a call without arguments builds an instance.
                // Passing any argument leads to the invalid-arguments error below.
                if (LuaAPI.lua_gettop(L) == 1)
                {
                    // The instance is created with new and pushed to Lua as a C# object reference.
                    obterix.VLuaBehaviour instance = new obterix.VLuaBehaviour();
                    translator.Push(L, instance);
                    return 1;
                }
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to obterix.VLuaBehaviour constructor!");
        }

        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_InitBev(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                obterix.VLuaBehaviour self = (obterix.VLuaBehaviour)translator.FastGetCSObj(L, 1);
                // InitBev, Clear and ClearBev take nothing beyond the instance and push nothing,
                // so each returns 0 results to Lua.
                self.InitBev();
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_Clear(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                obterix.VLuaBehaviour self = (obterix.VLuaBehaviour)translator.FastGetCSObj(L, 1);
                self.Clear();
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_ClearBev(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                obterix.VLuaBehaviour self = (obterix.VLuaBehaviour)translator.FastGetCSObj(L, 1);
                self.ClearBev();
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_bev(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                obterix.VLuaBehaviour self = (obterix.VLuaBehaviour)translator.FastGetCSObj(L, 1);
                // bev goes through the generic Push because it is neither a number, a string nor a
                // boolean.
                translator.Push(L, self.bev);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            // The result count is returned after the try block; the catch path has already
            // returned through luaL_error.
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_ID(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                obterix.VLuaBehaviour self = (obterix.VLuaBehaviour)translator.FastGetCSObj(L, 1);
                // ID crosses as a Lua integer and comes back through xlua_tointeger in _s_set_ID,
                // so it travels as an integer in both directions.
                LuaAPI.xlua_pushinteger(L, self.ID);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_luaScript(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                obterix.VLuaBehaviour self = (obterix.VLuaBehaviour)translator.FastGetCSObj(L, 1);
                // luaScript is pushed as a native Lua string, not as a wrapped C# object.
                LuaAPI.lua_pushstring(L, self.luaScript);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_injections(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                obterix.VLuaBehaviour self = (obterix.VLuaBehaviour)translator.FastGetCSObj(L, 1);
                // The injection arrays reach Lua as C# array objects, so Lua indexes them from 0,
                // not from 1 as with Lua tables.
                translator.Push(L, self.injections);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_monoInjections(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                obterix.VLuaBehaviour self = (obterix.VLuaBehaviour)translator.FastGetCSObj(L, 1);
                // Like injections, monoInjections is pushed as the array object itself through the
                // generic Push.
                translator.Push(L, self.monoInjections);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_stringInjections(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                obterix.VLuaBehaviour self = (obterix.VLuaBehaviour)translator.FastGetCSObj(L, 1);
                translator.Push(L, self.stringInjections);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_objectInjections(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                obterix.VLuaBehaviour self = (obterix.VLuaBehaviour)translator.FastGetCSObj(L, 1);
                translator.Push(L, self.objectInjections);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _g_get_isAutoLoad_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                obterix.VLuaBehaviour self = (obterix.VLuaBehaviour)translator.FastGetCSObj(L, 1);
                // isAutoLoad_ is pushed as a native Lua boolean, so it can be tested directly in
                // Lua conditions.
                LuaAPI.lua_pushboolean(L, self.isAutoLoad_);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set_ID(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                obterix.VLuaBehaviour self = (obterix.VLuaBehaviour)translator.FastGetCSObj(L, 1);
                // The new value is read from slot 2, after the instance: for obj.ID = 5, the
                // wrapper receives obj in slot 1 and 5 in slot 2.
                self.ID = LuaAPI.xlua_tointeger(L, 2);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set_luaScript(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                obterix.VLuaBehaviour self = (obterix.VLuaBehaviour)translator.FastGetCSObj(L, 1);
                // The field takes whatever string lua_tostring returns for slot 2.
                self.luaScript = LuaAPI.lua_tostring(L, 2);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set_injections(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                obterix.VLuaBehaviour self = (obterix.VLuaBehaviour)translator.FastGetCSObj(L, 1);
                // GetObject converts slot 2 to obterix.Injection[], and the whole field is
                // replaced, not merged. The other three injection setters work the same way with
                // their own element types.
                self.injections = (obterix.Injection[])translator.GetObject(L, 2, typeof(obterix.Injection[]));
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set_monoInjections(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                obterix.VLuaBehaviour self = (obterix.VLuaBehaviour)translator.FastGetCSObj(L, 1);
                // Each injection field has its own element type, and each setter asks the
                // translator for exactly that array type.
                self.monoInjections = (obterix.Injection_mono[])translator.GetObject(L, 2, typeof(obterix.Injection_mono[]));
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set_stringInjections(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                obterix.VLuaBehaviour self = (obterix.VLuaBehaviour)translator.FastGetCSObj(L, 1);
                self.stringInjections = (obterix.Injection_string[])translator.GetObject(L, 2, typeof(obterix.Injection_string[]));
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set_objectInjections(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                obterix.VLuaBehaviour self = (obterix.VLuaBehaviour)translator.FastGetCSObj(L, 1);
                self.objectInjections = (obterix.Injection_object[])translator.GetObject(L, 2, typeof(obterix.Injection_object[]));
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _s_set_isAutoLoad_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                obterix.VLuaBehaviour self = (obterix.VLuaBehaviour)translator.FastGetCSObj(L, 1);
                // lua_toboolean applies Lua truth: obj.isAutoLoad_ = 0 sets true, and only nil or
                // false set false.
                self.isAutoLoad_ = LuaAPI.lua_toboolean(L, 2);
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
            // Setters push nothing, so the assignment yields no Lua values.
            return 0;
        }
    }
}
