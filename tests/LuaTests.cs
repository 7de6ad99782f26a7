// Lua hotfix: a knowledge point's Lua from the start (PlayerHost against the server stand-in on loopback), then the
// rules the Lua stand-in rests on (CS table, Lua functions as C# callbacks, component scripts).
using System;
using System.IO;
using LitJson;
using obterix;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Starts PlayerHost for each test with its console output swallowed. Frames drives the engine
/// until a test's condition holds, stepping EngineLoop and sleeping so loopback requests can
/// finish. The first three tests go through the host: one loads a knowledge point's Lua and bundle
/// by URL, and two fire event 3001 for a point and read the request lines from a captured console.
/// The remaining tests exercise single pieces driven from Lua or C#, and Dispose restores the
/// console.
/// </summary>
public class LuaTests : EngineTest
{
    /// <summary>
    /// Kept so that Dispose can put the console back after the constructor redirects it.
    /// </summary>
    readonly TextWriter oldOut = Console.Out;

    public LuaTests()
    {
        // Swallows the host's console output. The event tests swap in their own writer so they can
        // read the request lines.
        Console.SetOut(new StringWriter());
        PlayerHost.Start(new PlayerHost.Options { DataFolder = DataRoot });
        PlayerHost.Execute("wait 1");
    }

    public override void Dispose()
    {
        Console.SetOut(oldOut);
        base.Dispose();
    }

    static void Frames(Func<bool> until)
    {
        // Runs at most 500 steps of PlayerHost.FrameTime, each followed by a 10 ms sleep so that
        // work on other threads can finish. On timeout it returns without an error, so every
        // caller asserts afterwards.
        for (int i = 0; i < 500 && !until(); i++)
        {
            EngineLoop.Step(PlayerHost.FrameTime);
            System.Threading.Thread.Sleep(10);
        }
    }

    [Fact]
    public void KnowledgePointLuaLoadsBundlesAndReportsProgress()
    {
        // TrimEnd stops a double slash from forming before res.
        string b = PlayerHost.ServerUrl.TrimEnd('/') + "/res/";
        JsonData point = JsonMapper.ToObject("{\"keyname\":\"kp10001\",\"lua\":\"" + b + "LuaScripts/kp10001/main.lua\",\"head\":\"" + b
            + "\",\"assetbundle\":[\"" + b + "AssetBundles/Android/kp10001/earth.unity3d\"]}");
        GameObject root = new GameObject("kpRoot");
        float progress = 0;
        // progress keeps the latest value reported while the point's bundles load, and Frames
        // waits for it to reach 1.
        LuaManager.instance.LoadKonwledge(point, root).AddLoadAssetProgress(p => progress = p);
        Frames(() => progress == 1f);
        Assert.Equal(1f, progress);
        // The adapter is a child of LuaManager named after the script file, and its script name
        // drops the .lua extension.
        LuaAdapter adapter = LuaManager.instance.transform.Find("main.lua").GetComponent<LuaAdapter>();
        Assert.Equal("main", adapter.GetScriptName());
        // The same key twice fails, as LuaManager says.
        Assert.Throws<Exception>(() => LuaManager.instance.LoadLuaUri(point, root));
        // A model from the point's bundle carries RootLife: destroying it clears the adapter.
        adapter.DoLuaFromString("adapter:InstantiateGO('Earth', adapter:GetRootGo(), function(go) earth = go end)");
        // InstantiateGO completes over several frames; its callback sets earth, which Frames polls
        // for.
        Frames(() => adapter.GetScriptEnv().Get<GameObject>("earth") != null);
        GameObject earth = adapter.GetScriptEnv().Get<GameObject>("earth");
        Assert.Same(root.transform, earth.transform.parent);
        UnityEngine.Object.Destroy(earth);
        // A destroyed Unity object compares equal to null, so this waits until the adapter is
        // gone.
        Frames(() => adapter == null);
        Assert.True(adapter == null);
    }

    [Fact]
    public void Geo81PointFetchesItsHotfixThroughVCoroutineMgr()
    {
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        // Fires event 3001 with 10011; the captured console then shows the host's request lines.
        Singleton<EventMgr>.GetInst().EventTrigger<int>(3001, 10011);
        Frames(() => log.ToString().Contains("vhotfix_geo_8_1_1.json"));
        Assert.Contains("GET /res/Hotfix/Android/vhotfix_all.json", log.ToString());
        Assert.Contains("GET /res/Hotfix/Android/vhotfix_geo_8_1_1.json", log.ToString());
        Assert.True(VCoroutineMgr.HasInstance);
    }

    [Fact]
    public void SpecialSciencePointFetchesTheHotfixNamedByItsInitAssets()
    {
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        Singleton<EventMgr>.GetInst().EventTrigger<int>(3001, 10053);
        Frames(() => log.ToString().Contains("vhotfix_sci_8_1_1.json"));
        Assert.Contains("GET /res/Hotfix/Android/vhotfix_all.json", log.ToString());
        Assert.Contains("GET /res/Hotfix/Android/vhotfix_sci_8_1_1.json", log.ToString());
        // This point also sets the current knowledge type to 8.
        Assert.Equal("8", CUserInfoManager.instance.m_nCurrKnowledgeType);
    }

