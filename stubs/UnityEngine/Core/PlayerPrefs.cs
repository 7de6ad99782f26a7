// Stand-in for UnityEngine's PlayerPrefs (engine not available here): in memory, saved to PlayerPrefs.txt in the data root.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class PlayerPrefsException : Exception
    {
        public PlayerPrefsException(string error) : base(error) { }
    }

    /// <summary>
    /// Values live in memory; Save (also called on pause and quit) writes them to
    /// &lt;data root&gt;/PlayerPrefs.txt, one "type key value" line each (key and value URL-escaped),
    /// which is read back on first use.
    /// </summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// This lock lets any thread read and write the values, whereas Unity's PlayerPrefs may
        /// only be called from the main thread.
        /// </summary>
        static readonly object s_Lock = new object();
        static Dictionary<string, object> s_Values;

        static string FilePath { get { return Path.Combine(Application.DataRoot, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values == null) s_Values = Load();
                return s_Values;
            }
        }

        static Dictionary<string, object> Load()
        {
            Dictionary<string, object> d = new Dictionary<string, object>();
            string file = FilePath;
            if (!File.Exists(file)) return d;
            foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
            {
                string[] parts = line.Split(' ');
                if (parts.Length != 3) continue;
                string key = Uri.UnescapeDataString(parts[1]);
                string value = Uri.UnescapeDataString(parts[2]);
                switch (parts[0])
                {
                    case "i":
                        int i;
                        if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) d[key] = i;
                        break;
                    case "f":
                        float f;
                        if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) d[key] = f;
                        break;
                    case "s":
                        d[key] = value;
                        break;
                }
            }
            return d;
        }

        public static void SetInt(string key, int value) { lock (s_Lock) Values[key] = value; }
        public static void SetFloat(string key, float value) { lock (s_Lock) Values[key] = value; }
        public static void SetString(string key, string value) { lock (s_Lock) Values[key] = value ?? ""; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            lock (s_Lock)
            {
                object v;
                return Values.TryGetValue(key, out v) && v is int i ? i : defaultValue;
            }
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            lock (s_Lock)
            {
                object v;
                return Values.TryGetValue(key, out v) && v is float f ? f : defaultValue;
            }
        }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            lock (s_Lock)
            {
                object v;
                return Values.TryGetValue(key, out v) && v is string s ? s : defaultValue;
            }
        }

        public static bool HasKey(string key) { lock (s_Lock) return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { lock (s_Lock) Values.Remove(key); }
        public static void DeleteAll() { lock (s_Lock) Values.Clear(); }

        public static void Save()
        {
            lock (s_Lock)
            {
                if (s_Values == null) return;
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, object> kv in s_Values)
                {
                    string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                    string value = kv.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                    sb.Append(type).Append(' ').Append(Uri.EscapeDataString(kv.Key)).Append(' ').Append(Uri.EscapeDataString(value)).Append('\n');
                }
                Directory.CreateDirectory(Application.DataRoot);
                File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
            }
        }

        /// <summary>Drops the values in memory (unsaved changes are lost); the next use reads the file again.</summary>
        internal static void ResetMemory()
        {
            lock (s_Lock) s_Values = null;
        }
    }
}
