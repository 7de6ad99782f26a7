// Stand-in for xLua's LuaFunction: a handle on a MoonSharp closure.
using System;
using MoonSharp.Interpreter;

namespace XLua
{
    public class LuaFunction : IDisposable
    {
        internal readonly LuaEnv env;
        internal readonly Closure closure;

        internal LuaFunction(LuaEnv env, Closure closure)
        {
            this.env = env;
            this.closure = closure;
        }

        public object[] Call(params object[] args)
        {
            DynValue[] luaArgs = new DynValue[args == null ? 0 : args.Length];
            for (int i = 0; i < luaArgs.Length; i++)
            {
                luaArgs[i] = LuaBridge.ToLua(env.script, args[i]);
            }
            return LuaBridge.ToObjects(env, closure.Call(luaArgs));
        }

        public void Action<T>(T a)
        {
            Call(a);
        }

        /// <summary>
        /// Does nothing here; xLua's Dispose releases the function's reference in the Lua state.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
