// The C# parts Lua drives: small hierarchies standing in for a point's bundle, wired and driven by Lua
// through LuaAdapter as a point's script would, with frames from EngineLoop.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Util;
using Xunit;

/// <summary>
/// Builds small Unity hierarchies in code and sets their components' fields, directly or by
/// reflection through Set. Lua then wires callbacks and calls methods on those components through
/// one LuaAdapter per test. Each test drives frames with EngineLoop, or input with PointerInput,
/// and checks the outcome. The constructor defines the Lua helpers, and Lua runs a chunk and reads
/// a global back, log by default, so the order in which callbacks fired can be asserted. Many
/// objects are built inactive and switched on only after their fields are set, so their components
/// start with those values.
/// </summary>
public class LuaPartsTests : EngineTest
{
    /// <summary>
    /// xUnit makes a new instance of the test class for each test, so each test gets its own
    /// adapter and its own Lua globals.
    /// </summary>
    readonly LuaAdapter adapter = new GameObject("adapter").AddComponent<LuaAdapter>();

    // G, C(name, type) and L(text), which the tests read back as log, spare each script the lookups.
    public LuaPartsTests()
    {
        // This runs before each test body, so log starts empty every time. L appends its text plus
        // a ';', which is why every expected log ends in ';'. C finds objects through
        // GameObject.Find, which skips inactive ones, so scripts look objects up only after they
        // are active.
        adapter.DoLuaFromString("G = CS.UnityEngine.GameObject\nlog = ''\nfunction C(n, t) return G.Find(n):GetComponent(typeof(t)) end\n"
            + "function L(s) log = log .. s .. ';' end");
    }

    /// <summary>
    /// Runs code when it is given, then reads the global named by result as a string. Passing null
    /// only reads the global back, as the tests do to fetch log after input has fired the
    /// callbacks.
    /// </summary>
    string Lua(string code, string result = "log") { if (code != null) adapter.DoLuaFromString(code); return adapter.GetScriptEnv().Get<string>(result); }

    /// <summary>
    /// Records, in order, the name of each GameObject passed to ActionImplement, so a test can see
    /// which object an action chain ended on.
    /// </summary>
    class Probe : IResponse
    {
        public List<string> got = new List<string>();
        protected override void ActionImplement(GameObject go) { got.Add(go.name); }
    }

