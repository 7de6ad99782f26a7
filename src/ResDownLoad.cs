/*
 * Fetches a knowledge point's files (its Lua as text, its asset bundles) from the hot-update
 * server. Prepare registers a URI once and hands back its DownLoader; DownLoad fetches it (once),
 * GetObject gives the result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

public class ResDownLoad
{
    /// <summary>
    /// Created on the first read of instance; every later read returns that same object.
    /// </summary>
    private static ResDownLoad m_Instance;
    public static ResDownLoad instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new ResDownLoad();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// One HttpClient shared by every DownLoader for all non-file fetches.
    /// </summary>
    private static readonly HttpClient m_Client = new HttpClient();
    /// <summary>
    /// Keyed by URI, so a second Prepare with the same URI returns the first loader, keeping its
    /// first type and version whatever is passed later.
    /// </summary>
    private Dictionary<string, DownLoader> m_Loaders = new Dictionary<string, DownLoader>();

    public DownLoader Prepare<T>(string uri, string version = null)
    {
        DownLoader loader;
        if (!m_Loaders.TryGetValue(uri, out loader))
        {
            loader = new DownLoader(uri, typeof(T), version);
            m_Loaders.Add(uri, loader);
        }
        return loader;
    }

    public class DownLoader
    {
        public string uri;
        public string version;
        private Type m_Type;
        private Task m_Task;
        private object m_Object;

        public DownLoader(string uri, Type type, string version)
        {
            this.uri = uri;
            this.version = version;
            m_Type = type;
        }

        /// <summary>
        /// Fetch starts only on the first call; later calls return the same task, so each loader
        /// reads or downloads its file once however often it is awaited.
        /// </summary>
        public Task DownLoad()
        {
            if (m_Task == null)
            {
                m_Task = Fetch();
            }
            return m_Task;
        }

        async Task Fetch()
        {
            byte[] data;
            if (uri.StartsWith("file://"))
            {
                data = File.ReadAllBytes(new Uri(uri).LocalPath);
            }
            else
            {
                data = await m_Client.GetByteArrayAsync(uri);
            }
            // The bytes become an AssetBundle only when Prepare got AssetBundle as T; any other T
            // gets them as a UTF-8 string.
            if (m_Type == typeof(AssetBundle))
            {
                m_Object = AssetBundle.LoadFromMemory(data);
            }
            else
            {
                m_Object = Encoding.UTF8.GetString(data);
            }
        }

        /// <summary>
        /// Until the fetch task has finished, m_Object is still null; T must match what Fetch
        /// stored (AssetBundle or string) or the cast throws.
        /// </summary>
        public T GetObject<T>()
        {
            return (T)m_Object;
        }
    }
}
