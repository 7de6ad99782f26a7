// Part of the XLua stand-in: the conversions between C# and MoonSharp values, Lua functions as C#
// delegates (both when C# reads them from a table and when Lua passes them to a C# method), and the
// CS namespace table that maps CS.<namespace>.<Type> onto the loaded types.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using MoonSharp.Interpreter;

namespace XLua
{
    internal static class LuaBridge
    {
        private static readonly HashSet<Type> converted = new HashSet<Type>();
        private static readonly HashSet<Assembly> scanned = new HashSet<Assembly>();
        private static readonly object sync = new object();

        public static void RegisterCommonDelegates()
        {
            RegisterDelegate(typeof(Action));
            ScanAssemblies();
        }

        static bool IsOwnAssembly(Assembly a)
        {
            string n = a.GetName().Name;
            return !(a.IsDynamic || n.StartsWith("System") || n.StartsWith("Microsoft") || n.StartsWith("MoonSharp")
                || n.StartsWith("netstandard") || n.StartsWith("mscorlib") || n.StartsWith("xunit") || n.StartsWith("LitJson"));
        }

        static IEnumerable<Type> TypesOf(Assembly a)
        {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        // Every closed delegate type that a public method takes or a public field holds in the
        // program's assemblies gets a converter, so a Lua function can be handed to it.
        public static void ScanAssemblies()
        {
            lock (sync)
            {
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (!IsOwnAssembly(a) || !scanned.Add(a)) continue;
                    foreach (Type t in TypesOf(a))
                    {
                        if (t.ContainsGenericParameters && !t.IsGenericTypeDefinition) continue;
                        foreach (MethodInfo m in t.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly))
                        {
                            foreach (ParameterInfo p in m.GetParameters()) RegisterDelegate(p.ParameterType);
                        }
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly))
                        {
                            RegisterDelegate(f.FieldType);
                        }
                    }
                }
            }
        }

        static void RegisterDelegate(Type t)
        {
            if (!typeof(Delegate).IsAssignableFrom(t) || t == typeof(Delegate) || t == typeof(MulticastDelegate) || t.ContainsGenericParameters) return;
            if (!converted.Add(t)) return;
            Script.GlobalOptions.CustomConverters.SetScriptToClrCustomConversion(DataType.Function, t,
                v => MakeDelegate(null, t, v.Function));
        }

        public static DynValue ToLua(Script script, object obj)
        {
            if (obj == null) return DynValue.Nil;
            if (obj is DynValue dv) return dv;
            if (obj is LuaTable lt) return DynValue.NewTable(lt.table);
            if (obj is LuaFunction lf) return DynValue.NewClosure(lf.closure);
            if (obj is UnityEngine.Object uo && uo == null) return DynValue.Nil;
            if (obj is Delegate d) RegisterDelegate(d.GetType());
            return DynValue.FromObject(script, obj);
        }

        public static object ToClr(LuaEnv env, DynValue v, Type type)
        {
            if (v == null || v.IsNil())
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type == typeof(DynValue)) return v;
            if (type == typeof(LuaTable)) return v.Type == DataType.Table ? new LuaTable(env, v.Table) : null;
            if (type == typeof(LuaFunction)) return v.Type == DataType.Function ? new LuaFunction(env, v.Function) : null;
            if (typeof(Delegate).IsAssignableFrom(type))
            {
                if (v.Type == DataType.Function) return MakeDelegate(env, type, v.Function);
                if (v.Type == DataType.UserData && type.IsInstanceOfType(v.UserData.Object)) return v.UserData.Object;
                return null;
            }
            if (type == typeof(object))
            {
                if (v.Type == DataType.Table) return new LuaTable(env, v.Table);
                if (v.Type == DataType.Function) return new LuaFunction(env, v.Function);
                return v.ToObject();
            }
            return v.ToObject(type);
        }

        public static object[] ToObjects(LuaEnv env, DynValue ret)
        {
            if (ret == null || ret.IsVoid()) return new object[0];
            if (ret.Type == DataType.Tuple) return ret.Tuple.Select(x => ToClr(env, x, typeof(object))).ToArray();
            return new object[] { ToClr(env, ret, typeof(object)) };
        }

        // Calls the closure with the delegate's arguments and converts its first result.
        public static object Invoke(Closure closure, Type returnType, object[] args)
        {
            Script script = closure.OwnerScript;
            DynValue[] luaArgs = args.Select(a => ToLua(script, a)).ToArray();
            DynValue ret = closure.Call(luaArgs);
            if (returnType == typeof(void)) return null;
            if (ret.Type == DataType.Tuple) ret = ret.Tuple.Length > 0 ? ret.Tuple[0] : DynValue.Nil;
            return ToClr(null, ret, returnType);
        }

        public static Delegate MakeDelegate(LuaEnv env, Type delegateType, Closure closure)
        {
            MethodInfo invoke = delegateType.GetMethod("Invoke");
            ParameterExpression[] ps = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            Expression call = Expression.Call(typeof(LuaBridge).GetMethod(nameof(Invoke)),
                Expression.Constant(closure), Expression.Constant(invoke.ReturnType, typeof(Type)),
                Expression.NewArrayInit(typeof(object), ps.Select(p => (Expression)Expression.Convert(p, typeof(object)))));
            Expression body = invoke.ReturnType == typeof(void) ? call : Expression.Convert(call, invoke.ReturnType);
            return Expression.Lambda(delegateType, body, ps).Compile();
        }

        // CS.<namespace>...: a table whose missing keys resolve to a type (its static side, which
        // constructs when called) or to a deeper namespace.
        public static DynValue NamespaceTable(Script script, string prefix)
        {
            Table t = new Table(script);
            Table meta = new Table(script);
            meta["__index"] = DynValue.NewCallback((ctx, args) =>
            {
                string key = args[1].CastToString();
                string full = prefix.Length == 0 ? key : prefix + "." + key;
                Type type = FindType(full);
                DynValue value;
                if (type != null)
                {
                    value = TypeTable(script, type);
                }
                else if (NamespaceExists(full))
                {
                    value = NamespaceTable(script, full);
                }
                else
                {
                    // A name that is neither a type nor a namespace gives nil here, while xLua's
                    // CS makes a namespace table for any unknown name.
                    return DynValue.Nil;
                }
                args[0].Table.Set(key, value);
                return value;
            });
            t.MetaTable = meta;
            return DynValue.NewTable(t);
        }

        // A type: its static members through the static userdata, and a call constructs it.
        static DynValue TypeTable(Script script, Type type)
        {
            UserData.RegisterType(type);
            DynValue statics = UserData.CreateStatic(type);
            Table t = new Table(script);
            Table meta = new Table(script);
            meta["__index"] = statics;
            meta["__newindex"] = statics;
            meta["__call"] = DynValue.NewCallback((ctx, args) =>
            {
                DynValue[] rest = new DynValue[args.Count - 1];
                for (int i = 1; i < args.Count; i++) rest[i - 1] = args[i];
                return ctx.GetScript().Call(statics.UserData.Descriptor.Index(script, null, DynValue.NewString("__new"), true), rest);
            });
            t.MetaTable = meta;
            t["UnderlyingSystemType"] = UserData.Create(type);
            return DynValue.NewTable(t);
        }

        static IEnumerable<Assembly> Assemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic);
        }

        static Type FindType(string fullName)
        {
            foreach (Assembly a in Assemblies())
            {
                Type t = a.GetType(fullName);
                if (t != null) return t;
            }
            return null;
        }

        static bool NamespaceExists(string ns)
        {
            foreach (Assembly a in Assemblies())
            {
                foreach (Type t in TypesOf(a))
                {
                    if (t.Namespace != null && (t.Namespace == ns || t.Namespace.StartsWith(ns + "."))) return true;
                }
            }
            return false;
        }
    }
}
