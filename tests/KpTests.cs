// Knowledge-point viewer: a common (Lua) point from the start, its window and exit; then small hierarchies
// standing in for a bundle's content.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Tests that call Start run against the started player with book 1001 current; the rest build
/// their own small hierarchies.
/// </summary>
public class KpTests : EngineTest
{
    /// <summary>
    /// Window is the knowledge window's path; Root is the point's content object, which exists only
    /// while point 10001 is loaded.
    /// </summary>
    const string Window = "Main_H5/UIRoot/PanelLayer/KnowleageWindow/";
    const string Cam = Window + "camToggles/";
    const string Root = "GameManager/CKnowledgeManager/kp10001";

    /// <summary>
    /// Counts each time an action reaches it, to prove a fan-out arrived.
    /// </summary>
    class Probe : IResponse
    {
        public int count;
        protected override void ActionImplement(GameObject acceptor) { count++; }
    }

    // A part the UI press pauses, as the content's own IUiBreak parts are.
    class Paused : MonoBehaviour, IUiBreak
    {
        /// <summary>
        /// The count goes to 1 when a press pauses the part and back to 0 on resume, as the break
        /// test asserts.
        /// </summary>
        public SwitchCount iSwitch { get; } = new SwitchCount();
    }

    /// <summary>
    /// Not a constructor: only tests that need the running app call it, so the others stay free of
    /// the player.
    /// </summary>
    void Start()
    {
        Console.SetOut(new StringWriter());
        PlayerHost.Start(new PlayerHost.Options { Token = "demo-token", DataFolder = DataRoot });
        Do("wait 1");
        // Makes book 1001 current before any point is opened.
        Do("send StartLoading GetCurrBookID 1001");
    }

    /// <summary>
    /// Presses at the screen centre, moves in six samples dx apart and releases, so Drag(20) moves
    /// 100 px right.
    /// </summary>
    static void Drag(int dx)
    {
        for (int i = 0; i <= 5; i++) Mouse(960 + dx * i, 540, true);
        Mouse(960 + dx * 5, 540, false);
    }

    public override void Dispose()
    {
        // Runs whether or not Start redirected the console, putting a fresh auto-flushing
        // standard-output writer back each time.
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        base.Dispose();
    }

    [Fact]
    public void CommonPointLoadsItsBundleWithProgressAndExitClearsIt()
    {
        Start();
        float progress = 0;
        // Event 6001 reports load progress; the last value seen must be 1.
        Singleton<EventMgr>.GetInst().AddEventListener<float, bool>(6001, (p, m) => progress = p);
        Do("send StartLoading OpenKPoint 10001");
        Until(() => CGameManager.instance.isSuccessEnterKnowleage);
        Assert.Equal(1f, progress);
        // One more frame lets the loading panel go.
        EngineLoop.Step(0.02f);
        Assert.Null(GameObject.Find("DontDestroyLayer/LoadingPanel"));
        Assert.NotNull(GameObject.Find(Root));
        Assert.Equal("地球的形状", GameObject.Find(Window + "txKnowlegaeName").GetComponent<Text>().text);
        string url = PlayerHost.ServerUrl.TrimEnd('/') + "/res/AssetBundles/Android/kp10001/earth.unity3d";
        CABInfo cached = CABManager.instance.GetLocalAbInfo(url);
        Assert.Equal(8, cached.m_ABVersion.Length);   // from the server's Hotfix/kp10001earth.json
        // The cached file path is kept to compare after reopening the same point.
        string file = cached.m_ABPath;

        Do("tap " + Window + "btnQuit");
        EngineLoop.Step(0.02f);
        Assert.Null(GameObject.Find(Root));
        // Quitting also removes every child of the Lua manager.
        Assert.Equal(0, LuaManager.instance.transform.childCount);
        Do("send StartLoading OpenKPoint 10001");   // again: the cached file of the same version
        Until(() => CGameManager.instance.isSuccessEnterKnowleage);
        Assert.NotNull(GameObject.Find(Root));
        // The reopened point's cache entry names the same file, so the same version was not stored
        // anew.
        Assert.Equal(file, CABManager.instance.GetLocalAbInfo(url).m_ABPath);
    }

