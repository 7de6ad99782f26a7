// Stand-in for UnityEngine's AndroidJavaClass/AndroidJavaObject (the Android host activity; no JVM here), answered from AndroidHost.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Stand-in only (no Unity counterpart): the Android app around the player, set by the host program
    /// and tests. Every call on a Java object is logged in Calls and raised through OnCall.
    /// </summary>
    public static class AndroidHost
    {
        public static string Token = "";
        public static string Client = "";
        public static string PlatformType = "";
        public static string HttpBaseUrl = "";
        /// <summary>Answer of GetpersistentDataPath; null answers the path the caller passed (else Application.persistentDataPath).</summary>
        public static string PersistentDataPath;
        /// <summary>The clipboard text (GetCopy).</summary>
        public static string Copy = "";
        public static bool ShowLog = true;

        /// <summary>Every call as "method(arg, ...)" ("class.method(...)" for static calls), oldest first.</summary>
        public static readonly List<string> Calls = new List<string>();

        /// <summary>Raised for every call with its method name ("class.method" for static calls) and arguments.</summary>
        public static event Action<string, object[]> OnCall;

        internal const string NotPaid = "not paid";

        /// <summary>Logs the call; returns (answered, answer).</summary>
        internal static bool Handle(string method, object[] args, out object answer)
        {
            Calls.Add(method + "(" + FormatArgs(args) + ")");
            Action<string, object[]> handler = OnCall;
            if (handler != null) handler(method, args);
            answer = null;
            switch (method)
            {
                case "GetToken": answer = Token; return true;
                case "GetClient": answer = Client; return true;
                case "SetPlatformType": answer = PlatformType; return true;
                case "isShowLog": answer = ShowLog; return true;
                case "getHttpBaseUrl": answer = HttpBaseUrl; return true;
                case "GetCopy": answer = Copy; return true;
                case "GetpersistentDataPath":
                    answer = PersistentDataPath ?? (args.Length > 0 && args[0] is string s ? s : Application.persistentDataPath);
                    return true;
                case "aliPayV2":
                case "wxPayV3":
                    answer = NotPaid;
                    return true;
            }
            return false;
        }

        static string FormatArgs(object[] args)
        {
            List<string> parts = new List<string>();
            foreach (object a in args) parts.Add(Format(a));
            return string.Join(", ", parts);
        }

        static string Format(object a)
        {
            if (a == null) return "null";
            if (a is string s) return s;
            if (a is Array arr)
            {
                List<string> items = new List<string>();
                foreach (object o in arr) items.Add(Format(o));
                return "[" + string.Join(", ", items) + "]";
            }
            if (a is IFormattable f) return f.ToString(null, CultureInfo.InvariantCulture);
            return a.ToString();
        }
    }

    public class AndroidJavaObject
    {
        readonly string m_ClassName;

        internal AndroidJavaObject(string className, bool unused)
        {
            m_ClassName = className;
        }

        public void Call(string methodName, params object[] args)
        {
            object answer;
            AndroidHost.Handle(methodName, args ?? new object[0], out answer);
            Console.WriteLine("[AndroidHost] " + AndroidHost.Calls[AndroidHost.Calls.Count - 1]);
        }

        /// <summary>The host's answer (see AndroidHost) converted to T; default(T) for a call the host doesn't answer.</summary>
        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            object answer;
            if (!AndroidHost.Handle(methodName, args ?? new object[0], out answer))
            {
                Console.WriteLine("[AndroidHost] not answered: " + AndroidHost.Calls[AndroidHost.Calls.Count - 1]);
                return default(ReturnType);
            }
            if (answer == null) return default(ReturnType);
            if (answer is ReturnType t) return t;
            if (typeof(ReturnType) == typeof(string)) return (ReturnType)(object)Convert.ToString(answer, CultureInfo.InvariantCulture);
            return (ReturnType)Convert.ChangeType(answer, typeof(ReturnType), CultureInfo.InvariantCulture);
        }

        public override string ToString() { return m_ClassName; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string m_Name;

        public AndroidJavaClass(string className) : base(className, false)
        {
            m_Name = className;
        }

        /// <summary>"currentActivity" is the host activity; any other field is logged and default(T).</summary>
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (fieldName == "currentActivity" && typeof(FieldType) == typeof(AndroidJavaObject))
            {
                return (FieldType)(object)new AndroidJavaObject("currentActivity", false);
            }
            Console.WriteLine("[AndroidHost] no static field " + m_Name + "." + fieldName);
            return default(FieldType);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            object answer;
            AndroidHost.Handle(m_Name + "." + methodName, args ?? new object[0], out answer);
            Console.WriteLine("[AndroidHost] " + AndroidHost.Calls[AndroidHost.Calls.Count - 1]);
        }
    }
}
