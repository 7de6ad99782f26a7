/*
 * Binds VExtend to Lua so scripts can call its static helpers through the class table. __Register
 * adds seven entries, one per forwarding function. Each function reads its arguments from Lua
 * stack slot 1 onward (there is no instance), calls the VExtend method, pushes the results and
 * returns how many it pushed. Any C# exception is caught and raised as a Lua error carrying the
 * exception text. The JSON helpers of VExtend are not among the registered names, and Lua cannot
 * construct a VExtend through this binding.
 */
using System;
using XLua;

namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    using LuaAPI = XLua.LuaDLL.Lua;

    public class VExtendWrap
    {
        public static void __Register(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Type type = typeof(VExtend);
            // The object-side tables open and close with no entries, because every VExtend member
            // exposed here is static.
            Utils.BeginObjectRegister(type, L, translator, 0, 0, 0, 0, -1);
            Utils.EndObjectRegister(type, L, translator, null, null, null, null, null);

            Utils.BeginClassRegister(type, L, __CreateInstance, 8, 0, 0);
            // Index -4 is the class table, so each name becomes a static call such as
            // VExtend.Raycast(...) in Lua.
            Utils.RegisterFunc(L, -4, "ToCanvasPoint", _m_ToCanvasPoint_xlua_st_);
            Utils.RegisterFunc(L, -4, "IsPointerOverGameObject", _m_IsPointerOverGameObject_xlua_st_);
            Utils.RegisterFunc(L, -4, "QuitKnowledgePointStudy", _m_QuitKnowledgePointStudy_xlua_st_);
            Utils.RegisterFunc(L, -4, "DoTweenFloat", _m_DoTweenFloat_xlua_st_);
            Utils.RegisterFunc(L, -4, "Raycast", _m_Raycast_xlua_st_);
            Utils.RegisterFunc(L, -4, "RemoveListener_ButtonClick", _m_RemoveListener_ButtonClick_xlua_st_);
            Utils.RegisterFunc(L, -4, "CloseDirLight", _m_CloseDirLight_xlua_st_);
            Utils.EndClassRegister(type, L, translator);
        }

        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int __CreateInstance(IntPtr L)
        {
            // Every attempt from Lua to construct VExtend ends in this error.
            return LuaAPI.luaL_error(L, "VExtend does not have a constructor!");
        }

        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_ToCanvasPoint_xlua_st_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Stack order mirrors the C# signature: node in slot 1, screen position in slot 2,
                // camera in slot 3.
                UnityEngine.RectTransform node = (UnityEngine.RectTransform)translator.GetObject(L, 1, typeof(UnityEngine.RectTransform));
                UnityEngine.Vector2 pos;
                translator.Get(L, 2, out pos);
                UnityEngine.Camera camera = (UnityEngine.Camera)translator.GetObject(L, 3, typeof(UnityEngine.Camera));
                UnityEngine.Vector3 result = VExtend.ToCanvasPoint(node, pos, camera);
                // The Vector3 is pushed through the translator's dedicated Vector3 path as the
                // single result.
                translator.PushUnityEngineVector3(L, result);
                return 1;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_IsPointerOverGameObject_xlua_st_(IntPtr L)
        {
            try
            {
                // No arguments are read; the hit test always uses the current mouse position.
                bool result = VExtend.IsPointerOverGameObject();
                LuaAPI.lua_pushboolean(L, result);
                return 1;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_QuitKnowledgePointStudy_xlua_st_(IntPtr L)
        {
            try
            {
                // The call pushes nothing, so Lua gets no return value.
                VExtend.QuitKnowledgePointStudy();
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_DoTweenFloat_xlua_st_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                // Lua arguments follow the C# parameter order, so duration comes before toValue.
                // For example, DoTweenFloat(0, f, 0.5, 1, ease, "id", false, done) tweens from 0
                // to 1 over half a second.
                float fromValue = (float)LuaAPI.lua_tonumber(L, 1);
                Action<float> onUpdate = translator.GetDelegate<Action<float>>(L, 2);
                float duration = (float)LuaAPI.lua_tonumber(L, 3);
                float toValue = (float)LuaAPI.lua_tonumber(L, 4);
                DG.Tweening.Ease ease;
                // translator.Get reads slot 5 as a DG.Tweening.Ease value, so Lua passes an Ease
                // enum member.
                translator.Get(L, 5, out ease);
                string id = LuaAPI.lua_tostring(L, 6);
                // lua_toboolean follows Lua truth: only nil and false give false, while 0 or an
                // empty string give true and switch done to per-update calls.
                bool onLog = LuaAPI.lua_toboolean(L, 7);
                Action done = translator.GetDelegate<Action>(L, 8);
                VExtend.DoTweenFloat(fromValue, onUpdate, duration, toValue, ease, id, onLog, done);
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_Raycast_xlua_st_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UnityEngine.Vector3 origin;
                translator.Get(L, 1, out origin);
                UnityEngine.Vector3 direction;
                translator.Get(L, 2, out direction);
                float maxDistance = (float)LuaAPI.lua_tonumber(L, 3);
                // The layer mask is read as an integer bit mask; for example, 256 limits the cast
                // to layer 8.
                int layerMask = LuaAPI.xlua_tointeger(L, 4);
                bool hit;
                UnityEngine.RaycastHit hitInfo;
                VExtend.Raycast(origin, direction, maxDistance, layerMask, out hit, out hitInfo);
                LuaAPI.lua_pushboolean(L, hit);
                translator.Push(L, hitInfo);
                // Two results are returned, so Lua can write local hit, info =
                // VExtend.Raycast(origin, dir, dist, mask). info holds a default RaycastHit when
                // hit is false.
                return 2;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_RemoveListener_ButtonClick_xlua_st_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UnityEngine.UI.Button button = (UnityEngine.UI.Button)translator.GetObject(L, 1, typeof(UnityEngine.UI.Button));
                // RemoveListener matches by delegate equality. The Lua function must therefore map
                // to a delegate equal to the one that was added, or the button keeps its listener.
                UnityEngine.Events.UnityAction callBack = translator.GetDelegate<UnityEngine.Events.UnityAction>(L, 2);
                VExtend.RemoveListener_ButtonClick(button, callBack);
                return 0;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }

        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        private static int _m_CloseDirLight_xlua_st_(IntPtr L)
        {
            try
            {
                ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
                UnityEngine.Light[] lights = VExtend.CloseDirLight();
                // The array of disabled lights is pushed as one C# object, which Lua can keep to
                // re-enable them later.
                translator.Push(L, lights);
                return 1;
            }
            catch (Exception e)
            {
                return LuaAPI.luaL_error(L, "c# exception:" + e);
            }
        }
    }
}