    [Fact]
    public void BundleWithoutHotfixVersionKeepsThePreparedOneAndNoLoadingTimesOut()
    {
        Start();
        string url = PlayerHost.ServerUrl.TrimEnd('/') + "/res/AssetBundles/geo_8_1_1/Android/china_map.unity3d";
        AssetBundle got = null;
        // Asked for version "0", and with no hotfix version for this bundle the cached entry keeps
        // "0".
        CKnowledgeABManager.instance.GetAssetBundle(url, "0", ab => got = ab);
        Until(() => got != null);
        Assert.Equal("0", CABManager.instance.GetLocalAbInfo(url).m_ABVersion);

        Do("send StartLoading OpenKPoint 10022");   // a book not bought: nothing loads
        Do("wait 1");
        Assert.NotNull(GameObject.Find("DontDestroyLayer/LoadingPanel"));
        // Within 10.5 s the loading gives up: the Android host gets a BackActivity call, the
        // failure tip shows and the loading panel is gone.
        EngineLoop.RunFor(10.5f);
        Assert.Contains(AndroidHost.Calls, c => c.Contains("BackActivity"));
        Assert.Contains("知识点加载失败", Do("screen"));
        Assert.Null(GameObject.Find("DontDestroyLayer/LoadingPanel"));
    }

    [Fact]
    public void WindowSwitchesCameraModeStepsAndRunsThePanelButtons()
    {
        Start();
        Do("send StartLoading OpenKPoint 10001");
        // The ?. guards against Find returning null before the window has loaded.
        Until(() => GameObject.Find(Window + "txKnowlegaeName")?.GetComponent<Text>().text == "地球的形状");
        Do("tap " + Cam + "togMove");
        // togMove sets camera mode 2 and togRotat mode 1; the camera test below sets the same
        // values directly.
        Assert.Equal(2, CKnowledgeManager.instance.ckCameraActionType);
        Do("tap " + Cam + "togRotat");
        Assert.Equal(1, CKnowledgeManager.instance.ckCameraActionType);
        // 10001 is the first point, so "previous" shows a tip instead of opening anything.
        Do("tap " + Window + "btnPre");
        Assert.Contains("当前知识点为第一个知识点！", Do("screen"));
        Do("tap " + Window + "togVoice");
        Assert.False(CUserInfoManager.instance.IsOpenVoice);

        int prev = 0;
        EventMgr bus = Singleton<EventMgr>.GetInst();
        bus.AddEventListener((int)CustEvent.PrevPanel, () => prev++);
        // The button is shown and named through events before it is looked up, since
        // GameObject.Find only returns active objects.
        bus.EventTrigger<bool>((int)CustEvent.ShowPrevPanelBtn, true);
        bus.EventTrigger<string>((int)CustEvent.SetPrevPanelBtnName, "返回");
        GameObject btn = GameObject.Find(Window + "btnPrevPanel");
        Assert.Equal("返回", btn.GetComponentInChildren<Text>().text);
        PointerInput.Tap(btn);
        Assert.Equal(1, prev);
    }

    [Fact]
    public void ClickShowsObjectsByRelationPathAndFansOutToOtherActions()
    {
        var root = new GameObject("content");
        var panel = new GameObject("panel");
        var label = new GameObject("label");
        label.SetActive(false);
        // Keys are resolved one segment per Relation: "Panel/Label" goes from the root's map to
        // the panel, then from the panel's map to the label.
        root.AddComponent<Relation>().list.Add(new Relation.StrToGameObject { k = "Panel", v = panel });
        panel.AddComponent<Relation>().list.Add(new Relation.StrToGameObject { k = "Label", v = label });

        var other = new GameObject("other");
        Probe probe = other.AddComponent<Probe>();
        probe.acceptorList.Add(other);

        var button = new GameObject("button");
        var show = button.AddComponent<Action_ShowRelationObj>();
        show.acceptorList.Add(root);
        // The second key's first segment is in no map; the test still completes with the label
        // shown.
        show.keys = new List<string> { "Panel/Label", "Missing/Label" };
        // Also sends the click on to the probe's object.
        button.AddComponent<Action_ToAction>().acceptorList.Add(other);
        button.AddComponent<Response_Click>();

        var click = new GameObject("trigger").AddComponent<Action_Click>();
        click.acceptorList.Add(button);
        click.OnResponse();   // clicks the button as a tap would

        Assert.True(label.activeSelf);
        Assert.Equal(1, probe.count);
    }

