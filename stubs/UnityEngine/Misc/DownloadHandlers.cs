// Stand-in for UnityEngine.Networking's download and upload handlers and the texture, bundle and audio requests (engine not available here).
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    /// <summary>Collects the body; the request thread appends, the loop thread reads once the request is done.</summary>
    public class DownloadHandler
    {
        readonly MemoryStream m_Buffer = new MemoryStream();

        internal void ReceiveData(byte[] data, int length)
        {
            lock (m_Buffer) m_Buffer.Write(data, 0, length);
        }

        public byte[] data
        {
            get { lock (m_Buffer) return m_Buffer.ToArray(); }
        }

        /// <summary>The body as UTF-8 (a leading byte-order mark dropped).</summary>
        public string text
        {
            get
            {
                byte[] d = data;
                int start = d.Length >= 3 && d[0] == 0xEF && d[1] == 0xBB && d[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(d, start, d.Length - start);
            }
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        public DownloadHandlerBuffer() { }
    }

    /// <summary>The body decoded as an image (a blank 8x8 texture when it is not PNG or JPEG, like Unity's).</summary>
    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        Texture2D m_Texture;

        public DownloadHandlerTexture() { }

        public Texture2D texture
        {
            get
            {
                if ((object)m_Texture == null)
                {
                    m_Texture = new Texture2D(2, 2);
                    m_Texture.LoadImage(data);
                }
                return m_Texture;
            }
        }

        public static Texture2D GetContent(UnityWebRequest www)
        {
            DownloadHandlerTexture h = www.downloadHandler as DownloadHandlerTexture;
            return h == null ? null : h.texture;
        }
    }

    /// <summary>The body opened as an AssetBundle (see AssetBundle: its assets are placeholders); null when nothing arrived.</summary>
    public sealed class DownloadHandlerAssetBundle : DownloadHandler
    {
        readonly string m_Name;
        AssetBundle m_Bundle;

        public DownloadHandlerAssetBundle(string url, uint crc)
        {
            m_Name = NameFromUrl(url);
        }

        public AssetBundle assetBundle
        {
            get
            {
                if ((object)m_Bundle == null)
                {
                    m_Bundle = AssetBundle.LoadFromMemory(data);
                    if ((object)m_Bundle != null) m_Bundle.name = m_Name;
                }
                return m_Bundle;
            }
        }

        public static AssetBundle GetContent(UnityWebRequest www)
        {
            if (www.isNetworkError || www.isHttpError) return null;
            DownloadHandlerAssetBundle h = www.downloadHandler as DownloadHandlerAssetBundle;
            return h == null ? null : h.assetBundle;
        }

        internal static string NameFromUrl(string url)
        {
            if (string.IsNullOrEmpty(url)) return "";
            string path = url;
            int q = path.IndexOfAny(new[] { '?', '#' });
            if (q >= 0) path = path.Substring(0, q);
            return path.Substring(path.LastIndexOf('/') + 1);
        }
    }

    /// <summary>The body as an AudioClip whose length is read from the WAV or Ogg Vorbis headers (0 when unknown); no sound.</summary>
    public sealed class DownloadHandlerAudioClip : DownloadHandler
    {
        readonly string m_Name;
        readonly AudioType m_Type;
        AudioClip m_Clip;

        public DownloadHandlerAudioClip(string url, AudioType audioType)
        {
            m_Name = DownloadHandlerAssetBundle.NameFromUrl(url);
            m_Type = audioType;
        }

        public AudioClip audioClip
        {
            get
            {
                if ((object)m_Clip == null) m_Clip = AudioClip.FromData(m_Name, data, m_Type);
                return m_Clip;
            }
        }

        public static AudioClip GetContent(UnityWebRequest www)
        {
            DownloadHandlerAudioClip h = www.downloadHandler as DownloadHandlerAudioClip;
            return h == null ? null : h.audioClip;
        }
    }

    public class UploadHandler
    {
        internal byte[] m_Data;

        public byte[] data { get { return m_Data; } }

        /// <summary>Sent as the Content-Type unless the request sets its own.</summary>
        public string contentType { get; set; }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            m_Data = data ?? new byte[0];
        }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri)
        {
            UnityWebRequest r = new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET);
            r.downloadHandler = new DownloadHandlerTexture();
            return r;
        }
    }

    public static class UnityWebRequestAssetBundle
    {
        public static UnityWebRequest GetAssetBundle(string uri)
        {
            UnityWebRequest r = new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET);
            r.downloadHandler = new DownloadHandlerAssetBundle(uri, 0u);
            return r;
        }
    }

    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType)
        {
            UnityWebRequest r = new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET);
            r.downloadHandler = new DownloadHandlerAudioClip(uri, audioType);
            return r;
        }
    }
}
