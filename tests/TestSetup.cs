// The engine stand-in keeps static state (scene roots, time, data folder): tests run one at a time.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class EngineTest : IDisposable
{
    protected readonly string DataRoot;

    protected EngineTest()
    {
        EngineLoop.Reset();
        EngineLoop.Install();
        DataRoot = Path.Combine(Path.GetTempPath(), "kptests", Guid.NewGuid().ToString("N"));
        Application.SetDataRoot(DataRoot);
    }

    public virtual void Dispose()
    {
        EngineLoop.Reset();
        try { Directory.Delete(DataRoot, true); } catch (IOException) { }
    }
}