    [Fact]
    public void CameraOrbitsPansAndScrollingOutSendsTheExitNotice()
    {
        // Created first; the test switches camera modes through its ckCameraActionType.
        CKnowledgeManager km = new GameObject("CKnowledgeManager").AddComponent<CKnowledgeManager>();
        var target = new GameObject("target");
        var cam = new GameObject("KCamera");
        // Components are added while the object is inactive, so their Awake and OnEnable run
        // together when it is activated.
        cam.SetActive(false);
        cam.transform.position = new Vector3(0, 0, -10);
        Camera camera = cam.AddComponent<Camera>();
        FovControl fov = cam.AddComponent<FovControl>();
        cam.AddComponent<WatchTagetMove>();
        cam.AddComponent<TranslationDrag>();
        CameraControl control = cam.AddComponent<CameraControl>();
        Probe exit = cam.AddComponent<Probe>();
        exit.acceptorList.Add(cam);
        cam.AddComponent<Response_ScrollWheelOut>();
        cam.SetActive(true);
        control.SetWatchTagetObject(target);
        control.ResetControl();
        // Lets the camera settle on the target before any drag.
        EngineLoop.RunFor(1.1f);

        km.ckCameraActionType = 1;   // orbit: a drag to the right turns the camera around the target
        // A 100 px drag to the right turns the camera between 10 and 180 degrees while keeping its
        // 10-unit distance from the target at the origin.
        Drag(20);
        EngineLoop.RunFor(1f);
        float yaw = cam.transform.eulerAngles.y;
        Assert.InRange(yaw, 10f, 180f);
        Assert.Equal(10f, Vector3.Distance(cam.transform.position, target.transform.position), 1);

        km.ckCameraActionType = 2;   // pan: the camera moves, its turn stays
        Vector3 before = cam.transform.position;
        Drag(-20);
        Assert.True(Vector3.Distance(before, cam.transform.position) > 0.1f);
        Assert.Equal(yaw, cam.transform.eulerAngles.y, 1);

        camera.fieldOfView = 50;
        // Four scroll-out steps of -0.4 from a field of view of 50 reach the maximum, and the exit
        // notice is raised exactly once.
        for (int i = 0; i < 4; i++)
        {
            Input.SetAxis("Mouse ScrollWheel", -0.4f);
            EngineLoop.Step(0.02f);
        }
        Assert.Equal(fov.rangeFovMax, camera.fieldOfView);
        Assert.Equal(1, exit.count);

        IRayBreak hover = cam.AddComponent<RayDetectionHover>();   // UI presses pause ray detection
        hover.iSwitch.TryOff();
        Assert.Equal(1, hover.iSwitch.count);
        hover.iSwitch.TryOn();
        Assert.Equal(0, hover.iSwitch.count);
    }

    [Fact]
    public void ModelDroppedOnItsTargetHidesTheTargetElseSnapsBack()
    {
        var model = new GameObject("model");
        var mesh = new GameObject("mesh");
        mesh.transform.SetParent(model.transform);
        model.AddComponent<CKModel>().ModelGameObject = model;
        // Id 7 matches the square's id below; the model's home is (1, 0, 0) and a hit raises event
        // 40.
        var info = new CKModelInfo { m_id = 7, m_MeshName = "mesh", m_EventId = 40, m_DefaultPosition = new Vector3(1, 0, 0) };
        CKModelDrag drag = model.AddComponent<CKModelDrag>();
        drag.Init(info, eModelDragMoveType.eXY);
        drag.SetDefualt();
        var square = new GameObject("square", typeof(RectTransform));
        square.AddComponent<Image>();
        square.AddComponent<CKModelTartgetSquare>().Init(new CKUIBase { m_id = 7, m_UIsizeDelta = new Vector2(100, 100) });
        int evt = 0;
        CKEventManager.instance.AddKEvent(id => evt = id);
        EngineLoop.Step(0.02f);

        // Moved away and last seen leaving the square, the model snaps back to its home position
        // when the move ends.
        model.transform.localPosition = new Vector3(5, 5, 0);
        mesh.SendMessage("OnTriggerExit", square.GetComponent<Collider>());
        drag.EndMove();
        Assert.Equal(new Vector3(1, 0, 0), model.transform.localPosition);

        // Ending a move while inside its own square hides the square and raises the model's event
        // 40.
        mesh.SendMessage("OnTriggerEnter", square.GetComponent<Collider>());
        drag.EndMove();
        Assert.False(square.activeSelf);
        Assert.Equal(40, evt);
    }