    // Serialized fields (name, value, ...), as the prefab would set them.
    static void Set(object o, params object[] fv)
    {
        // Takes name/value pairs, so fv needs an even length. GetField looks only for non-public
        // instance fields, so a public or unknown name makes it return null, and SetValue then
        // throws.
        for (int i = 0; i < fv.Length; i += 2)
            o.GetType().GetField((string)fv[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, fv[i + 1]);
    }

    /// <summary>
    /// Deactivating straight after creation means components added later don't run Awake or
    /// OnEnable until the test activates the object.
    /// </summary>
    static GameObject Go(string name, bool active = true) { var go = new GameObject(name); go.SetActive(active); return go; }

    static GameObject Ui(string name, GameObject parent, float w = 100, float h = 100, float x = 0, float y = 0)
    {
        // The object is created with a RectTransform so the cast holds. SetParent with false keeps
        // the local size and offset set below, and a null parent leaves the object at the root.
        var rt = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
        rt.SetParent(parent?.transform, false);
        (rt.sizeDelta, rt.anchoredPosition) = (new Vector2(w, h), new Vector2(x, y));
        return rt.gameObject;
    }

    static HotDataSet Data(GameObject go, params string[] kv)
    {
        HotDataSet ds = go.AddComponent<HotDataSet>();
        // Pairs are appended in order and a repeated key is kept, which the two S entries in the
        // getter test rely on.
        for (int i = 0; i < kv.Length; i += 2) ds.data.Add(new HotDataSet.StrToStr { k = kv[i], v = kv[i + 1] });
        return ds;
    }

    static void Step(int n = 1) { for (int i = 0; i < n; i++) EngineLoop.Step(0.02f); }

    [Fact]
    public void ResponseScriptNoticeReachesLuaAlongTheActionToLuaChain()
    {
        GameObject a = Go("a"), b = Go("b");
        b.AddComponent<Action_ToLua>();
        var toA = a.AddComponent<Action_ToLua>();
        (toA.msgType, toA.acceptorList) = ("open", new List<GameObject> { b });
        a.AddComponent<Response_Script>();
        Assert.Equal("open:a>a;open:a>b;", Lua(@"local f = function(c) L(c.msgType .. ':' .. c.sourceGo.name .. '>' .. c.self.name) end
        C('a', CS.Action_ToLua):AddListener(f)
        C('b', CS.Action_ToLua):AddListener(f)
        C('a', CS.Response_Script):SendNotice()"));
    }

    [Fact]
    public void QuizKeepsARightDropAndSendsAMissBack()
    {
        // The drop ans sits at bar's centre. The canvas, its GraphicRaycaster and the Images are
        // what PointerInput's raycasts hit.
        GameObject canvas = Ui("canvas", null, 1920, 1080), bar = Ui("bar", canvas, 600, 100, 0, -300), drop = Ui("ans", bar, 80, 80);
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<GraphicRaycaster>();
        drop.AddComponent<Image>();
        drop.AddComponent<AnswerDrop>().dropName = "H2O";
        // Both slots sit 200 above the centre, H2O at x -300 and CO2 at x 300, and each has a
        // hookName equal to its object name.
        foreach (var (n, x) in new[] { ("H2O", -300f), ("CO2", 300f) })
        {
            GameObject slot = Ui(n, canvas, 100, 100, x, 200);
            slot.AddComponent<Image>();
            AnswerHook hook = slot.AddComponent<AnswerHook>();
            (hook.hookName, hook.autoRecive) = (n, true);
        }
        // Every hook gets a releaseInView callback, yet the log holds only kept H2O, so it fires
        // only when the drop's name matches the hook.
        Lua(@"local d = C('ans', CS.AnswerDrop)
        d.dragFail = function(a) L('fail') end
        d.dragSuccess = function(a, h) L('hit ' .. h.hookName) end
        for _, n in ipairs({'H2O', 'CO2'}) do C(n, CS.AnswerHook).releaseInView = function(a, h) L('kept ' .. a.dropName) end end");
        Vector2 from = PointerInput.ScreenPosition(drop);
        PointerInput.Drag(drop, from, from + new Vector2(0, 150), 3);   // onto nothing: back home
        Assert.Equal(Vector2.zero, ((RectTransform)drop.transform).anchoredPosition);
        PointerInput.Drag(drop, from, PointerInput.ScreenPosition(GameObject.Find("canvas/CO2")), 3);   // wrong slot: not taken
        Assert.Same(bar.transform, drop.transform.parent);
        // The drag starts from wherever the drop is now, not from the first start point.
        PointerInput.Drag(drop, PointerInput.ScreenPosition(drop), PointerInput.ScreenPosition(GameObject.Find("canvas/H2O")), 3);
        Assert.Equal("H2O", drop.transform.parent.name);
        // The order shows that a matching hook logs kept before dragSuccess logs hit, while the
        // CO2 miss logs only hit.
        Assert.Equal("fail;hit CO2;kept H2O;hit H2O;", Lua(null));
    }

    [Fact]
    public void AnimationPlayPlaysEachClipThenShowsItsMessage()
    {
        GameObject go = Go("anim"), msg = Go("msg", false);
        Animation anim = go.AddComponent<Animation>();
        // Played in turn, open runs from 0 to 0.5 s and close from 0.5 to 0.8 s. So the check at
        // 0.6 s falls inside close, and the check at 1.0 s comes after it.
        anim.AddClip(new AnimationClip { length = 0.5f }, "open");
        anim.AddClip(new AnimationClip { length = 0.3f }, "close");
        // game_UIMsg is a non-public field, so it is set through Set; msg starts hidden.
        Set(go.AddComponent<AnimationPlay>(), "game_UIMsg", msg);
        Lua("C('anim', CS.AnimationPlay):Init()");
        Assert.True(anim.IsPlaying("open"));
        EngineLoop.RunFor(0.6f);
        Assert.True(anim.IsPlaying("close") && !msg.activeSelf);
        EngineLoop.RunFor(0.4f);
        Assert.True(msg.activeSelf && !go.activeSelf);
    }

    [Fact]
    public void RelationPathsAreBuiltAndFollowedFromLua()
    {
        GameObject root = Go("root"), target = Go("target"), to = Go("to", false);
        root.AddComponent<Relation>();
        Go("door").AddComponent<Relation>();
        Go("handle");
        Probe probe = target.AddComponent<Probe>();
        Action_ToRelation act = to.AddComponent<Action_ToRelation>();
        (act.findStr, act.sourecAction, act.acceptorList) = ("Door/Handle", new List<GameObject> { target }, new List<GameObject> { root });
        to.SetActive(true);
        // The expected string means GetListIndex gives 2, Handle holds one object, and a missing
        // name returns nil rather than throwing.
        Assert.Equal("2,1,nil", Lua(@"local root, door = C('root', CS.Relation), C('door', CS.Relation)
        root:Add('Door', G.Find('door'))
        door:SetValue('Handle', G.Find('handle'), 2)
        got = door:GetListIndex('Handle', 2) .. ',' .. door:GetObjectByName('Handle').Count .. ',' .. tostring(root:GetObjectByName('None'))", "got"));
        act.OnResponse();
        // Probe received handle, so the path was walked from root through door to handle.
        Assert.Equal(new[] { "handle" }, probe.got);
    }

    [Fact]
    public void HotDataSetGettersReadTheirValues()
    {
        // Name holds a backslash followed by n, not a newline. Bad has only two numbers, and S is
        // set twice.
        HotDataSet ds = Data(Go("ds"), "Name", "Salt water\\nNaCl", "N", "7", "F", "1.5", "P", "(1, 2, 3)", "Q", "1 2 3 4", "S", "a", "S", "b", "Bad", "1 2");
        // From left to right: N read as a string and as an int, F read as 1.5, the y of P parsed
        // from (1, 2, 3), Bad failing as a Vector4, S giving both of its values, and a missing key
        // giving nil.
        Assert.Equal("7|7|1.5|2|false|2|nil", Lua(@"local ds = C('ds', CS.HotDataSet)
        got = ds:GetStr('N') .. '|' .. ds:GetInt('N').val .. '|' .. ds:GetFloat('F').val .. '|' .. ds:GetVector3('P').val.y .. '|'
            .. tostring(ds:GetVector4('Bad').success) .. '|' .. ds:GetStrs('S').Count .. '|' .. tostring(ds:GetStr('None'))", "got"));
        // Spaces become non-breaking spaces, and the two characters backslash and n become a
        // newline.
        Assert.Equal("Salt\u00A0water\nNaCl", ds.GetStrReplaceEscape("Name"));
        (Vector3 v3, Vector4 v4) = (Vector3.one, Vector4.zero);
        // Q is space-separated and P is written in parentheses with commas, so both forms parse;
        // after this, v3 holds (1, 2, 3).
        Assert.True(ds.GetVector3("P", ref v3) && ds.GetVector4("Q", ref v4));
        Assert.Equal(new Vector4(1, 2, 3, 4), v4);
        Assert.False(ds.GetVector3("Bad", ref v3) || ds.GetVector3("None", ref v3));
        Assert.Equal(new Vector3(1, 2, 3), v3);   // a miss leaves the value
    }

    [Fact]
    public void LoadersBuildTheirPanelFromThePrefabWithItsText()
    {
        GameObject question = Go("QuestionPanel"), board = Go("BlackboardPanel"), q = Go("q", false), b = Go("b", false);
        // QuestionPanel's Text is a direct child, while BlackboardPanel's Text sits under Gig,
        // matching the paths checked below.
        Ui("Text", question).AddComponent<Text>();
        Ui("Text", Ui("Gig", board)).AddComponent<Text>();
        q.layer = 5;
        Go("old").transform.SetParent(q.transform);
        QuestionLoader ql = q.AddComponent<QuestionLoader>();
        (ql._prefab, ql.reName, ql.text) = (question, "panel", "Which is salt?\\nA NaCl");
        BlackboardLoader bl = b.AddComponent<BlackboardLoader>();
        (bl._prefab, bl.text) = (board, "H2O");
        q.SetActive(true);
        b.SetActive(true);
        Step();
        Assert.Equal(1, q.transform.childCount);   // the old child is gone
        Transform text = q.transform.Find("panel/Text");
        Assert.Equal("Which\u00A0is\u00A0salt?\nA\u00A0NaCl", text.GetComponent<Text>().text);
        // The Text takes on q's layer 5.
        Assert.Equal(5, text.gameObject.layer);
        // bl gets no reName, so its instance keeps Unity's default (Clone) name.
        Assert.Equal("H2O", b.transform.Find("BlackboardPanel(Clone)/Gig/Text").GetComponent<Text>().text);
    }

    // A view with a "Container" and a "Tample" whose PrefabLoader hands out tpl, built inactive as in a prefab.
    static GameObject View(string name, GameObject tpl, float w, float h)
    {
        GameObject view = Ui(name, null, w, h);
        // The view is deactivated before Container and Tample are added, so PrefabLoader starts
        // only with the view, after _tample has been set.
        view.SetActive(false);
        Ui("Container", view);
        Ui("Tample", view).AddComponent<PrefabLoader>()._tample = tpl;
        return view;
    }

    /// <summary>
    /// A camera at z -10 looks along +z by default, so a point at z 0 lies 10 units in front of it.
    /// </summary>
    static Camera Cam(string name) { Camera cam = Go(name).AddComponent<Camera>(); cam.transform.position = new Vector3(0, 0, -10); return cam; }

    [Fact]
    public void CompareViewShowsEachModelWithItsCaption()
    {
        Camera cam = Cam("cam");
        GameObject cap = Ui("cap", null, 100, 30);
        Set(cap.AddComponent<CompareImgTample>(), "textGo_1", Ui("txt", cap).AddComponent<Text>().transform);
        GameObject view = View("view", cap, 400, 400);
        view.AddComponent<Canvas>().worldCamera = cam;
        view.AddComponent<CompareView>();
        view.SetActive(true);
        var models = Go("models").AddComponent<Relation>();
        foreach (string n in new[] { "Na", "Cl" })
            models.Add("M", Data(Go(n, false), "TextInCompareView", n + " atom", "SizeInCompareView", "2,2,2", "DistanceInCompareView", "10").gameObject);
        Lua("C('view', CS.CompareView):SetRelationList(G.Find('models'))");
        Step();
        Transform container = view.transform.Find("Container");
        Assert.Equal(2, container.childCount);
        Assert.Equal("Cl\u00A0atom", container.GetChild(1).GetComponentInChildren<Text>().text);
        GameObject na = models.list[0].v;
        // Showing a model activates it and applies its SizeInCompareView scale of 2 on each axis.
        Assert.True(na.activeSelf && na.transform.localScale == new Vector3(2, 2, 2));
        Assert.Equal(10f, cam.WorldToScreenPoint(na.transform.position).z, 2);   // at its distance from the camera
    }

    [Fact]
    public void FeatureLableListsEachFeatureWithItsLine()
    {
        Cam("eye");
        GameObject lbl = Ui("lbl", null), content = Ui("content", lbl), features = Go("features");
        Transform text = Ui("text", content).AddComponent<Text>().transform;
        // textGo_1 and textGo_2 share one Text, while lineGo and rectConten point at the
        // template's line and content.
        Set(lbl.AddComponent<FeatureTample>(), "textGo_1", text, "textGo_2", text, "lineGo", Ui("line", lbl).transform, "rectConten", content.transform);
        GameObject view = View("feat", lbl, 800, 600);
        // This point list serves any feature that has no points of its own. With the view 800
        // wide, 400 is the middle used below.
        view.AddComponent<FeatureLable>().linePointList = new List<Vector3> { new Vector3(20, 20, 0) };
        view.SetActive(true);
        Go("model");
        // Hard shell sits at x 1 with side UpRight and Core at x -1 with side DownLeft, so the
        // camera at the origin sees them to the right and the left.
        foreach (var (n, x, side) in new[] { ("Hard shell", 1, "UpRight"), ("Core", -1, "DownLeft") })
        {
            GameObject f = Go(n);
            f.transform.SetParent(features.transform);
            f.transform.position = new Vector3(x, 0, 0);
            Data(f, "Feature", n, "FeatureSide", side);
        }
        ListV3 pts = GameObject.Find("Core").AddComponent<ListV3>();
        (pts.name, pts.v3List) = ("FeatureLinePoints", new List<Vector3> { new Vector3(5, 5, 0) });
        // The camera is set before the feature list, which is read from the children of features.
        Lua("local fl = C('feat', CS.FeatureLable)\nfl:SetCamera(G.Find('eye'))\nfl:SetFeatureList(G.Find('model'), G.Find('features'))");
        Step();
        Transform container = view.transform.Find("Container");
        Assert.Equal(2, container.childCount);
        RectTransform a = (RectTransform)container.GetChild(0), b = (RectTransform)container.GetChild(1);
        Assert.Equal("Hard\u00A0shell|Core", a.GetComponentInChildren<Text>().text + "|" + b.GetComponentInChildren<Text>().text);
        Assert.True(a.anchoredPosition.x > 400 && b.anchoredPosition.x < 400);
        Assert.Equal(new Vector2(20, 20), a.GetComponentInChildren<LineGraphic>().Positions[0]);   // the shared line
        Assert.Equal(new Vector2(-5, -5), b.GetComponentInChildren<LineGraphic>().Positions[0]);   // its own, mirrored down-left
    }

    [Fact]
    public void ModelTackAndAffixToAnchorFollowTheirAnchor()
    {
        GameObject ghost = Go("ghost"), model = Go("model", false), slot = Go("slot");
        model.transform.position = new Vector3(1, 2, 3);
        model.AddComponent<ModelTack>().taget = ghost.transform;
        // Enabling the model moves its taget to the model's position, and disabling it hides the
        // taget.
        model.SetActive(true);
        Assert.Equal(new Vector3(1, 2, 3), ghost.transform.position);
        model.SetActive(false);
        Assert.False(ghost.activeSelf);

        slot.transform.position = new Vector3(0.05f, 0, 0);   // a few pixels from the pen
        AffixToAnchor affix = Go("pen").AddComponent<AffixToAnchor>();
        affix.myCamera = Cam("cam");
        affix.tagetList.Add(slot);
        // Lua supplies each target's screen position, and the hover and leave callbacks append to
        // log.
        Lua(@"local cam, a = C('cam', CS.UnityEngine.Camera), C('pen', CS.AffixToAnchor)
        a.tagetScreenPos = function(go) return cam:WorldToScreenPoint(go.transform.position) end
        a.onHover = function(t, me) L('hover ' .. t.name) end
        a.onLeave = function(t, me) L('leave ' .. t.name) end");
        Step(2);
        // Moving the slot 1 unit away takes it out of reach, which gives the leave entry.
        slot.transform.position = new Vector3(1, 0, 0);
        Step();
        Assert.Equal("hover slot;leave slot;", Lua(null));
    }

    [Fact]
    public void PhysicsHandlerHandsTriggersToTheBehavioursScriptUntilDestroyed()
    {
        Directory.CreateDirectory(obterix.VLuaMgr.ScriptRootPath);
        // physicsHandler_ is a global the script finds already set, and its name is the ball's, as
        // the expected value of hit shows.
        File.WriteAllText(obterix.VLuaMgr.ScriptRootPath + "/ball.lua", "function OnTriggerEnter(c) hit = c.name .. '>' .. physicsHandler_.name end");
        GameObject ball = Go("ball", false);
        var handler = ball.AddComponent<obterix.VLuaPhysicsHandler>();
        var bev = ball.AddComponent<obterix.VLuaBehaviour>();
        (bev.luaScript, bev.isAutoLoad_) = ("ball.lua", true);
        ball.SetActive(true);
        ball.SendMessage("OnTriggerEnter", Go("wall").AddComponent<BoxCollider>());
        ball.SendMessage("OnTriggerExit", GameObject.Find("wall").GetComponent<BoxCollider>());   // not in the script: ignored
        Assert.Equal("wall>ball", bev.bev.Get<string>("hit"));
        // Object.Destroy takes effect at the end of the frame, so a Step comes before the check.
        Object.Destroy(ball);
        Step();
        Assert.Null(handler.onTriggerEnter_);   // the script's function is let go
    }

    [Fact]
    public void TestRunLuaRunsTheStreamingAssetsScriptAndCallCSharpTestLogs()
    {
        Directory.CreateDirectory(Application.streamingAssetsPath + "/LuaScripts/t");
        File.WriteAllText(Application.streamingAssetsPath + "/LuaScripts/t/main.lua",
            "local t = CS.UnityEngine.GameObject('ran'):AddComponent(typeof(CS.CallCSharpTest))\nt:test()\nt.action01('hi')\n");
        var logs = new List<string>();
        Application.LogCallback log = (c, st, t) => logs.Add(c);
        Application.logMessageReceived += log;
        GameObject runner = Go("runner", false);
        runner.AddComponent<LuaManager>();
        TestRunLua run = runner.AddComponent<TestRunLua>();
        (run.luaPath, run.KeyName, run.abPathList) = ("LuaScripts/t/main.lua", "t", new List<string>());
        runner.SetActive(true);
        EngineLoop.RunFor(0.5f);
        Assert.Null(GameObject.Find("ran"));   // it waits a second
        Until(() => GameObject.Find("ran") != null);
        // The callback is removed once the script has run, so it stops collecting messages.
        Application.logMessageReceived -= log;
        Assert.Contains("test!!!", logs);
        Assert.Contains("test!!!hi", logs);
    }
}
