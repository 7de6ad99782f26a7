// The engine stand-in keeps static state (scene roots, time, data folder): tests run one at a time.
using System;
using System.IO;
using System.Reflection;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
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

    protected static string Do(string command) { return PlayerHost.Execute(command); }

    // Frames paced in real time (the server stand-in answers on other threads) until done, at most 15 s.
    protected static void Until(Func<bool> done)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (!done() && clock.Elapsed.TotalSeconds < 15)
        {
            EngineLoop.Step(0.02f);
            System.Threading.Thread.Sleep(10);
        }
        Assert.True(done());
    }

    /// <summary>Posts through the app and steps frames at real-time pace until the server answers.</summary>
    protected static JsonData Call(Action<Action<JsonData>> post)
    {
        JsonData reply = null;
        post(j => reply = j);
        for (int i = 0; i < 500 && reply == null; i++)
        {
            EngineLoop.Step(PlayerHost.FrameTime);
            System.Threading.Thread.Sleep(10);
        }
        return reply;
    }

    // The pointer entering the nav widget's TopHide shows its top bar; leaving TopBg puts the bar back at restY.
    protected static void HoverTopBar(string nav, float restY)
    {
        Transform top = GameObject.Find(nav + "topWidget").transform;
        var data = new PointerEventData(EventSystem.current) { pointerEnter = GameObject.Find(nav + "TopHide") };
        ExecuteEvents.Execute(data.pointerEnter, data, ExecuteEvents.pointerEnterHandler);
        Assert.Equal(new Vector3(0, -40, 0), top.localPosition);
        data.pointerEnter = GameObject.Find(nav + "topWidget/TopBg");
        ExecuteEvents.Execute(data.pointerEnter, data, ExecuteEvents.pointerExitHandler);
        Assert.Equal(new Vector3(0, restY, 0), top.localPosition);
    }

    /// <summary>The mouse at (x, y), its button down or up, for one frame.</summary>
    protected static void Mouse(float x, float y, bool down)
    {
        Input.SetMouse(new Vector3(x, y, 0), down);
        EngineLoop.Step(0.02f);
    }

    /// <summary>A view (prefab template) built from JSON written with ' for ", loaded as Resources would load it.</summary>
    protected GameObject LoadView(string name, string json)
    {
        string root = Resources.Root;
        Directory.CreateDirectory(DataRoot);
        File.WriteAllText(Path.Combine(DataRoot, name + ".json"), json.Replace('\'', '"'));
        Resources.SetRoot(DataRoot);
        GameObject view = Resources.Load<GameObject>(name);
        Resources.SetRoot(root);
        return view;
    }

    /// <summary>The last verification code the server stand-in printed for a phone in log.</summary>
    protected static string SmsCode(string log, string phone)
    {
        var m = System.Text.RegularExpressions.Regex.Matches(log, "SMS to " + phone + ": verification code (\\d+)");
        return m[m.Count - 1].Groups[1].Value;
    }

    protected static int Code(JsonData reply) { return int.Parse(reply["code"].ToString()); }

    public virtual void Dispose()
    {
        ServerHost.Stop();
        EngineLoop.Reset();
        try { Directory.Delete(DataRoot, true); } catch (IOException) { }
    }
}
