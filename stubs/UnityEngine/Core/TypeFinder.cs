// Stand-in for the Unity engine's lookup of script classes by name (engine not available here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Finds a type by full or simple name across the loaded assemblies (and those they reference).</summary>
    static class TypeFinder
    {
        static readonly Dictionary<string, Type> s_Cache = new Dictionary<string, Type>();
        static bool s_LoadedReferences;

        internal static Type Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            lock (s_Cache)
            {
                Type t;
                if (s_Cache.TryGetValue(name, out t)) return t;
                t = Search(name);
                if (t == null && !s_LoadedReferences)
                {
                    s_LoadedReferences = true;
                    LoadReferences();
                    t = Search(name);
                }
                if (t != null) s_Cache[name] = t;
                return t;
            }
        }

        static Type Search(string name)
        {
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (Assembly a in assemblies)
            {
                Type t = a.GetType(name, false);
                if (t != null) return t;
            }
            Type best = null;
            foreach (Assembly a in assemblies)
            {
                if (a.IsDynamic) continue;
                foreach (Type t in SafeTypes(a))
                {
                    if (t.Name != name) continue;
                    if (typeof(Object).IsAssignableFrom(t)) return t;
                    if (best == null) best = t;
                }
            }
            return best;
        }

        internal static Type[] SafeTypes(Assembly a)
        {
            try
            {
                return a.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                List<Type> list = new List<Type>();
                foreach (Type t in e.Types) if (t != null) list.Add(t);
                return list.ToArray();
            }
        }

        /// <summary>Loads the assemblies the loaded ones reference and the dlls beside the program.</summary>
        static void LoadReferences()
        {
            HashSet<string> seen = new HashSet<string>();
            Queue<Assembly> queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            while (queue.Count > 0)
            {
                Assembly a = queue.Dequeue();
                if (!seen.Add(a.FullName)) continue;
                foreach (AssemblyName r in a.GetReferencedAssemblies())
                {
                    if (seen.Contains(r.FullName)) continue;
                    try { queue.Enqueue(Assembly.Load(r)); }
                    catch (Exception) { }
                }
            }
            foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                string n = Path.GetFileNameWithoutExtension(dll);
                if (n.StartsWith("System.") || n.StartsWith("Microsoft.")) continue;
                try { Assembly.Load(new AssemblyName(n)); }
                catch (Exception) { }
            }
        }
    }
}