    [Fact]
    public void AudioPlaysOneClipPerLayerAndLoadsFromTheServer()
    {
        Func<string, GameObject> source = n =>
        {
            var go = new GameObject(n);
            // A one-second mono clip: 44100 samples at 44100 Hz.
            go.AddComponent<AudioSource>().clip = AudioClip.Create(n, 44100, 1, 44100, false);
            go.AddComponent<MusicControlor>();
            return go;
        };
        GameObject a = source("a"), b = source("b");
        var play = new GameObject("play").AddComponent<Action_AudioPlay>();
        play.acceptorList.Add(a);
        play.OnResponse();
        Assert.True(a.GetComponent<AudioSource>().isPlaying);
        // Playing b stops a, so only one clip sounds per layer.
        play.OnResponse(b);
        Assert.False(a.GetComponent<AudioSource>().isPlaying);
        Assert.True(b.GetComponent<AudioSource>().isPlaying);

        // Port 0 lets the system pick a free port; Start returns the URL actually used.
        string url = ServerHost.Start("http://127.0.0.1:0").TrimEnd('/') + "/res/LuaScripts/kp10001/";
        var got = new Dictionary<string, AudioClip>();
        // main.lua exists on the server and none.ogg does not; the callback stores the clip, or
        // null when the request fails.
        foreach (string f in new[] { "main.lua", "none.ogg" })
            Singleton<NetworkMgr>.GetInst().GetAudioClip(url + f, (ok, msg, c) => got[f] = ok ? c : null, AudioType.OGGVORBIS);
        Until(() => got.Count == 2);
        Assert.NotNull(got["main.lua"]);
        Assert.Null(got["none.ogg"]);
    }

    [Fact]
    public void PenDrawsStrokesUndoesAndClosesAndTheMagnifierFollowsThePointer()
    {
        Start();
        MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("PaintWindow", UILAYER.TOP);
        Paint paint = GameObject.Find("TopLayer/PaintWindow").GetComponent<Paint>();
        EngineLoop.Step(0.02f);
        PointerInput.Tap(paint.m_btnOpenPaint.gameObject);
        Assert.True(paint.m_Penwidget.activeSelf);
        // The second size toggle sets the pen size to 0.3.
        PointerInput.Tap(paint.m_SizeToggle[1].gameObject);
        Assert.Equal(0.3f, paint.paintSize);
        // Press, move, release draws one stroke of two positions; the press and release at one
        // spot add no line.
        Mouse(100, 100, true);
        Mouse(200, 150, true);
        Mouse(200, 150, false);
        Mouse(300, 300, true);   // a click is not a stroke
        Mouse(300, 300, false);
        EngineLoop.Step(0.02f);
        Assert.Single(paint.LineGameObject);
        Assert.Equal(2, paint.LineGameObject[0].GetComponent<LineRenderer>().positionCount);
        // The return button removes the last stroke, leaving the list empty.
        PointerInput.Tap(paint.m_btnReturn.gameObject);
        Assert.Empty(paint.LineGameObject);
        PointerInput.Tap(paint.m_btnClose.gameObject);
        EngineLoop.Step(0.02f);
        Assert.Equal(1f, Time.timeScale);
        // Unity's overloaded equality makes a destroyed component compare equal to null, so this
        // checks the window was destroyed.
        Assert.True(paint == null);

        var lens = new GameObject("lens").AddComponent<MagnifierScript>();
        // The lens moves with the pointer: at x 500 its z is 17; at x 150 it is set back to the
        // origin.
        Mouse(500, 300, false);
        Assert.Equal(17f, lens.transform.position.z);
        Mouse(150, 300, false);
        Assert.Equal(Vector3.zero, lens.transform.position);
    }

