#if USE_UNI_LUA
using LuaAPI = UniLua.Lua;
using RealStatePtr = UniLua.ILuaState;
using LuaCSFunction = UniLua.CSharpFunctionDelegate;
#else
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;
using LuaCSFunction = XLua.LuaDLL.lua_CSFunction;
#endif

using XLua;


namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    public class CallCSharpTestWrap 
    {
        public static void __Register(RealStatePtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			System.Type type = typeof(CallCSharpTest);
			Utils.BeginObjectRegister(type, L, translator, 0, 1, 2, 2);
			
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "test", _m_test);
			
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "action01", _g_get_action01);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "action1_", _g_get_action1_);
            
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "action01", _s_set_action01);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "action1_", _s_set_action1_);
            
			Utils.EndObjectRegister(type, L, translator, null, null,
			    null, null, null);

		    Utils.BeginClassRegister(type, L, __CreateInstance, 1, 0, 0);
			
			
            
			Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            
		    try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                if(LuaAPI.lua_gettop(L) == 1)
                {
                    
                    CallCSharpTest __cl_gen_ret = new CallCSharpTest();
                    translator.Push(L, __cl_gen_ret);
                    
                    return 1;
                }
                
            }
            catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            
            return LuaAPI.luaL_error(L, "invalid arguments to CallCSharpTest constructor!");
            
        }
        
		
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _m_test(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    CallCSharpTest gen_to_be_invoked = (CallCSharpTest)translator.FastGetCSObj(L, 1);
                
                    gen_to_be_invoked.test(  );
                    
                    
                    return 0;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_action01(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    CallCSharpTest gen_to_be_invoked = (CallCSharpTest)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.action01);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _g_get_action1_(RealStatePtr L)
        {
            try {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    CallCSharpTest gen_to_be_invoked = (CallCSharpTest)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.action1_);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_action01(RealStatePtr L)
        {
		    try {    
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    CallCSharpTest gen_to_be_invoked = (CallCSharpTest)translator.FastGetCSObj(L, 1);
                    gen_to_be_invoked.action01 = translator.GetDelegate<System.Action<string>>(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int _s_set_action1_(RealStatePtr L)
        {
		    try {    
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			    CallCSharpTest gen_to_be_invoked = (CallCSharpTest)translator.FastGetCSObj(L, 1);
                    gen_to_be_invoked.action1_ = translator.GetDelegate<System.Action<string>>(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
    }
}
