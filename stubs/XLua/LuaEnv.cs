// Stand-in for xLua's LuaEnv: one Lua state, here a MoonSharp 2.0.0 Script. Lua reaches C# through
// the global table CS (CS.UnityEngine.GameObject, CS.LuaAdapter...), which resolves namespaces and
// types among the loaded assemblies; `require` goes through the loaders added with AddLoader.
using System;
using System.Collections.Generic;
using System.Text;
using MoonSharp.Interpreter;
using MoonSharp.Interpreter.Loaders;
using MoonSharp.Interpreter.Interop;

namespace XLua
{
    public class LuaEnv : IDisposable
    {
        public delegate byte[] CustomLoader(ref string filepath);

        internal readonly Script script;
        private readonly List<CustomLoader> loaders = new List<CustomLoader>();
        public LuaTable Global { get; private set; }

        static LuaEnv()
        {
            UserData.RegistrationPolicy = InteropRegistrationPolicy.Automatic;
            LuaBridge.RegisterCommonDelegates();
        }

        public LuaEnv()
        {
            LuaBridge.ScanAssemblies();
            script = new Script(CoreModules.Preset_Complete);
            script.Options.ScriptLoader = new EnvLoader(this);
            script.Options.DebugPrint = s => UnityEngine.Debug.Log("LUA: " + s);
            Global = new LuaTable(this, script.Globals);
            script.Globals["CS"] = LuaBridge.NamespaceTable(script, "");
            script.DoString("function typeof(t) return t.UnderlyingSystemType end");
        }

        public void AddLoader(CustomLoader loader)
        {
            loaders.Add(loader);
        }

        public LuaTable NewTable()
        {
            return new LuaTable(this, new Table(script));
        }

        public object[] DoString(string chunk, string chunkName = "chunk", LuaTable env = null)
        {
            DynValue ret = script.DoString(chunk, env != null ? env.table : null, chunkName);
            return LuaBridge.ToObjects(this, ret);
        }

        public object[] DoString(byte[] chunk, string chunkName = "chunk", LuaTable env = null)
        {
            return DoString(Encoding.UTF8.GetString(chunk), chunkName, env);
        }

        /// <summary>
        /// Tick, GC and Dispose do nothing here; in xLua they free released references, run a full
        /// Lua collection and close the Lua state.
        /// </summary>
        public void Tick()
        {
        }

        public void GC()
        {
        }

        public void Dispose()
        {
        }

        internal string Load(string name)
        {
            foreach (CustomLoader loader in loaders)
            {
                string path = name;
                // The path a loader writes back is discarded here, while xLua uses it as the
                // loaded chunk's name.
                byte[] bytes = loader(ref path);
                if (bytes != null)
                {
                    return Encoding.UTF8.GetString(bytes);
                }
            }
            return null;
        }

        private class EnvLoader : ScriptLoaderBase
        {
            private readonly LuaEnv env;
            public EnvLoader(LuaEnv env) { this.env = env; }
            public override string ResolveModuleName(string modname, Table globalContext)
            {
                return env.Load(modname) != null ? modname : null;
            }
            public override bool ScriptFileExists(string name)
            {
                return env.Load(name) != null;
            }
            public override object LoadFile(string file, Table globalContext)
            {
                return env.Load(file);
            }
        }
    }
}