    [Fact]
    public void PressesBegunOverTheUiBreakRaysAndPartsUntilReleased()
    {
        // An EventSystem is needed for the canvas raycaster to find the button.
        new GameObject("EventSystem").AddComponent<EventSystem>();
        var canvas = new GameObject("canvas", typeof(RectTransform));
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(1920, 1080);
        canvas.AddComponent<Canvas>();
        canvas.AddComponent<GraphicRaycaster>();
        canvas.AddComponent<RayBreakCanvas>();
        canvas.AddComponent<UIBreakCanvas>();
        var button = new GameObject("button", typeof(RectTransform));
        button.transform.SetParent(canvas.transform, false);
        button.AddComponent<Image>();
        var part = new GameObject("part");
        Paused paused = part.AddComponent<Paused>();
        // Registers the part's IUiBreak so UI presses pause it.
        part.AddComponent<EventBreakRegister>();
        var log = new List<string>();
        EventBreakManager m = EventBreakManager.Instance;
        m.RayBreak += l => log.Add("ray " + l[0].gameObject.name);
        m.RayBreakResume += l => log.Add("ray resume");
        m.UIBreak += l => log.Add("ui " + l[0].gameObject.name);
        m.UIBreakResume += l => log.Add("ui resume");
        // The button's screen point; 300 px to the right is off the button, on the scene.
        Vector2 at = PointerInput.ScreenPosition(button);

        Mouse(at.x + 300, at.y, true);   // on the scene: no break
        Mouse(at.x + 300, at.y, false);
        Assert.Empty(log);
        // The press over the button is made with a touch at the same point as well as the mouse.
        Input.SetTouches(new Touch { fingerId = 0, position = at });
        Mouse(at.x, at.y, true);
        // Moving off while held still gives one ray break and one UI break, and the part's count
        // stays 1.
        Mouse(at.x + 300, at.y, true);   // held while moving off: still one break
        Assert.Equal(new[] { "ray button", "ui button" }, log);
        Assert.Equal(1, paused.iSwitch.count);
        // Releasing, with the touch cleared, sends both resumes and returns the count to 0.
        Input.SetTouches();
        Mouse(at.x + 300, at.y, false);
        Assert.Equal(new[] { "ray button", "ui button", "ray resume", "ui resume" }, log);
        Assert.Equal(0, paused.iSwitch.count);

        Mouse(at.x, at.y, true);
        canvas.SetActive(false);   // hidden mid-press: the break still ends
        // Hiding the canvas mid-press adds two more resumes, four in all.
        Assert.Equal(4, log.FindAll(e => e.EndsWith("resume")).Count);
    }

    [Fact]
    public void DragsTurnAndTiltTheModelAndTheMouseLooksUpAndDownWithinBounds()
    {
        var model = new GameObject("model").AddComponent<Slider3D>().transform;
        // The pointer is placed before the press so the first move has a start point.
        Mouse(500, 500, false);
        Mouse(500, 500, true);
        Mouse(520, 500, true);   // right: the front turns with the pointer
        float yaw = model.localEulerAngles.y;
        // A move 20 px right turns the model to a negative yaw, between 300 and 359 degrees.
        Assert.InRange(yaw, 300f, 359f);
        Mouse(520, 520, true);   // up: it tilts
        Assert.InRange(model.localEulerAngles.x, 1f, 90f);
        Mouse(520, 520, false);
        // Once released, within a second the tilt is gone and the yaw is kept.
        EngineLoop.RunFor(1f);   // released: it levels, keeping its turn
        Assert.Equal(0f, Quaternion.Angle(model.localRotation, Quaternion.Euler(0, yaw, 0)), 1);
        var tilted = new GameObject("tilted").AddComponent<Slider3D>().transform;
        Mouse(500, 500, true);
        Mouse(500, 520, true);   // only up: it tilts without turning, and levels when released
        Mouse(500, 520, false);
        EngineLoop.RunFor(1f);
        Assert.Equal(0f, Quaternion.Angle(tilted.localRotation, Quaternion.identity), 1);

        var head = new GameObject("head").AddComponent<MouseControllerMgr>().transform;
        Input.SetAxis("Mouse Y", 5);
        EngineLoop.Step(0.02f);
        // Each step with Mouse Y at 5 turns the head 10 degrees up, to x 350.
        Assert.Equal(350f, head.localEulerAngles.x, 1);
        for (int i = 0; i < 5; i++) { Input.SetAxis("Mouse Y", 5); EngineLoop.Step(0.02f); }
        // Five more steps would reach 300, but the pitch stops at 45 degrees up (315); ten steps
        // down would pass the other limit, which stops it at 45 down.
        Assert.Equal(315f, head.localEulerAngles.x, 1);
        for (int i = 0; i < 10; i++) { Input.SetAxis("Mouse Y", -5); EngineLoop.Step(0.02f); }
        Assert.Equal(45f, head.localEulerAngles.x, 1);
    }

