// Stand-in for the Unity engine's object copying behind Object.Instantiate (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Instantiate as a deep copy of a hierarchy: every GameObject and component is copied, and
    /// references to objects inside the copied hierarchy (also inside arrays, List&lt;T&gt; and
    /// [Serializable] classes) point at the copies. Fields are copied the way Unity serializes them
    /// for the project's own classes (public or [SerializeField], not [NonSerialized] or readonly;
    /// others keep what the new object's constructor gave them); classes of the stand-in assemblies
    /// keep their state in private fields, so all their fields are copied. Delegates are never copied.
    /// </summary>
    static class Cloner
    {
        const string kProjectAssembly = "Assembly-CSharp";

        internal static Object Clone(Object original, Transform parent, bool hasParent, bool setPosRot, Vector3 pos, Quaternion rot, bool worldStays = false)
        {
            if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            if ((object)srcGo == null && original is Component comp) srcGo = comp.m_GameObject;
            if ((object)srcGo == null)
            {
                return original.CloneAsset();
            }
            if ((object)parent != null && parent.m_Destroyed) parent = null;

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject dst = CloneShell(srcGo, null, map, pairs);
            foreach (KeyValuePair<Component, Component> p in pairs)
            {
                CopyFields(p.Key, p.Value, p.Key.GetType(), map, 0);
            }

            Transform st = srcGo.m_Transform;
            Transform dt = dst.m_Transform;
            dst.m_TemplateRoot = false;
            if (hasParent && (object)parent != null)
            {
                dt.m_Parent = parent;
                parent.m_Children.Add(dt);
                if (setPosRot)
                {
                    dt.position = pos;
                    dt.rotation = rot;
                }
                else if (worldStays)
                {
                    Vector3 ws = st.lossyScale;
                    Vector3 ps = parent.lossyScale;
                    dt.m_LocalScale = new Vector3(ps.x != 0f ? ws.x / ps.x : 0f, ps.y != 0f ? ws.y / ps.y : 0f, ps.z != 0f ? ws.z / ps.z : 0f);
                    dt.rotation = st.rotation;
                    dt.position = st.position;
                }
            }
            else
            {
                EngineLoop.AddRoot(dst);
                dt.rotation = setPosRot ? rot : st.rotation;
                dt.position = setPosRot ? pos : st.position;
            }
            dst.name = srcGo.name + "(Clone)";
            EngineLoop.Reconcile(dst);
            if (original is GameObject) return dst;
            object copy;
            return map.TryGetValue(original, out copy) ? (Object)copy : null;
        }

        static GameObject CloneShell(GameObject src, GameObject parentDst, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject g = new GameObject(src.name, (object)parentDst == null ? null : parentDst.m_Transform, src.m_Transform is RectTransform, (object)parentDst == null);
            map[src] = g;
            map[src.m_Transform] = g.m_Transform;
            g.m_ActiveSelf = src.m_ActiveSelf;
            g.layer = src.layer;
            g.tag = src.tag;
            g.isStatic = src.isStatic;
            g.m_Transform.CopyLocalFrom(src.m_Transform);
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component nc = (Component)CreateInstance(c.GetType());
                nc.m_GameObject = g;
                g.m_Components.Add(nc);
                if (c is Behaviour b) ((Behaviour)nc).m_Enabled = b.m_Enabled;
                map[c] = nc;
                pairs.Add(new KeyValuePair<Component, Component>(c, nc));
            }
            foreach (Transform child in src.m_Transform.m_Children)
            {
                if (child.m_GameObject.m_Destroyed) continue;
                CloneShell(child.m_GameObject, g, map, pairs);
            }
            return g;
        }

        internal static object CreateInstance(Type t)
        {
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(t);
            }
        }

        static bool IsEngineBase(Type t)
        {
            return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) ||
                   t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(RectTransform) ||
                   t == typeof(GameObject) || t == typeof(ScriptableObject) || t == typeof(ValueType);
        }

        static bool IsProjectType(Type t)
        {
            return t.Assembly.GetName().Name == kProjectAssembly;
        }

        static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
        {
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
            {
                // Only the assembly named Assembly-CSharp gets Unity's field rules. Classes from
                // any other assembly have every instance field copied, private and readonly ones
                // included, whereas Unity applies the same serialization rules to scripts in every
                // assembly.
                bool unityRules = IsProjectType(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (unityRules)
                    {
                        if (f.IsInitOnly) continue;
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    }
                    object value = f.GetValue(src);
                    object fresh = f.GetValue(dst);
                    object copy;
                    if (TryCopyValue(value, fresh, map, unityRules, depth, out copy))
                    {
                        f.SetValue(dst, copy);
                    }
                }
            }
        }

        static bool IsPlainValue(Type vt)
        {
            return vt.IsPrimitive || vt.IsEnum || vt == typeof(string) || vt == typeof(decimal) ||
                   vt == typeof(DateTime) || vt == typeof(TimeSpan) || vt == typeof(Guid);
        }

        static bool IsSystemType(Type vt)
        {
            return vt.Assembly == typeof(object).Assembly || (vt.Namespace != null && vt.Namespace.StartsWith("System"));
        }

        /// <summary>False: leave the new object's own value in place.</summary>
        static bool TryCopyValue(object value, object fresh, Dictionary<object, object> map, bool unityRules, int depth, out object copy)
        {
            copy = null;
            // A null field is copied as null here. Unity's serializer differs: for a serialized
            // field of a [Serializable] class, an array or a List<T>, it gives the clone a new
            // empty instance instead of null.
            if (value == null) return true;
            Type vt = value.GetType();
            if (value is Object uo)
            {
                object mapped;
                copy = map.TryGetValue(uo, out mapped) ? mapped : uo;
                return true;
            }
            if (IsPlainValue(vt))
            {
                copy = value;
                return true;
            }
            if (value is Delegate) return false;
            // Every struct that is not from the engine or System assemblies is copied field by
            // field here, even when it lacks [Serializable]. Unity serializes a custom struct
            // field only when the struct is marked [Serializable]; otherwise the clone keeps the
            // struct's default value.
            if (vt.IsValueType)
            {
                if (vt.Assembly == typeof(Object).Assembly || IsSystemType(vt) || depth > 8)
                {
                    copy = value;
                    return true;
                }
                object boxed = RuntimeHelpers.GetUninitializedObject(vt);
                CopyFields(value, boxed, vt, map, depth + 1);
                copy = boxed;
                return true;
            }
            if (vt.IsArray)
            {
                Type et = vt.GetElementType();
                Array a = (Array)value;
                if (typeof(Delegate).IsAssignableFrom(et)) return false;
                // Unity serializes neither multidimensional nor jagged arrays, so such a field
                // keeps its constructor value in the clone. This stub copies both kinds: a
                // multidimensional array shallowly through Array.Clone, and a jagged array element
                // by element.
                if (a.Rank != 1)
                {
                    copy = a.Clone();
                    return true;
                }
                Array na = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object item;
                    if (TryCopyValue(a.GetValue(i), null, map, unityRules, depth + 1, out item)) na.SetValue(item, i);
                }
                copy = na;
                return true;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = vt.GetGenericArguments()[0];
                if (typeof(Delegate).IsAssignableFrom(et)) return false;
                IList nl = (IList)Activator.CreateInstance(vt);
                foreach (object o in (IList)value)
                {
                    object item;
                    nl.Add(TryCopyValue(o, null, map, unityRules, depth + 1, out item) ? item : null);
                }
                copy = nl;
                return true;
            }
            // The choice here rests on the runtime type of the value. Unity instead goes by the
            // field's declared type, so a derived [Serializable] object held in a base-class field
            // is copied whole here, while Unity stores it as the declared type. An object in an
            // interface or object field is also copied here, while Unity skips that field unless
            // it uses SerializeReference.
            if (depth <= 8 && vt.IsDefined(typeof(SerializableAttribute), false) && !IsSystemType(vt))
            {
                object inst = CreateInstance(vt);
                CopyFields(value, inst, vt, map, depth + 1);
                copy = inst;
                return true;
            }
            if (unityRules || fresh != null) return false;
            copy = value;
            return true;
        }
    }
}
