// Stand-in for UnityEngine's WWWForm and the legacy WWW class (engine not available here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web;
using UnityEngine.Networking;

namespace UnityEngine
{
    /// <summary>Form fields sent as application/x-www-form-urlencoded, or as multipart/form-data once binary data is added.</summary>
    public class WWWForm
    {
        readonly List<string> m_Names = new List<string>();
        readonly List<byte[]> m_Values = new List<byte[]>();
        readonly List<string> m_FileNames = new List<string>();
        readonly List<string> m_Types = new List<string>();
        readonly string m_Boundary;
        bool m_Multipart;

        public WWWForm()
        {
            const string chars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            char[] b = new char[40];
            System.Random r = new System.Random();
            for (int i = 0; i < b.Length; i++) b[i] = chars[r.Next(chars.Length)];
            m_Boundary = new string(b);
        }

        public void AddField(string fieldName, string value)
        {
            m_Names.Add(fieldName);
            m_Values.Add(Encoding.UTF8.GetBytes(value ?? ""));
            m_FileNames.Add(null);
            m_Types.Add("text/plain; charset=\"utf-8\"");
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
        {
            m_Multipart = true;
            m_Names.Add(fieldName);
            m_Values.Add(contents ?? new byte[0]);
            m_FileNames.Add(fileName ?? "file.dat");
            m_Types.Add(mimeType ?? "application/octet-stream");
        }

        public Dictionary<string, string> headers
        {
            get
            {
                Dictionary<string, string> h = new Dictionary<string, string>();
                h["Content-Type"] = m_Multipart ? "multipart/form-data; boundary=" + m_Boundary : "application/x-www-form-urlencoded";
                return h;
            }
        }

        public byte[] data
        {
            get
            {
                MemoryStream ms = new MemoryStream();
                if (m_Multipart)
                {
                    for (int i = 0; i < m_Names.Count; i++)
                    {
                        string disposition = "Content-Disposition: form-data; name=\"" + m_Names[i] + "\"";
                        if (m_FileNames[i] != null) disposition += "; filename=\"" + m_FileNames[i] + "\"";
                        Write(ms, "--" + m_Boundary + "\r\nContent-Type: " + m_Types[i] + "\r\n" + disposition + "\r\n\r\n");
                        ms.Write(m_Values[i], 0, m_Values[i].Length);
                        Write(ms, "\r\n");
                    }
                    Write(ms, "--" + m_Boundary + "--\r\n");
                }
                else
                {
                    for (int i = 0; i < m_Names.Count; i++)
                    {
                        if (i > 0) Write(ms, "&");
                        Write(ms, Uri.EscapeDataString(m_Names[i]) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(m_Values[i])));
                    }
                }
                return ms.ToArray();
            }
        }

        static void Write(MemoryStream ms, string s)
        {
            byte[] b = Encoding.UTF8.GetBytes(s);
            ms.Write(b, 0, b.Length);
        }
    }

    /// <summary>A GET of url through UnityWebRequest, to be yielded on (waits until done).</summary>
    public class WWW : CustomYieldInstruction
    {
        readonly UnityWebRequest m_Request;
        Texture2D m_Texture;

        public WWW(string url)
        {
            m_Request = UnityWebRequest.Get(url);
            m_Request.SendWebRequest();
        }

        public override bool keepWaiting { get { return !m_Request.isDone; } }

        /// <summary>Null when the request succeeded.</summary>
        public string error
        {
            get
            {
                if (!m_Request.isDone) return null;
                if (m_Request.isNetworkError) return m_Request.error;
                if (m_Request.isHttpError) return m_Request.error.Substring("HTTP/1.1 ".Length);
                return null;
            }
        }

        public string text { get { return m_Request.isDone ? m_Request.downloadHandler.text : ""; } }

        public Texture2D texture
        {
            get
            {
                // The decoded texture is kept and the same one is returned on every later read,
                // whereas Unity's WWW allocates a new Texture2D each time texture is read.
                if ((object)m_Texture == null && m_Request.isDone)
                {
                    m_Texture = new Texture2D(2, 2);
                    m_Texture.LoadImage(m_Request.downloadHandler.data);
                }
                return m_Texture;
            }
        }

        /// <summary>Like Unity's: spaces become '+', other reserved bytes %xx.</summary>
        public static string EscapeURL(string s, Encoding e)
        {
            return HttpUtility.UrlEncode(s, e);
        }
    }
}