    [Fact]
    public void MirrorCameraFollowsTheMainCameraAcrossThePlane()
    {
        var plane = new GameObject("plane");
        plane.transform.position = new Vector3(0, 1, 0);
        var main = new GameObject("main").AddComponent<Camera>();
        main.transform.position = new Vector3(2, 4, -3);
        var mirror = new GameObject("mirror");
        mirror.AddComponent<Camera>();
        ChinarMirror cm = mirror.AddComponent<ChinarMirror>();
        (cm.mirrorPlane, cm.mainCamera) = (plane, main);
        EngineLoop.Step(0.02f);
        // Reflected across the plane at y 1: y 4 becomes 2·1 − 4 = −2, while x and z stay.
        Assert.Equal(new Vector3(2, -2, -3), mirror.transform.position);
        main.transform.position = new Vector3(0, 3, 0);
        EngineLoop.Step(0.02f);
        // Moving the main camera to y 3 moves the mirror to y −1 on the next frame.
        Assert.Equal(new Vector3(0, -1, 0), mirror.transform.position);
    }

    [Fact]
    public void ModelTriggerAnswersOnlyItsOwnSquareAndColliderModelsAreTriggers()
    {
        var mesh = new GameObject("mesh");
        var got = new List<bool>();
        CKModelTrigger trigger = mesh.AddComponent<CKModelTrigger>();
        // The trigger reports to got.Add; true comes from an enter, false from an exit.
        trigger.Init(new CKModelInfo { m_id = 7 }, got.Add);
        CColliderModel marker = new GameObject("marker").AddComponent<CColliderModel>();
        EngineLoop.Step(0.02f);
        // After one frame the mesh has a trigger box and a kinematic rigidbody, and the marker a
        // trigger box.
        Assert.True(mesh.GetComponent<BoxCollider>().isTrigger);
        Assert.True(mesh.GetComponent<Rigidbody>().isKinematic);
        Assert.True(marker.GetComponent<BoxCollider>().isTrigger);

        Func<int, Collider> square = id =>
        {
            var go = new GameObject("square" + id, typeof(RectTransform));
            go.AddComponent<Image>();
            go.AddComponent<CKModelTartgetSquare>().Init(new CKUIBase { m_id = id, m_UIsizeDelta = new Vector2(100, 100) });
            return go.GetComponent<Collider>();
        };
        mesh.SendMessage("OnTriggerEnter", square(8));
        mesh.SendMessage("OnTriggerEnter", square(7));
        mesh.SendMessage("OnTriggerExit", square(8));
        Assert.Equal(new[] { true, false }, got);
        // SetBoxActive(false) disables the mesh's box collider.
        trigger.SetBoxActive(false);
        Assert.False(mesh.GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void RandomModelShowsOneOfItsChildrenEachTimeItIsShown()
    {
        var models = new GameObject("models");
        for (int i = 0; i < 3; i++) new GameObject("m" + i).transform.SetParent(models.transform);
        var holder = new GameObject("holder");
        // Kept inactive so each SetActive(true) below is a fresh show.
        holder.SetActive(false);
        RandomModel random = holder.AddComponent<RandomModel>();
        random.panrentTransfrom = models.transform;
        // A fixed seed makes the twelve shows repeatable, and they cover all three children.
        UnityEngine.Random.InitState(1);
        var shown = new HashSet<string>();
        for (int i = 0; i < 12; i++)
        {
            holder.SetActive(true);
            var active = new List<string>();
            foreach (Transform t in models.transform) if (t.gameObject.activeSelf) active.Add(t.name);
            // Exactly one child is active on each show, the one named by indexModel.
            Assert.Equal("m" + random.indexModel, Assert.Single(active));
            shown.Add(active[0]);
            holder.SetActive(false);
        }
        Assert.Equal(3, shown.Count);
    }
}
