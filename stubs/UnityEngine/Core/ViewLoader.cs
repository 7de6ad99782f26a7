// Stand-in for Unity's prefab loading (engine not available here): builds a view (prefab) from JSON.
//
// View JSON format (one file per view, <Resources root>/<path>.json):
//   {"name":"HomePagePanel",              name of the object (root: defaults to the file name; children: required)
//    "rect":true,                         RectTransform (true) or Transform (false); default: the parent's, root true
//    "active":true,                       activeSelf, default true
//    "components":["HomePagePanel","Image"],   component types by simple or full name, any loaded assembly
//    "fields":{"HomePagePanel.m_Title":"text","Text.text":"Hello"},
//                                         "Component.member" (or just "member": the first component having it)
//                                         set to a string, number, bool (enums by name or number, Color as
//                                         "#RRGGBB[AA]"); a GameObject/Component member takes the path of a
//                                         descendant (relative to this object, else to the root, else any object
//                                         of the view with that name; made if missing; "/..." from the root, "/" the
//                                         root itself), an array/List member of
//                                         them a JSON array of such paths; an array/List of values a JSON array of values
//                                         (a dropdown's "options": its texts, ["A","B"])
//                                         ; an event member (a button's "onClick") takes its stored calls:
//                                         [{"target":"path of a GameObject","method":"SetActive","argument":true}]
//    "counts":{"m_Items":3},              element count for array/List members filled below ("member" or "Component.member")
//    "children":[{"name":"btnScan","components":["Button","Image"],"children":[...]}]}
//
// Filling: every serialized field (public, or [SerializeField]; not static, readonly or [NonSerialized]) of the
// view's components, declared by a class outside this engine stand-in, whose type is GameObject or a Component and
// which the view leaves unset (a member set to null in "fields" stays null) gets the descendant named after the field (exact name first, then ignoring case), or
// else a new child of that name carrying that component (an abstract type gets its first concrete subclass by name);
// an array or List<T> of them gets "counts" elements (default 0): descendants or new children named field_0, field_1...
// New children are filled the same way, to a depth of 3. The view is a template: not in the scene, no life cycle;
// Instantiate copies it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    static class ViewLoader
    {
        const int kMaxFillDepth = 3;

        sealed class Node
        {
            public GameObject Go;
            public JsonElement Json;
            public bool Rect;
        }

        internal static bool LooksLikeView(string json)
        {
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json, Options))
                {
                    JsonElement r = doc.RootElement;
                    return r.ValueKind == JsonValueKind.Object &&
                           (r.TryGetProperty("components", out _) || r.TryGetProperty("children", out _) || r.TryGetProperty("rect", out _));
                }
            }
            catch (JsonException)
            {
                return false;
            }
        }

        static JsonDocumentOptions Options
        {
            get
            {
                JsonDocumentOptions o = new JsonDocumentOptions();
                o.AllowTrailingCommas = true;
                o.CommentHandling = JsonCommentHandling.Skip;
                return o;
            }
        }

        internal static GameObject Load(string json, string defaultName, string path)
        {
            JsonDocument doc;
            try
            {
                doc = JsonDocument.Parse(json, Options);
            }
            catch (JsonException e)
            {
                Debug.LogError("View '" + path + "' is not valid JSON: " + e.Message);
                return null;
            }
            using (doc)
            {
                List<Node> nodes = new List<Node>();
                GameObject root = Build(doc.RootElement, null, true, defaultName, path, nodes);
                foreach (Node n in nodes) ApplyFields(n, root, path);
                foreach (Node n in nodes)
                {
                    foreach (Component c in n.Go.m_Components.ToArray()) Fill(c, n.Json, n.Rect, 0);
                }
                return root;
            }
        }

        static GameObject Build(JsonElement e, Transform parent, bool defaultRect, string defaultName, string path, List<Node> nodes)
        {
            string name = Str(e, "name") ?? defaultName ?? "GameObject";
            bool rect = Bool(e, "rect", defaultRect);
            GameObject go = new GameObject(name, parent, rect, (object)parent == null);
            go.m_ActiveSelf = Bool(e, "active", true);
            JsonElement comps;
            if (e.TryGetProperty("components", out comps) && comps.ValueKind == JsonValueKind.Array)
            {
                foreach (JsonElement ce in comps.EnumerateArray())
                {
                    string typeName = ce.GetString();
                    Type t = TypeFinder.Find(typeName);
                    if (t == null || !typeof(Component).IsAssignableFrom(t))
                    {
                        Debug.LogWarning("View '" + path + "': no component type '" + typeName + "' (on " + name + ")");
                        continue;
                    }
                    if (go.FindComponent(t) != null && typeof(Transform).IsAssignableFrom(t)) continue;
                    go.AddComponent(t);
                }
            }
            Node node = new Node();
            node.Go = go;
            node.Json = e.Clone();
            node.Rect = rect;
            nodes.Add(node);
            JsonElement children;
            if (e.TryGetProperty("children", out children) && children.ValueKind == JsonValueKind.Array)
            {
                foreach (JsonElement ch in children.EnumerateArray())
                {
                    Build(ch, go.m_Transform, rect, null, path, nodes);
                }
            }
            return go;
        }

        static string Str(JsonElement e, string prop)
        {
            JsonElement v;
            return e.ValueKind == JsonValueKind.Object && e.TryGetProperty(prop, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;
        }

        static bool Bool(JsonElement e, string prop, bool fallback)
        {
            JsonElement v;
            if (e.ValueKind != JsonValueKind.Object || !e.TryGetProperty(prop, out v)) return fallback;
            if (v.ValueKind == JsonValueKind.True) return true;
            if (v.ValueKind == JsonValueKind.False) return false;
            return fallback;
        }

        // ---- "fields" ----

        static void ApplyFields(Node n, GameObject root, string path)
        {
            JsonElement fields;
            if (!n.Json.TryGetProperty("fields", out fields) || fields.ValueKind != JsonValueKind.Object) return;
            foreach (JsonProperty p in fields.EnumerateObject())
            {
                string compName = null, member = p.Name;
                int dot = p.Name.LastIndexOf('.');
                if (dot > 0)
                {
                    compName = p.Name.Substring(0, dot);
                    member = p.Name.Substring(dot + 1);
                }
                bool done = false;
                foreach (Component c in n.Go.m_Components.ToArray())
                {
                    if (compName != null && !TypeMatches(c.GetType(), compName)) continue;
                    MemberInfo m = FindMember(c.GetType(), member);
                    if (m == null) continue;
                    Type mt = MemberType(m);
                    object value;
                    if (!Convert(p.Value, mt, n, root, out value))
                    {
                        Debug.LogWarning("View '" + path + "': can't set " + p.Name + " on " + n.Go.name + " from " + p.Value.GetRawText());
                    }
                    else
                    {
                        SetMember(c, m, value);
                    }
                    done = true;
                    break;
                }
                if (!done) Debug.LogWarning("View '" + path + "': no member " + p.Name + " on " + n.Go.name);
            }
        }

        static bool TypeMatches(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
            {
                if (t.Name == name || t.FullName == name) return true;
            }
            return false;
        }

        static MemberInfo FindMember(Type type, string name)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (int pass = 0; pass < 2; pass++)
            {
                StringComparison cmp = pass == 0 ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (PropertyInfo p in t.GetProperties(flags))
                    {
                        if (string.Equals(p.Name, name, cmp) && p.CanWrite && p.GetIndexParameters().Length == 0) return p;
                    }
                    foreach (FieldInfo f in t.GetFields(flags))
                    {
                        if (string.Equals(f.Name, name, cmp)) return f;
                    }
                }
            }
            return null;
        }

        static Type MemberType(MemberInfo m)
        {
            return m is FieldInfo f ? f.FieldType : ((PropertyInfo)m).PropertyType;
        }

        static void SetMember(object target, MemberInfo m, object value)
        {
            try
            {
                if (m is FieldInfo f) f.SetValue(target, value);
                else ((PropertyInfo)m).SetValue(target, value);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        static bool Convert(JsonElement v, Type t, Node n, GameObject root, out object value)
        {
            value = null;
            try
            {
                if (v.ValueKind == JsonValueKind.Null) return !t.IsValueType;
                if (typeof(Events.UnityEventBase).IsAssignableFrom(t))
                {
                    // an event's stored calls: an array of {"target": path of a GameObject, "method", "argument" (optional)}
                    if (v.ValueKind != JsonValueKind.Array) return false;
                    Events.UnityEventBase ev = (Events.UnityEventBase)Activator.CreateInstance(t);
                    foreach (JsonElement call in v.EnumerateArray())
                    {
                        GameObject target = (GameObject)Resolve(Str(call, "target"), typeof(GameObject), n, root);
                        JsonElement arg;
                        int argCount = call.TryGetProperty("argument", out arg) ? 1 : 0;
                        string method = Str(call, "method");
                        MethodInfo m = Array.Find(typeof(GameObject).GetMethods(), x => x.Name == method && x.GetParameters().Length == argCount);
                        object argument = null;
                        if (m == null || (argCount == 1 && !Convert(arg, m.GetParameters()[0].ParameterType, n, root, out argument))) return false;
                        ev.AddPersistentCall(target, m, argCount == 1 ? new[] { argument } : new object[0]);
                    }
                    value = ev;
                    return true;
                }
                if (IsObjectRef(t))
                {
                    if (v.ValueKind != JsonValueKind.String) return false;
                    value = Resolve(v.GetString(), t, n, root);
                    return true;
                }
                Type et = ElementType(t);
                if (et != null && IsObjectRef(et))
                {
                    if (v.ValueKind != JsonValueKind.Array) return false;
                    List<object> items = new List<object>();
                    foreach (JsonElement item in v.EnumerateArray())
                    {
                        items.Add(item.ValueKind == JsonValueKind.String ? Resolve(item.GetString(), et, n, root) : null);
                    }
                    value = MakeCollection(t, et, items);
                    return true;
                }
                if (et != null && v.ValueKind == JsonValueKind.Array)
                {
                    // An array/List of values (strings, numbers, enums...): each element converted alike.
                    List<object> items = new List<object>();
                    foreach (JsonElement item in v.EnumerateArray())
                    {
                        object one;
                        if (!Convert(item, et, n, root, out one)) return false;
                        items.Add(one);
                    }
                    value = MakeCollection(t, et, items);
                    return true;
                }
                if (t == typeof(UI.Dropdown.OptionData) && v.ValueKind == JsonValueKind.String)
                {
                    value = new UI.Dropdown.OptionData(v.GetString());
                    return true;
                }
                if (t == typeof(string))
                {
                    value = v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
                    return true;
                }
                if (t == typeof(bool))
                {
                    if (v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.False) value = v.GetBoolean();
                    else value = bool.Parse(v.GetString());
                    return true;
                }
                if (t.IsEnum)
                {
                    value = v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
                    return true;
                }
                if (t == typeof(Color) || t == typeof(Color32))
                {
                    Color c;
                    if (v.ValueKind != JsonValueKind.String || !ColorUtility.TryParseHtmlString(v.GetString(), out c)) return false;
                    value = t == typeof(Color) ? (object)c : (Color32)c;
                    return true;
                }
                if (t.IsPrimitive || t == typeof(decimal))
                {
                    double d = v.ValueKind == JsonValueKind.String ? double.Parse(v.GetString(), CultureInfo.InvariantCulture) : v.GetDouble();
                    value = System.Convert.ChangeType(d, t, CultureInfo.InvariantCulture);
                    return true;
                }
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidOperationException || e is OverflowException)
            {
                return false;
            }
            return false;
        }

        /// <summary>A descendant of the node by path, else of the root, else any object of the view by name; made under the node if missing.</summary>
        static object Resolve(string path, Type t, Node n, GameObject root)
        {
            // a path starting with "/" is from the view's root ("/" alone: the root itself)
            Transform found = path.StartsWith("/") ? root.m_Transform.Find(path) : n.Go.m_Transform.Find(path);
            if ((object)found == null) found = root.m_Transform.Find(path);
            if ((object)found == null)
            {
                string last = path.Contains("/") ? path.Substring(path.LastIndexOf('/') + 1) : path;
                found = FindByName(root.m_Transform, last, StringComparison.Ordinal);
            }
            // Unity never creates a referenced object while loading a prefab. Here a path that
            // matches nothing still yields an object: a new child named after the path's last part
            // is made under the node. So a misspelt path shows up as an extra empty child, not as
            // a null reference.
            if ((object)found == null)
            {
                string last = path.Contains("/") ? path.Substring(path.LastIndexOf('/') + 1) : path;
                GameObject made = new GameObject(last, n.Go.m_Transform, n.Rect, false);
                found = made.m_Transform;
            }
            return ObjectOn(found.m_GameObject, t);
        }

        static bool IsObjectRef(Type t)
        {
            return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
        }

        static Type ElementType(Type t)
        {
            if (t.IsArray && t.GetArrayRank() == 1) return t.GetElementType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        static object MakeCollection(Type t, Type et, List<object> items)
        {
            if (t.IsArray)
            {
                Array a = Array.CreateInstance(et, items.Count);
                for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                return a;
            }
            IList list = (IList)Activator.CreateInstance(t);
            foreach (object o in items) list.Add(o);
            return list;
        }

        /// <summary>The object itself (GameObject) or its component of type t, added when missing.</summary>
        static object ObjectOn(GameObject go, Type t)
        {
            if (t == typeof(GameObject)) return go;
            Component c = go.FindComponent(t);
            if ((object)c != null) return c;
            Type concrete = Concrete(t);
            return concrete == null ? null : go.AddComponent(concrete);
        }

        static readonly Dictionary<Type, Type> s_Concrete = new Dictionary<Type, Type>();

        /// <summary>t itself, or for an abstract t its first concrete subclass by name (in t's assembly, then any).</summary>
        static Type Concrete(Type t)
        {
            if (!t.IsAbstract && !t.IsInterface) return t;
            lock (s_Concrete)
            {
                Type c;
                if (s_Concrete.TryGetValue(t, out c)) return c;
                List<Type> candidates = new List<Type>();
                foreach (Type x in TypeFinder.SafeTypes(t.Assembly))
                {
                    if (!x.IsAbstract && !x.IsInterface && !x.ContainsGenericParameters && t.IsAssignableFrom(x) && typeof(Component).IsAssignableFrom(x)) candidates.Add(x);
                }
                if (candidates.Count == 0)
                {
                    foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        if (a.IsDynamic) continue;
                        foreach (Type x in TypeFinder.SafeTypes(a))
                        {
                            if (!x.IsAbstract && !x.IsInterface && !x.ContainsGenericParameters && t.IsAssignableFrom(x) && typeof(Component).IsAssignableFrom(x)) candidates.Add(x);
                        }
                    }
                }
                candidates.Sort((a, b) => string.CompareOrdinal(a.Name, b.Name));
                c = candidates.Count > 0 ? candidates[0] : null;
                s_Concrete[t] = c;
                return c;
            }
        }

        // ---- filling ----

        static void Fill(Component c, JsonElement json, bool rect, int depth)
        {
            if (depth >= kMaxFillDepth || c.m_Destroyed) return;
            GameObject go = c.m_GameObject;
            Assembly engine = typeof(Object).Assembly;
            for (Type t = c.GetType(); t != null && t.Assembly != engine; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    Type ft = f.FieldType;
                    if (IsObjectRef(ft))
                    {
                        object current = f.GetValue(c);
                        if (current is Object o && o) continue;
                        if (SetToNull(json, c.GetType(), f.Name)) continue;
                        // In Unity, an unassigned serialized reference on a loaded prefab stays
                        // null. Here it is given a descendant or a new child instead, so code that
                        // tests such a field for null sees an object unless "fields" sets it to
                        // null.
                        FillSingle(c, f, ft, go, rect, depth);
                        continue;
                    }
                    Type et = ElementType(ft);
                    if (et == null || !IsObjectRef(et)) continue;
                    object cur = f.GetValue(c);
                    if (cur is ICollection col && col.Count > 0) continue;
                    int count = Count(json, c.GetType(), f.Name);
                    List<object> items = new List<object>();
                    for (int i = 0; i < count; i++)
                    {
                        items.Add(FindOrMake(go, f.Name + "_" + i, et, rect, depth));
                    }
                    f.SetValue(c, MakeCollection(ft, et, items));
                }
            }
        }

        /// <summary>The view's "fields" sets this member to null: it stays unset (not filled).</summary>
        static bool SetToNull(JsonElement json, Type compType, string field)
        {
            JsonElement fields, v;
            if (json.ValueKind != JsonValueKind.Object || !json.TryGetProperty("fields", out fields) || fields.ValueKind != JsonValueKind.Object) return false;
            return (fields.TryGetProperty(compType.Name + "." + field, out v) || fields.TryGetProperty(field, out v)) && v.ValueKind == JsonValueKind.Null;
        }

        static void FillSingle(Component c, FieldInfo f, Type ft, GameObject go, bool rect, int depth)
        {
            object value = FindOrMake(go, f.Name, ft, rect, depth);
            if (value != null) f.SetValue(c, value);
        }

        /// <summary>The descendant named so (exact, then ignoring case) with that component, else a new child carrying it (then filled too).</summary>
        static object FindOrMake(GameObject go, string name, Type t, bool rect, int depth)
        {
            Transform found = FindByName(go.m_Transform, name, StringComparison.Ordinal);
            if ((object)found == null) found = FindByName(go.m_Transform, name, StringComparison.OrdinalIgnoreCase);
            if ((object)found != null) return ObjectOn(found.m_GameObject, t);
            GameObject child = new GameObject(name, go.m_Transform, rect, false);
            object made = ObjectOn(child, t);
            foreach (Component c in child.m_Components.ToArray())
            {
                if (!(c is Transform)) Fill(c, default(JsonElement), rect, depth + 1);
            }
            return made;
        }

        /// <summary>Breadth first among the descendants (not the object itself).</summary>
        static Transform FindByName(Transform from, string name, StringComparison cmp)
        {
            Queue<Transform> queue = new Queue<Transform>(from.m_Children);
            while (queue.Count > 0)
            {
                Transform t = queue.Dequeue();
                if (string.Equals(t.m_GameObject.name, name, cmp)) return t;
                foreach (Transform c in t.m_Children) queue.Enqueue(c);
            }
            return null;
        }

        static int Count(JsonElement json, Type compType, string field)
        {
            JsonElement counts;
            if (json.ValueKind != JsonValueKind.Object || !json.TryGetProperty("counts", out counts) || counts.ValueKind != JsonValueKind.Object) return 0;
            foreach (JsonProperty p in counts.EnumerateObject())
            {
                string key = p.Name;
                int dot = key.LastIndexOf('.');
                if (dot > 0)
                {
                    if (!TypeMatches(compType, key.Substring(0, dot))) continue;
                    key = key.Substring(dot + 1);
                }
                if (key == field && p.Value.ValueKind == JsonValueKind.Number) return Math.Max(0, p.Value.GetInt32());
            }
            return 0;
        }
    }
}
