// The authoring tools (GenKKPlugin_* / GenPhyKKPlugin_* on a small model hierarchy) and the
// debug overlays (CLogView, FPSDisplay, DebugSetCamera), driven as the engine would or from the start.
using System;
using System.Collections.Generic;
using System.Reflection;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ToolsTests : EngineTest
{
    /// <summary>
    /// Text of every error-level log message, in order. Each Gen tool's JSON is read as the last
    /// entry of this list.
    /// </summary>
    readonly List<string> errors = new List<string>();

    public ToolsTests()
    {
        Application.logMessageReceived += (text, stack, type) => { if (type == LogType.Error) errors.Add(text); };
    }

    public override void Dispose()
    {
        // Points Console back at standard output with AutoFlush, because the platform test
        // replaces Console with a StringWriter.
        Console.SetOut(new System.IO.StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        base.Dispose();
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        // Passing false to SetParent keeps the child's local position, rotation and scale as
        // created.
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static void Set(object target, string field, object value)
    {
        // Writes a public or private instance field by name. An unknown name makes GetField return
        // null, and SetValue then throws NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    // kp/{Earth, Moon/{Colliders/Hit, Anim}}: the point's two models, colliders under the second.
    static GameObject Point()
    {
        var kp = new GameObject("kp");
        Child(kp, "Earth");
        GameObject moon = Child(kp, "Moon");
        GameObject colliders = Child(moon, "Colliders");
        // The collider conf sits on Moon/Colliders. The Gen tools report model and collider paths
        // from this layout, where Moon is model "2" as the second child of kp.
        colliders.AddComponent<GenDynamicColliderConf>();
        Child(colliders, "Hit").AddComponent<BoxCollider>();
        Child(moon, "Anim").AddComponent<Animation>();
        return kp;
    }

    [Fact]
    public void EachGenToolWritesItsJsonNamingTheHierarchysParts()
    {
        GameObject kp = Point();
        Transform moon = kp.transform.Find("Moon");
        // Each entry holds the tool type and its host path under kp, where "" means kp itself. It
        // also holds a fragment the JSON must contain once spaces are removed, and a setup that
        // fills the fields the tool reads.
        var tools = new List<(Type type, string host, string part, Action<Component> setup)>
        {
            (typeof(GenDynamicColliderConf), "Moon/Colliders", "BoxCollider", c => { }),
            (typeof(GenKKPlugin_AutoUtils), "", "KKPlugin_AutoUtils", c => { }),
            (typeof(GenKKPlugin_ChooseModel_AutoCollider), "", "\"Moon\"", c => ((GenKKPlugin_ChooseModel_AutoCollider)c).models_AutoColliderConfs[0].GenObjName = "Moon"),
            (typeof(GenKKPlugin_ClickBtnPlayAnim), "", "\"Anim\"", c => ((GenKKPlugin_ClickBtnPlayAnim)c).clickAnim = "Anim"),
            (typeof(GenKKPlugin_ClickModel), "", "[\"2\",\"Colliders\",", c => { }),
            (typeof(GenKKPlugin_Drag2DTo2DSlot), "", "[\"Earth\",\"Moon\"]", c =>
            {
                var t = (GenKKPlugin_Drag2DTo2DSlot)c;
                t.slots_ = new List<string> { "Earth" };
                t.dragables_ = new List<GenKKPlugin_Drag2DTo2DSlot.DragableArgs> { new GenKKPlugin_Drag2DTo2DSlot.DragableArgs { slot_ = "Earth", dragables_ = "Moon" } };
            }),
            (typeof(GenKKPlugin_Drag2DTo3D_CreateColliderAsChild), "", "[\"2\",\"Colliders\",", c => { }),
            (typeof(GenKKPlugin_DrawLine), "", "[\"2\",\"Colliders\",", c => { }),
            (typeof(GenKKPlugin_DrawLine3D), "", "[\"2\",\"Colliders\",", c => { }),
            (typeof(GenKKPlugin_Event), "Moon/Colliders/Hit", "[\"2\",\"Colliders/Hit\"]", c => ((GenKKPlugin_Event)c).args_ = new UnityEngine.Object[] { kp }),
            (typeof(GenPhyKKPlugin_Drag3DTo3DModel), "", "[[\"Moon\"],\"Moon/Colliders\",", c => ((GenPhyKKPlugin_Drag3DTo3DModel)c).m_DragModel = moon),
            (typeof(GenPhyKKPlugin_PhyClick3DModel), "", "[\"Moon\",\"Moon/Colliders\",", c => ((GenPhyKKPlugin_PhyClick3DModel)c).m_DragModel = moon),
            (typeof(GenPhyKKPlugin_PhySlide3DModel), "", "[\"Moon\",[[", c => ((GenPhyKKPlugin_PhySlide3DModel)c).m_SlidModel = moon),
            (typeof(GenPhyKKPlugin_KKPlugin_Phy2dDragUI), "", "\"dragSpriteName\":[\"Earth\"],\"dragSpriteNum\":[\"1\"],\"GroupNum\":\"0\",\"dragFinishAnimatin\":[[\"Anim\",", c =>
            {
                var t = (GenPhyKKPlugin_KKPlugin_Phy2dDragUI)c;
                t.m_DragSpriteName.Add("Earth");
                t.dragSpriteNum.Add("1");
                t.m_AnimationInfo = new GenPhyKKPlugin_KKPlugin_Phy2dDragUI.AniamtionInfos_[1] { new GenPhyKKPlugin_KKPlugin_Phy2dDragUI.AniamtionInfos_() };
            }),
            (typeof(GenPhyKKPlugin_Phy2DDragScreenPos), "", "\"dragFinishAnimatin\":[[\"Anim\",", c => ((GenPhyKKPlugin_Phy2DDragScreenPos)c).m_AnimationInfo = new[] { new GenPhyKKPlugin_Phy2DDragScreenPos.AniamtionInfos_() }),
            (typeof(GenPhyKKPlugin_PhyClick2dPalyAniam), "", "\"spriteName\":[\"Earth\"],\"imgSize\":[],\"imgPos\":[],\"clickAnimatin\":[[\"Anim\",", c =>
            {
                var t = (GenPhyKKPlugin_PhyClick2dPalyAniam)c;
                t.m_ImgName.Add("Earth");
                t.m_AnimationInfo = new GenPhyKKPlugin_PhyClick2dPalyAniam.AniamtionInfos_[1] { new GenPhyKKPlugin_PhyClick2dPalyAniam.AniamtionInfos_() };
            }),
        };
        foreach (var tool in tools)
        {
            GameObject host = tool.host == "" ? kp : kp.transform.Find(tool.host).gameObject;
            // Point() already put GenDynamicColliderConf on Moon/Colliders, so that one is reused;
            // every other tool is added.
            Component c = host.GetComponent(tool.type) ?? host.AddComponent(tool.type);
            tool.setup(c);
            // Clearing the list before Gen makes its last entry this tool's output.
            errors.Clear();
            tool.type.GetMethod("Gen").Invoke(c, null);
            string json = errors[errors.Count - 1];
            JsonData data = JsonMapper.ToObject(json);
            // The output must be a JSON array or an object with a plugin key.
            Assert.True(data.IsArray || data.ContainsKey("plugin"), tool.type.Name + ": " + json);
            // Spaces are removed, so a fragment like ["Earth","Moon"] matches however the JSON was
            // spaced.
            Assert.True(json.Replace(" ", "").Contains(tool.part), tool.type.Name + ": " + json);
        }
        // A model with no collider conf yet gets an empty models list.
        foreach (Type type in new[] { typeof(GenKKPlugin_ClickModel), typeof(GenKKPlugin_Drag2DTo3D_CreateColliderAsChild), typeof(GenKKPlugin_DrawLine), typeof(GenKKPlugin_DrawLine3D) })
        {
            // A new object named bare has no collider conf under it, and its models value must
            // still be an array.
            type.GetMethod("Gen").Invoke(new GameObject("bare").AddComponent(type), null);
            Assert.True(JsonMapper.ToObject(errors[errors.Count - 1])["models"].IsArray, type.Name + ": " + errors[errors.Count - 1]);
        }
    }

    [Fact]
    public void ModelPartsAreFoundByModelOrderAndPathWithoutCloneNames()
    {
        GameObject kp = Point();
        Transform hit = kp.transform.Find("Moon/Colliders/Hit");
        // Worked example: Hit lies under Moon, the second child of kp, at Colliders/Hit, which
        // gives index "2" and name "Colliders/Hit". A transform outside kp gives "-1" and "".
        GenKKPlugin_Utils.LocateCollidersRoot(kp.transform, hit, out string index, out string name);
        Assert.Equal(("2", "Colliders/Hit"), (index, name));
        GenKKPlugin_Utils.LocateCollidersRoot(kp.transform, new GameObject("elsewhere").transform, out index, out name);
        Assert.Equal(("-1", ""), (index, name));

        // Instantiate names the copy "Moon(Clone)". GetRealModelPath must drop that suffix and
        // give "Moon/Colliders".
        GameObject copy = UnityEngine.Object.Instantiate(kp.transform.Find("Moon").gameObject, kp.transform);
        Assert.Equal("Moon/Colliders", GenKKPlugin_Utils.GetRealModelPath(kp.transform, copy.transform.Find("Colliders")));

        // Values are rounded to three decimals, so 1.23456 becomes 1.235. Entry 2, the unchanged
        // scale, is written as [1.0,1.0,1.0].
        hit.localPosition = new Vector3(1.23456f, 0, -2f);
        JsonData local = GenKKPlugin_Utils.ToLocalTrans(hit);
        Assert.Equal("[1.235,0.0,-2.0]", local[0].ToJson());
        Assert.Equal("[1.0,1.0,1.0]", local[2].ToJson());
    }

    [Fact]
    public void LogViewShowsErrorsFrameRateAndVersionAndItsButtonTogglesThePanel()
    {
        var root = new GameObject("LogView");
        // The view is built inactive so every field is set before OnEnable runs. Activating it
        // then writes the enable line and the data path.
        root.SetActive(false);
        var view = root.AddComponent<CLogView>();
        foreach (string field in new[] { "txtLog", "txtFps", "txtVersion" })
            Set(view, field, Child(root, field).AddComponent<Text>());
        Set(view, "sv", Child(root, "sv").AddComponent<ScrollRect>());
        GameObject btn = Child(root, "btn1");
        Set(view, "btn1", btn.AddComponent<Button>());
        Child(btn, "Text").AddComponent<Text>();
        root.SetActive(true);
        // 1.1 seconds of frames gives the frame-rate text time to be written.
        EngineLoop.RunFor(1.1f);

        Text log = root.transform.Find("txtLog").GetComponent<Text>();
        Assert.Contains("开启日志(OnEnable)", log.text);
        Assert.Contains("persistentDataPath-->" + Application.persistentDataPath, log.text);
        Assert.Matches("^[0-9]+ f/s$", root.transform.Find("txtFps").GetComponent<Text>().text);
        Assert.Equal(CGameManager.VERSION_NUMBER, root.transform.Find("txtVersion").GetComponent<Text>().text);

        // Only errors reach the log view: the plain message is absent, and the error is followed
        // by a newline.
        Debug.Log("plain");
        Debug.LogError("broken");
        Assert.Contains("broken\n", log.text);
        Assert.DoesNotContain("plain", log.text);

        Assert.Equal("隐藏日志", btn.GetComponentInChildren<Text>().text);
        // Tapping btn1 hides the scroll view and swaps the button label from hide to show.
        PointerInput.Tap(btn);
        Assert.False(root.transform.Find("sv").gameObject.activeSelf);
        Assert.Equal("显示日志", btn.GetComponentInChildren<Text>().text);

        // After Close, the disable line is appended and later errors are no longer taken in.
        view.Close();
        Debug.LogError("after close");
        Assert.Contains("关闭日志(OnDisable)", log.text);
        Assert.DoesNotContain("after close", log.text);
    }

    [Fact]
    public void FpsDisplayDrawsTheSmoothedFrameTimeAndRate()
    {
        new GameObject("fps").AddComponent<FPSDisplay>();
        // Three seconds at fixed 0.02 s steps gives a smoothed 20.0 ms per frame and 1 / 0.02 = 50
        // fps. GUI.labels must hold exactly that one label.
        EngineLoop.RunFor(3f, 0.02f);
        Assert.Equal(new[] { "20.0 ms (50 fps)" }, GUI.labels);
    }

    [Fact]
    public void DebugSetCameraMovesTheModelCameraAndPicksAFeatureCameraPreset()
    {
        var scene = new GameObject("SpecialChemistry");
        // The scene is built inactive so the manager has its camera and interaction info before it
        // is enabled. Interaction "1" gets camera preset "2" at (1, 2, 3).
        scene.SetActive(false);
        var manager = scene.AddComponent<CKSpecialChemistryManager>();
        Camera cam = Child(scene, "ModelCamera").AddComponent<Camera>();
        Set(manager, "m_ModelCamera", cam);
        var info = new CKSpecialChemistryInteratInfo { m_interactSubId = "1" };
        info.m_FeatureCameraInfoDic["2"] = new CKSpecialChemistryFeatureCameraInfo { m_cameraPos = new Vector3(1, 2, 3) };
        ((List<CKSpecialChemistryInteratInfo>)manager.GetType().GetField("interactInfos", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(manager)).Add(info);
        scene.SetActive(true);

        GameObject debug = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("K/DebugSetCamera"));
        EngineLoop.Step(0.02f);
        GameObject panel = debug.transform.Find("Panel").gameObject;
        // The tool's panel starts hidden, and m_ShowUI shows it.
        Assert.False(panel.activeSelf);
        PointerInput.Tap(debug.transform.Find("m_ShowUI").gameObject);
        Assert.True(panel.activeSelf);

        // Worked example from the origin: PosX/Add moves the camera by -0.01 on x and PosY/Add by
        // +0.01 on y, giving (-0.01, 0.01, 0). The X value label shows -0.01.
        PointerInput.Tap(panel.transform.Find("PosX/Add").gameObject);
        PointerInput.Tap(panel.transform.Find("PosY/Add").gameObject);
        EngineLoop.Step(0.02f);
        Assert.Equal(new Vector3(-0.01f, 0.01f, 0), cam.transform.position);
        Assert.Equal((-0.01f).ToString(), panel.transform.Find("PosX/Value").GetComponent<Text>().text);

        PointerInput.Type(panel.transform.Find("interId").GetComponent<InputField>(), "1");
        PointerInput.Type(panel.transform.Find("cameraId").GetComponent<InputField>(), "2");
        // With interaction 1 and camera 2 entered, Select applies that preset: the camera moves to
        // (1, 2, 3) and its field of view becomes 20.
        PointerInput.Tap(panel.transform.Find("m_SelectBtn").gameObject);
        Assert.Equal(new Vector3(1, 2, 3), cam.transform.position);
        Assert.Equal(20, cam.fieldOfView);
    }

    [Fact]
    public void DebugSetCameraLoadsIntoTheSpecialChemistryLessonOnPlatformFour()
    {
        // Console goes to a throwaway writer during this run, and Dispose puts standard output
        // back.
        Console.SetOut(new System.IO.StringWriter());
        // Platform type "4" with book 1005 and point 10045 is expected to load the special
        // chemistry lesson, with the DebugSetCamera tool under GameManager/Main.
        PlayerHost.Start(new PlayerHost.Options { Token = "buyer-token", PlatformType = "4", DataFolder = DataRoot });
        Do("wait 1");
        Do("send StartLoading GetCurrBookID 1005");
        Do("send StartLoading OpenKPoint 10045");
        const string Tool = "GameManager/Main/DebugSetCamera(Clone)/";
        // The tool appears while the lesson loads, so frames are stepped in real time for up to 15
        // seconds until its show button exists.
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (GameObject.Find(Tool + "m_ShowUI") == null && clock.Elapsed.TotalSeconds < 15)
        {
            EngineLoop.Step(0.02f);
            System.Threading.Thread.Sleep(10);
        }
        Do("wait 1");
        Transform cam = CKSpecialChemistryManager.GetInst().ModelCamera.transform;
        float x = cam.position.x;
        Assert.Equal("tapped", Do("tap " + Tool + "m_ShowUI"));
        Do("tap " + Tool + "Panel/PosX/Add");
        // Add on PosX lowers x by 0.01 from the value read before the tap. The comparison allows 4
        // decimal places for float rounding.
        Assert.Equal(x - 0.01f, cam.position.x, 4);
    }
}