    [Fact]
    public void LuaReachesCSharpThroughAdapterAndCS()
    {
        LuaAdapter adapter = new GameObject("adapter").AddComponent<LuaAdapter>();
        GameObject ui = new GameObject("ui");
        GameObject btn = new GameObject("btn");
        btn.transform.SetParent(ui.transform);
        btn.AddComponent<Button>();
        Camera cam = new GameObject("cam").AddComponent<Camera>();
        // GetRootGo returns rootGo, so FindGO looks for btn under ui and Start records ui.
        adapter.rootGo = ui;
        adapter.DoLuaFromString(@"
            clicks = 0
            local go = CS.UnityEngine.GameObject('made')
            adapter:SetPosition(go, 1, 2, 3)
            adapter:AddButtonClickListener(adapter:FindGO(adapter:GetRootGo(), 'btn'), function() clicks = clicks + 1 end)
            adapter:DOFovTo(CS.UnityEngine.GameObject.Find('cam'), 0.5, 30, function() fovDone = true end)
            adapter:InstantiateAllGameObject(adapter:GetRootGo(), function(p) loaded = p.progress end)
            function Start(a) started = a:GetRootGo().name end");
        btn.GetComponent<Button>().onClick.Invoke();
        // The Lua Start function is fetched as a C# delegate and called with the adapter.
        adapter.GetScriptEnv().Get("Start", out Action<LuaAdapter> start);
        start(adapter);
        // The field-of-view tween takes 0.5 s, and its completion callback sets fovDone.
        Frames(() => adapter.GetScriptEnv().Get<bool>("fovDone"));
        Assert.Equal(1, adapter.GetScriptEnv().Get<int>("clicks"));
        Assert.Equal(1f, adapter.GetScriptEnv().Get<float>("loaded"));   // no bundle loaded: done at once
        Assert.Equal("ui", adapter.GetScriptEnv().Get<string>("started"));
        Assert.Equal(new Vector3(1, 2, 3), GameObject.Find("made").transform.position);
        Assert.Equal(30f, cam.fieldOfView, 2);
    }

    [Fact]
    public void ComponentScriptRunsStartAndUpdateFromPersistentData()
    {
        Directory.CreateDirectory(VLuaMgr.ScriptRootPath);
        File.WriteAllText(VLuaMgr.ScriptRootPath + "/counter.lua", "n = 0\nfunction Start() started = this.luaScript end\nfunction Update() n = n + 1 end\n"
            + "function OnPointerClick(e) clicked = true end\n");
        GameObject go = new GameObject("counter");
        go.SetActive(false);
        go.AddComponent<VLuaUIHandler>();
        VLuaBehaviour bev = go.AddComponent<VLuaBehaviour>();
        bev.luaScript = "counter.lua";
        bev.isAutoLoad_ = true;
        go.SetActive(true);
        // After two frames, Start has run and Update has run at least once, so n is checked only
        // as at least 1.
        EngineLoop.Step(PlayerHost.FrameTime);
        EngineLoop.Step(PlayerHost.FrameTime);
        Assert.Equal("counter.lua", bev.bev.Get<string>("started"));
        Assert.True(bev.bev.Get<int>("n") >= 1);
        // VLuaUIHandler hands the object's pointer events to the script.
        UnityEngine.EventSystems.PointerInput.Tap(go);
        Assert.True(bev.bev.Get<bool>("clicked"));
    }

    [Fact]
    public void GenHotfixConfWritesEachFilesMd5AndSize()
    {
        Directory.CreateDirectory(LocalDBMgr.LocalDBPath + "/LuaScripts/geo");
        Directory.CreateDirectory(LocalDBMgr.LocalDBPath + "/AssetBundles/geo/Android");
        // The two files hold 3 and 5 bytes, the sizes checked below.
        File.WriteAllText(LocalDBMgr.LocalDBPath + "/LuaScripts/geo/main.lua", "abc");
        File.WriteAllText(LocalDBMgr.LocalDBPath + "/AssetBundles/geo/Android/map.ab", "12345");
        GenHotfixConf gen = new GameObject("gen").AddComponent<GenHotfixConf>();
        gen.platform_ = RuntimePlatform.Android;
        gen.exportFileName_ = "Hotfix/Android/vhotfix_geo.json";
        gen.hotfixDirs_ = new System.Collections.Generic.List<string> { "LuaScripts", "AssetBundles" };
        gen.GenHotfix();
        JsonData conf = JsonMapper.ToObject(File.ReadAllText(LocalDBMgr.LocalDBPath + "/Hotfix/Android/vhotfix_geo.json"));
        Assert.Equal("geo", (string)conf["kpoint"]);
        // Each entry is keyed by its path relative to the hotfix folder and holds the file's hash
        // at index 0 and its byte count at index 1.
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", (string)conf["LuaScripts"]["geo/main.lua"][0]);
        Assert.Equal(3, (int)conf["LuaScripts"]["geo/main.lua"][1]);
        Assert.Equal(5, (int)conf["AssetBundles"]["geo/Android/map.ab"][1]);
    }

    [Fact]
    public void CallLuaFunReplaysAPendingCallWhenItsAdapterArrives()
    {
        LuaAdapter adapter = new GameObject("adapter").AddComponent<LuaAdapter>();
        adapter.DoLuaFromString("quiz = {}\nfunction quiz.OnAnswer(go) answered = go.name end");
        Action_CallLuaFun action = new GameObject("answerA").AddComponent<Action_CallLuaFun>();
        // A dotted name reaches a function stored inside a Lua table.
        action.funName = "quiz.OnAnswer";
        // With no adapter set, the call is held instead of run.
        action.OnResponse();
        Assert.Null(adapter.GetScriptEnv().Get<string>("answered"));
        // Assigning the adapter alone runs the held call, passing the action's GameObject as go.
        action.adapter = adapter;
        Assert.Equal("answerA", adapter.GetScriptEnv().Get<string>("answered"));
    }
}
