// Stand-in for UnityEngine's Resources and ResourceRequest (engine not available here): views from JSON, text assets from files, art as blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>Loaded at once; done on the next frame.</summary>
    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        internal int m_Frame;

        public Object asset { get { return m_Asset; } }

        /// <summary>
        /// The asset is already loaded when the request is made; this only reports done once
        /// Time.frameCount passes the request's frame, and progress is only ever 0 or 1, whereas
        /// Unity loads in the background and reports partial progress.
        /// </summary>
        public override bool isDone { get { return Time.frameCount > m_Frame; } }
        public override float progress { get { return isDone ? 1f : 0f; } }
    }

    /// <summary>
    /// Reads &lt;Root&gt;/&lt;path&gt;.&lt;ext&gt; (path segments matched without case when not found as written):
    /// GameObject (and components on a view's root) from a view .json (see ViewLoader), TextAsset from
    /// .txt/.json/.bytes/.xml/.csv, and any other asset type as a blank placeholder named after the path
    /// (a Texture2D or Sprite takes its size from a .png/.jpg of that path if there is one). The same
    /// path and type give the same object each time.
    /// </summary>
    public static class Resources
    {
        static readonly string[] s_TextExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv", ".html", ".htm", ".yaml", ".fnt" };
        static readonly string[] s_ImageExtensions = { ".png", ".jpg", ".jpeg" };

        static string s_Root;
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        /// <summary>Stand-in only: the folder Resources.Load reads (default: "Resources" beside the running assemblies).</summary>
        public static void SetRoot(string path)
        {
            s_Root = Path.GetFullPath(path);
            lock (s_Cache) s_Cache.Clear();
        }

        /// <summary>Stand-in only: the folder Resources.Load reads.</summary>
        public static string Root
        {
            get { return s_Root ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            Type type = systemTypeInstance ?? typeof(Object);
            string norm = Normalize(path);
            string key = norm.ToLowerInvariant() + "|" + type.FullName;
            lock (s_Cache)
            {
                Object cached;
                if (s_Cache.TryGetValue(key, out cached) && cached) return cached;
            }
            Object result = LoadUncached(norm, type);
            if ((object)result != null)
            {
                lock (s_Cache) s_Cache[key] = result;
            }
            return result;
        }

        static string Normalize(string path)
        {
            return path.Replace('\\', '/').Trim('/');
        }

        static Object LoadUncached(string path, Type type)
        {
            string name = path.Contains("/") ? path.Substring(path.LastIndexOf('/') + 1) : path;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject view = LoadView(path, name);
                if ((object)view == null) return null;
                if (type == typeof(GameObject)) return view;
                return view.GetComponent(type);
            }
            if (typeof(TextAsset).IsAssignableFrom(type))
            {
                return LoadText(path, name);
            }
            if (type == typeof(Object))
            {
                string json = FindFile(path, new[] { ".json" });
                if (json != null && ViewLoader.LooksLikeView(File.ReadAllText(json))) return LoadView(path, name);
                Object text = LoadText(path, name);
                if ((object)text != null) return text;
                if (FindFile(path, s_ImageExtensions) != null) return MakeTexture(path, name);
                return null;
            }
            if (type == typeof(ScriptableObject) || type.IsAbstract) return null;
            // Any other concrete type gives a blank placeholder even when no file exists at the
            // path, whereas Unity returns null for a missing asset.
            return MakePlaceholder(path, name, type);
        }

        static GameObject LoadView(string path, string name)
        {
            string viewKey = path.ToLowerInvariant() + "|view";
            lock (s_Cache)
            {
                Object cached;
                if (s_Cache.TryGetValue(viewKey, out cached) && cached) return (GameObject)cached;
            }
            string file = FindFile(path, new[] { ".json" });
            if (file == null) return null;
            GameObject view = ViewLoader.Load(File.ReadAllText(file), name, path);
            if ((object)view != null)
            {
                lock (s_Cache) s_Cache[viewKey] = view;
            }
            return view;
        }

        static TextAsset LoadText(string path, string name)
        {
            string file = FindFile(path, s_TextExtensions);
            if (file == null) return null;
            TextAsset t = new TextAsset(File.ReadAllBytes(file));
            t.name = name;
            return t;
        }

        static Texture2D MakeTexture(string path, string name)
        {
            // With no image file this stays a blank 64 by 64 texture rather than null.
            Texture2D tex = new Texture2D(64, 64);
            string image = FindFile(path, s_ImageExtensions);
            if (image != null) tex.LoadImage(File.ReadAllBytes(image));
            tex.name = name;
            return tex;
        }

        static Object MakePlaceholder(string path, string name, Type type)
        {
            if (type == typeof(Texture2D) || type == typeof(Texture)) return MakeTexture(path, name);
            if (type == typeof(Sprite))
            {
                Texture2D tex = MakeTexture(path, name);
                Sprite s = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                s.name = name;
                return s;
            }
            if (type == typeof(Shader)) return Shader.Find(name);
            Object o;
            // A ScriptableObject subclass comes back as a new instance with default field values,
            // not with data read from a saved asset as in Unity.
            if (typeof(ScriptableObject).IsAssignableFrom(type)) o = ScriptableObject.CreateInstance(type);
            else if (type == typeof(Material)) o = new Material((Shader)null);
            else o = (Object)Cloner.CreateInstance(type);
            o.name = name;
            return o;
        }

        /// <summary>The file &lt;Root&gt;/&lt;path&gt;&lt;ext&gt; for the first extension found, segments matched without case if need be.</summary>
        internal static string FindFile(string path, string[] extensions)
        {
            foreach (string ext in extensions)
            {
                string exact = Path.Combine(Root, path + ext);
                if (File.Exists(exact)) return exact;
            }
            string[] parts = path.Split('/');
            string dir = Root;
            for (int i = 0; i < parts.Length - 1; i++)
            {
                dir = MatchEntry(dir, parts[i], true);
                if (dir == null) return null;
            }
            foreach (string ext in extensions)
            {
                string f = MatchEntry(dir, parts[parts.Length - 1] + ext, false);
                if (f != null) return f;
            }
            return null;
        }

        static string MatchEntry(string dir, string name, bool directory)
        {
            if (!Directory.Exists(dir)) return null;
            string[] entries = directory ? Directory.GetDirectories(dir) : Directory.GetFiles(dir);
            foreach (string e in entries)
            {
                if (string.Equals(Path.GetFileName(e), name, StringComparison.OrdinalIgnoreCase)) return e;
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in LoadAll(path, typeof(T))) list.Add((T)o);
            return list.ToArray();
        }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }

        /// <summary>Every asset of that type in the folder &lt;Root&gt;/&lt;path&gt; (or the asset at path).</summary>
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            List<Object> list = new List<Object>();
            string norm = Normalize(path ?? "");
            string dir = Path.Combine(Root, norm);
            if (Directory.Exists(dir))
            {
                HashSet<string> seen = new HashSet<string>();
                foreach (string f in Directory.GetFiles(dir))
                {
                    string n = Path.GetFileNameWithoutExtension(f);
                    if (!seen.Add(n)) continue;
                    Object o = Load(norm.Length == 0 ? n : norm + "/" + n, systemTypeInstance);
                    if ((object)o != null && systemTypeInstance.IsInstanceOfType(o)) list.Add(o);
                }
            }
            else
            {
                Object o = Load(norm, systemTypeInstance);
                if ((object)o != null) list.Add(o);
            }
            return list.ToArray();
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }

        public static ResourceRequest LoadAsync(string path, Type type)
        {
            ResourceRequest r = new ResourceRequest();
            r.m_Asset = Load(path, type);
            r.m_Frame = Time.frameCount;
            return r;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Completes at once and frees nothing, while Unity unloads assets that nothing
            // references.
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }

        /// <summary>
        /// Empty here: Unity frees the asset, but this leaves it in the cache, so a later Load
        /// returns the same object.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }

        /// <summary>Scene objects (inactive too), loaded views and loaded assets of that type.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in FindObjectsOfTypeAll(typeof(T))) list.Add((T)o);
            return list.ToArray();
        }

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            List<Object> list = new List<Object>(EngineLoop.EnumerateSceneObjects(type, true));
            List<Object> cached;
            lock (s_Cache) cached = new List<Object>(s_Cache.Values);
            HashSet<Object> seen = new HashSet<Object>(list);
            foreach (Object o in cached)
            {
                if (!o) continue;
                if (o is GameObject view)
                {
                    foreach (GameObject g in EngineLoop.Walk(view, true))
                    {
                        foreach (Object x in EngineLoop.ObjectsOn(g, type))
                        {
                            if (seen.Add(x)) list.Add(x);
                        }
                    }
                }
                else if (type.IsInstanceOfType(o) && seen.Add(o))
                {
                    list.Add(o);
                }
            }
            return list.ToArray();
        }

        internal static void ResetState()
        {
            lock (s_Cache) s_Cache.Clear();
        }
    }
}
