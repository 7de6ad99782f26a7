// The engine stand-in keeps static state (scene roots, time, data folder): tests run one at a time.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class EngineTest : IDisposable
{
    protected readonly string DataRoot;

    protected EngineTest()
    {
        ResetSingletons();
        EngineLoop.Reset();
        EngineLoop.Install();
        DataRoot = Path.Combine(Path.GetTempPath(), "kptests", Guid.NewGuid().ToString("N"));
        Application.SetDataRoot(DataRoot);
    }

    // The app's singletons outlive a scene (as in one run of the app): each test starts without them.
    static void ResetSingletons()
    {
        const BindingFlags statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        foreach (Type type in typeof(EventMgr).Assembly.GetTypes())
        {
            if (type.IsGenericTypeDefinition)
                continue;
            foreach (FieldInfo field in type.GetFields(statics))
                if (!field.IsLiteral && !field.IsInitOnly && field.FieldType == type)
                    field.SetValue(null, null);
            for (Type b = type.BaseType; b != null; b = b.BaseType)
                if (b.IsGenericType && (b.GetGenericTypeDefinition() == typeof(Singleton<>) || b.GetGenericTypeDefinition() == typeof(MonoSingleton<>)))
                    b.GetField("m_Instance", statics).SetValue(null, null);
        }
    }

    public virtual void Dispose()
    {
        EngineLoop.Reset();
        try { Directory.Delete(DataRoot, true); } catch (IOException) { }
    }
}
