// Stand-in for UnityEngine.Object and ScriptableObject (engine not available here).
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextInstanceId;

        int m_InstanceID;
        string m_Name = "";
        internal bool m_Destroyed;
        internal bool m_Destroying;
        internal bool m_DontDestroyOnLoad;

        public Object()
        {
            m_InstanceID = Interlocked.Increment(ref s_NextInstanceId);
        }

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return m_Name; }
        internal virtual void SetName(string value) { m_Name = value ?? ""; }

        public int GetInstanceID() { return m_InstanceID; }

        /// <summary>False once destroyed (what Unity's "== null" tests).</summary>
        internal virtual bool IsAlive { get { return !m_Destroyed; } }

        static bool CompareBaseObjects(Object a, Object b)
        {
            bool aNull = (object)a == null;
            bool bNull = (object)b == null;
            if (aNull && bNull) return true;
            if (bNull) return !a.IsAlive;
            if (aNull) return !b.IsAlive;
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object x, Object y) { return CompareBaseObjects(x, y); }
        public static bool operator !=(Object x, Object y) { return !CompareBaseObjects(x, y); }
        public static implicit operator bool(Object exists) { return !CompareBaseObjects(exists, null); }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return CompareBaseObjects(this, other as Object);
        }

        public override int GetHashCode() { return m_InstanceID; }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        // ---- destroy ----

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        /// <summary>Destroyed at the end of the frame (or t seconds later).</summary>
        public static void Destroy(Object obj, float t)
        {
            if ((object)obj == null) return;
            EngineLoop.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if ((object)obj == null) return;
            // allowDestroyingAssets is ignored in this stub, so every object goes straight to
            // EngineLoop.DestroyNow, whereas Unity refuses to destroy an asset unless that flag is
            // true.
            EngineLoop.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if ((object)target == null) return;
            GameObject go = target as GameObject;
            if ((object)go == null && target is Component c) go = c.gameObject;
            if ((object)go != null)
            {
                // For a child GameObject, or a component on one, this stub silently marks the
                // hierarchy's root, whereas Unity only warns that DontDestroyOnLoad works for root
                // GameObjects or components on them.
                go.transform.root.gameObject.m_DontDestroyOnLoad = true;
            }
            target.m_DontDestroyOnLoad = true;
        }

        // ---- instantiate ----

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, null, false, false, Vector3.zero, Quaternion.identity);
        }
        public static Object Instantiate(Object original, Transform parent)
        {
            return Cloner.Clone(original, parent, true, false, Vector3.zero, Quaternion.identity, false);
        }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return Cloner.Clone(original, parent, true, false, Vector3.zero, Quaternion.identity, instantiateInWorldSpace);
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, null, false, true, position, rotation);
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Cloner.Clone(original, parent, true, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, parent);
        }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Instantiate((Object)original, parent, worldPositionStays);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation, parent);
        }

        /// <summary>Copy of a non-scene object (asset): its fields, a new id, name + "(Clone)".</summary>
        internal virtual Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_InstanceID = Interlocked.Increment(ref s_NextInstanceId);
            copy.m_Destroyed = false;
            copy.m_DontDestroyOnLoad = false;
            copy.m_Name = m_Name + "(Clone)";
            return copy;
        }

        // ---- find ----

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in EngineLoop.EnumerateSceneObjects(type, false)) return o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in EngineLoop.EnumerateSceneObjects(typeof(T), false)) list.Add((T)o);
            return list.ToArray();
        }

        // Like Unity's, the array is of the asked type, so `as Light[]` works on it.
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> list = new List<Object>(EngineLoop.EnumerateSceneObjects(type, false));
            Array typed = Array.CreateInstance(type, list.Count);
            for (int i = 0; i < list.Count; i++) typed.SetValue(list[i], i);
            return (Object[])typed;
        }
    }

    public class ScriptableObject : Object
    {
        public ScriptableObject() { }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            EngineLoop.CallMessage(so, "Awake");
            EngineLoop.CallMessage(so, "OnEnable");
            return so;
        }

        public static ScriptableObject CreateInstance(string className)
        {
            Type t = TypeFinder.Find(className);
            // An unknown class name gives null here with nothing logged, whereas Unity also logs
            // an error saying the instance couldn't be created because there is no script with
            // that name.
            return t == null ? null : CreateInstance(t);
        }
    }
}
