// Stand-in for UnityEngine's AssetBundle and AssetBundleRequest (engine not available here).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Bundles built by Unity can't be read here, so any file or bytes load as a bundle whose assets are
    /// blank placeholders named as asked: a prefab template (GameObject) for GameObject, Object or a
    /// component type, else the placeholder of the asked type. The same name and type give the same asset.
    /// </summary>
    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> s_Loaded = new List<AssetBundle>();

        readonly Dictionary<string, Object> m_Assets = new Dictionary<string, Object>();
        readonly List<Object> m_Order = new List<Object>();

        AssetBundle(string name)
        {
            this.name = name;
            s_Loaded.Add(this);
        }

        /// <summary>Null (with an error logged) when the file doesn't exist.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return new AssetBundle(Path.GetFileName(path));
        }

        /// <summary>Null (with an error logged) for no bytes.</summary>
        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            if (binary == null || binary.Length == 0)
            {
                Debug.LogError("Error while loading AssetBundle from memory: no data");
                return null;
            }
            return new AssetBundle("");
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return LoadAsset(name, typeof(T)) as T;
        }

        public Object LoadAsset(string name)
        {
            return LoadAsset(name, typeof(Object));
        }

        public Object LoadAsset(string name, Type type)
        {
            if (m_Destroyed) throw new InvalidOperationException("This AssetBundle has been unloaded.");
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("The input asset name cannot be null or empty.");
            string asset = Path.GetFileNameWithoutExtension(name);
            bool prefab = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            string key = asset.ToLowerInvariant() + "|" + (prefab ? "prefab" : type.FullName);
            Object o;
            if (!m_Assets.TryGetValue(key, out o) || !o)
            {
                o = prefab ? new GameObject(asset, null, false, true) : MakePlaceholder(asset, type);
                m_Assets[key] = o;
                m_Order.Add(o);
            }
            if (!prefab || type == typeof(Object) || type == typeof(GameObject)) return o;
            GameObject go = (GameObject)o;
            Component c = go.GetComponent(type);
            return c != null ? c : go.AddComponent(type);
        }

        static Object MakePlaceholder(string name, Type type)
        {
            Object o;
            if (type == typeof(Texture2D) || type == typeof(Texture)) o = new Texture2D(64, 64);
            else if (type == typeof(Sprite)) o = Sprite.Create(new Texture2D(64, 64), new Rect(0f, 0f, 64f, 64f), new Vector2(0.5f, 0.5f));
            else if (type == typeof(Material)) o = new Material((Shader)null);
            else if (type == typeof(Shader)) return Shader.Find(name);
            else if (type == typeof(TextAsset)) o = new TextAsset("");
            else if (type.IsAbstract) return null;
            else o = (Object)Cloner.CreateInstance(type);
            o.name = name;
            return o;
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
        {
            AssetBundleRequest r = new AssetBundleRequest();
            r.m_Asset = LoadAsset(name, typeof(T));
            r.m_All = new Object[] { r.m_Asset };
            return r;
        }

        /// <summary>The assets of type T loaded from this bundle so far (a placeholder bundle holds only what was asked for).</summary>
        public AssetBundleRequest LoadAllAssetsAsync<T>() where T : Object
        {
            List<Object> all = new List<Object>();
            foreach (Object o in m_Order)
            {
                if (o && o is T) all.Add(o);
            }
            AssetBundleRequest r = new AssetBundleRequest();
            r.m_All = all.ToArray();
            r.m_Asset = all.Count > 0 ? all[0] : null;
            return r;
        }

        /// <summary>True for any asset name: every name loads (as a placeholder).</summary>
        public bool Contains(string name)
        {
            return !m_Destroyed && !string.IsNullOrEmpty(name);
        }

        /// <summary>Frees the bundle; with true also destroys the assets loaded from it.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (m_Destroyed) return;
            if (unloadAllLoadedObjects)
            {
                foreach (Object o in m_Order)
                {
                    if (o) DestroyImmediate(o);
                }
            }
            m_Assets.Clear();
            m_Order.Clear();
            m_Destroyed = true;
            s_Loaded.Remove(this);
        }

        public static void UnloadAllAssetBundles(bool unloadAllObjects)
        {
            foreach (AssetBundle b in s_Loaded.ToArray()) b.Unload(unloadAllObjects);
        }
    }

    /// <summary>Done on the frame after it was made.</summary>
    public class AssetBundleRequest : AsyncOperation
    {
        internal Object m_Asset;
        internal Object[] m_All;
        readonly int m_Frame = Time.frameCount;

        internal AssetBundleRequest() { }

        public override bool isDone { get { return Time.frameCount > m_Frame; } }

        public override float progress { get { return isDone ? 1f : 0f; } }

        public Object asset { get { return isDone ? m_Asset : null; } }

        public Object[] allAssets { get { return isDone ? m_All : null; } }
    }
}
