// Stand-in for UnityEngine.Networking.UnityWebRequest (engine not available here): real HTTP through one shared HttpClient, file:// read from disk.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>
    /// The request runs on the thread pool; the loop thread sees its results once isDone is true
    /// (coroutines and AsyncOperation.completed resume on a later frame). Nothing calls back on other threads.
    /// </summary>
    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbHEAD = "HEAD";
        public const string kHttpVerbPOST = "POST";

        static readonly HttpClient s_Client = new HttpClient(new SocketsHttpHandler
        {
            AutomaticDecompression = System.Net.DecompressionMethods.All
        })
        { Timeout = Timeout.InfiniteTimeSpan };

        readonly Dictionary<string, string> m_RequestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        CancellationTokenSource m_Cancel;
        UnityWebRequestAsyncOperation m_Operation;
        volatile bool m_Done;
        volatile bool m_Aborted;
        long m_Received;
        long m_Expected = -1;
        long m_ResponseCode;
        string m_Error;
        bool m_NetworkError;

        public UnityWebRequest(string url) : this(url, kHttpVerbGET) { }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public string url { get; set; }
        public string method { get; set; }

        /// <summary>Seconds; 0 means no time limit.</summary>
        public int timeout { get; set; }

        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }

        public bool isDone { get { return m_Done; } }
        public bool isNetworkError { get { return m_Done && m_NetworkError; } }
        public bool isHttpError { get { return m_Done && !m_NetworkError && m_ResponseCode >= 400; } }
        public long responseCode { get { return m_Done ? m_ResponseCode : 0; } }
        public string error { get { return m_Done ? m_Error : null; } }

        public ulong downloadedBytes { get { return (ulong)Interlocked.Read(ref m_Received); } }

        public float downloadProgress
        {
            get
            {
                if (m_Done) return 1f;
                long expected = Interlocked.Read(ref m_Expected);
                if (expected <= 0) return 0f;
                return Math.Min(1f, (float)Interlocked.Read(ref m_Received) / expected);
            }
        }

        public static UnityWebRequest Get(string uri)
        {
            UnityWebRequest r = new UnityWebRequest(uri, kHttpVerbGET);
            r.downloadHandler = new DownloadHandlerBuffer();
            return r;
        }

        public static UnityWebRequest Head(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbHEAD);
        }

        /// <summary>Sends the form's data with the form's Content-Type (url-encoded, or multipart when it has binary data).</summary>
        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            UnityWebRequest r = new UnityWebRequest(uri, kHttpVerbPOST);
            r.downloadHandler = new DownloadHandlerBuffer();
            byte[] body = formData.data;
            if (body.Length > 0)
            {
                UploadHandlerRaw up = new UploadHandlerRaw(body);
                up.contentType = formData.headers["Content-Type"];
                r.uploadHandler = up;
            }
            return r;
        }

        /// <summary>Like Unity: the string is URL-escaped and sent as application/x-www-form-urlencoded.</summary>
        public static UnityWebRequest Post(string uri, string postData)
        {
            UnityWebRequest r = new UnityWebRequest(uri, kHttpVerbPOST);
            r.downloadHandler = new DownloadHandlerBuffer();
            if (!string.IsNullOrEmpty(postData))
            {
                UploadHandlerRaw up = new UploadHandlerRaw(System.Text.Encoding.UTF8.GetBytes(Uri.EscapeDataString(postData)));
                up.contentType = "application/x-www-form-urlencoded";
                r.uploadHandler = up;
            }
            return r;
        }

        public void SetRequestHeader(string name, string value)
        {
            if (m_Operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its request headers cannot be altered");
            m_RequestHeaders[name] = value;
        }

        /// <summary>A response header (content headers included); null before the reply or if absent.</summary>
        public string GetResponseHeader(string name)
        {
            if (!m_Done) return null;
            string v;
            return m_ResponseHeaders.TryGetValue(name, out v) ? v : null;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_Operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; cannot begin sending the request again");
            m_Operation = new UnityWebRequestAsyncOperation(this);
            m_Cancel = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
            string u = url;
            string verb = method ?? kHttpVerbGET;
            byte[] body = uploadHandler != null ? uploadHandler.data : null;
            string bodyType = uploadHandler != null ? uploadHandler.contentType : null;
            Dictionary<string, string> headers = new Dictionary<string, string>(m_RequestHeaders, StringComparer.OrdinalIgnoreCase);
            DownloadHandler handler = downloadHandler;
            CancellationToken token = m_Cancel.Token;
            Task.Run(() => Run(u, verb, body, bodyType, headers, handler, token));
            return m_Operation;
        }

        async Task Run(string u, string verb, byte[] body, string bodyType, Dictionary<string, string> headers, DownloadHandler handler, CancellationToken token)
        {
            try
            {
                Uri uri;
                if (string.IsNullOrEmpty(u) || !Uri.TryCreate(u, UriKind.Absolute, out uri))
                {
                    Fail("Cannot resolve destination host");
                    return;
                }
                if (uri.IsFile)
                {
                    ReadFile(uri.LocalPath, handler);
                    return;
                }
                using (HttpRequestMessage req = new HttpRequestMessage(new HttpMethod(verb), uri))
                {
                    if (body != null)
                    {
                        req.Content = new ByteArrayContent(body);
                        req.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(bodyType ?? "application/octet-stream");
                    }
                    foreach (KeyValuePair<string, string> h in headers)
                    {
                        if (h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                        {
                            if (req.Content == null) req.Content = new ByteArrayContent(new byte[0]);
                            req.Content.Headers.Remove(h.Key);
                            req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                        else
                        {
                            req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                    }
                    using (HttpResponseMessage resp = await s_Client.SendAsync(req, HttpCompletionOption.ResponseHeadersRead, token))
                    {
                        foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Headers) m_ResponseHeaders[h.Key] = string.Join(", ", h.Value);
                        foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Content.Headers) m_ResponseHeaders[h.Key] = string.Join(", ", h.Value);
                        long? length = resp.Content.Headers.ContentLength;
                        if (length.HasValue)
                        {
                            m_ResponseHeaders["Content-Length"] = length.Value.ToString();
                            Interlocked.Exchange(ref m_Expected, length.Value);
                        }
                        if (verb != kHttpVerbHEAD)
                        {
                            using (Stream s = await resp.Content.ReadAsStreamAsync(token))
                            {
                                byte[] buf = new byte[81920];
                                int n;
                                while ((n = await s.ReadAsync(buf, 0, buf.Length, token)) > 0)
                                {
                                    // ReceiveData runs on the thread-pool task here, whereas Unity
                                    // calls a script download handler's ReceiveData on the main
                                    // thread.
                                    if (handler != null) handler.ReceiveData(buf, n);
                                    Interlocked.Add(ref m_Received, n);
                                }
                            }
                        }
                        m_ResponseCode = (int)resp.StatusCode;
                        if (m_ResponseCode >= 400) m_Error = "HTTP/1.1 " + m_ResponseCode + " " + resp.ReasonPhrase;
                    }
                }
                m_Done = true;
            }
            catch (OperationCanceledException)
            {
                Fail(m_Aborted ? "Request aborted" : "Request timeout");
            }
            catch (HttpRequestException e)
            {
                Fail(e.InnerException is System.Net.Sockets.SocketException se && se.SocketErrorCode == System.Net.Sockets.SocketError.HostNotFound
                    ? "Cannot resolve destination host"
                    : "Cannot connect to destination host");
            }
            catch (Exception e)
            {
                Fail(e.Message);
            }
        }

        void ReadFile(string path, DownloadHandler handler)
        {
            if (!File.Exists(path))
            {
                Fail("Cannot connect to destination host");
                return;
            }
            byte[] bytes = File.ReadAllBytes(path);
            Interlocked.Exchange(ref m_Expected, bytes.Length);
            if (handler != null) handler.ReceiveData(bytes, bytes.Length);
            Interlocked.Exchange(ref m_Received, bytes.Length);
            m_ResponseCode = 200;
            m_Done = true;
        }

        void Fail(string message)
        {
            m_NetworkError = true;
            m_Error = message;
            m_ResponseCode = 0;
            m_Done = true;
        }

        public void Abort()
        {
            if (m_Cancel == null || m_Done) return;
            m_Aborted = true;
            m_Cancel.Cancel();
        }

        /// <summary>Aborts the request if it is still running.</summary>
        public void Dispose()
        {
            // Only aborts: the download and upload handlers are not disposed, unlike Unity, which
            // by default disposes them along with the request.
            Abort();
        }
    }

    /// <summary>The operation SendWebRequest returns: done when its request is.</summary>
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }

        public UnityWebRequest webRequest { get; private set; }

        public override bool isDone { get { return webRequest.isDone; } }

        public override float progress { get { return webRequest.downloadProgress; } }
    }
}
