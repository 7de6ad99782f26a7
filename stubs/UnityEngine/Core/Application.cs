// Stand-in for UnityEngine's Application, RuntimePlatform, NetworkReachability and SystemInfo (engine not available here).
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        static string s_DataRoot = Path.GetFullPath("PlayerData");
        static NetworkReachability s_Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>Stand-in only: the folder under which persistentDataPath, streamingAssetsPath, dataPath and temporaryCachePath lie (default ./PlayerData).</summary>
        public static void SetDataRoot(string path)
        {
            s_DataRoot = Path.GetFullPath(path);
            PlayerPrefs.ResetMemory();
        }

        /// <summary>Stand-in only: the current data root.</summary>
        public static string DataRoot { get { return s_DataRoot; } }

        static string Folder(string name)
        {
            string p = Path.Combine(s_DataRoot, name);
            Directory.CreateDirectory(p);
            return p;
        }

        public static string persistentDataPath { get { return Folder("persistent"); } }
        public static string streamingAssetsPath { get { return Folder("StreamingAssets"); } }
        public static string dataPath { get { return Folder("Data"); } }
        public static string temporaryCachePath { get { return Folder("Cache"); } }

        /// <summary>
        /// Fixed values whatever the host, unlike Unity, which reports the platform, mobile and
        /// editor state of the running player.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isMobilePlatform { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// Fixed strings here; Unity reads the version and bundle identifier from the player
        /// settings.
        /// </summary>
        public static string version { get { return "1.0"; } }
        public static string identifier { get { return "com.standin.textbook"; } }

        /// <summary>Settable by the host (stand-in): the device's network state.</summary>
        public static NetworkReachability internetReachability
        {
            get { return s_Reachability; }
            set { s_Reachability = value; }
        }

        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;

        public static event LogCallback logMessageReceived;
        public static event Action quitting;

        /// <summary>No browser here: the address is logged.</summary>
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void Quit() { EngineLoop.Quit(); }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback main = logMessageReceived;
            if (main == null) return;
            if (!EngineLoop.OnLoopThread)
            {
                // like Unity: logMessageReceived runs on the main (loop) thread
                EngineLoop.Post(() => RaiseMain(condition, stackTrace, type));
                return;
            }
            RaiseMain(condition, stackTrace, type);
        }

        static void RaiseMain(string condition, string stackTrace, LogType type)
        {
            LogCallback main = logMessageReceived;
            if (main != null)
            {
                try { main(condition, stackTrace, type); }
                catch (Exception) { }
            }
        }

        internal static void RaiseQuitting()
        {
            Action q = quitting;
            if (q == null) return;
            try { q(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static void ResetState()
        {
            logMessageReceived = null;
            quitting = null;
            s_Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            runInBackground = false;
            targetFrameRate = -1;
            Debug.ResetState();
        }
    }

    public static class SystemInfo
    {
        /// <summary>A GUID kept in the data root, made on first use.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Path.Combine(Application.DataRoot, "device-id.txt");
                try
                {
                    if (File.Exists(file))
                    {
                        string id = File.ReadAllText(file).Trim();
                        if (id.Length > 0) return id;
                    }
                    Directory.CreateDirectory(Application.DataRoot);
                    string made = Guid.NewGuid().ToString("N");
                    File.WriteAllText(file, made);
                    return made;
                }
                catch (IOException)
                {
                    return Environment.MachineName.ToLowerInvariant();
                }
            }
        }

        /// <summary>
        /// A fixed model name, and the host's OS description labelled as Android; Unity reports the
        /// real device and system.
        /// </summary>
        public static string deviceModel { get { return "StandIn Android Device"; } }
        public static string operatingSystem { get { return "Android OS (stand-in on " + RuntimeInformation.OSDescription + ")"; } }
    }
}
