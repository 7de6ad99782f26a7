// Physics: the physics point from the start, and the experiments on small hierarchies standing in
// for their scenes (found by name, driven as the engine would).
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Tests physics knowledge points and experiment components. The first two tests start the player
/// and drive knowledge point 10041 through its window and physics buttons, found by full path. The
/// rest build small hierarchies by hand. Fill creates a child for every serialized reference left
/// unset, and the tests set other fields before activating the root. Then they run the engine loop,
/// feed pointer drags, mouse states or SendMessage calls, and check positions, angles, texts and
/// active flags. Statics such as CGameManager.strJson, CUserInfoManager data and
/// Physics_Optics.isDrag are set or read directly.
/// </summary>
public class PhysicsTests : EngineTest
{
    /// <summary>
    /// W is the path prefix of the physics knowledge window, K that of the physics button bar.
    /// </summary>
    const string W = "Main_H5/UIRoot/MidLayer/CKnowledgePointWindowPhysics/", K = "GameManager/CKnowledgeManager/CKUIManager/PhysicsButtons/";

    static GameObject Go(string name, Transform parent = null, params Type[] types)
    {
        // SetParent with worldPositionStays false keeps the new object's local transform; a null
        // parent leaves it at the scene root.
        GameObject go = new GameObject(name, types);
        go.transform.SetParent(parent, false);
        return go;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component => Go(name, parent).AddComponent<T>();

    // As a scene would: each unset serialized GameObject/Component field gets a child named after it.
    static T Fill<T>(T c) where T : Component
    {
        // Takes public fields and those marked SerializeField, of type GameObject or any
        // Component, whose value is null or a destroyed object, which the cast to
        // UnityEngine.Object with its implicit bool rejects; fields set beforehand are left alone.
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            Type t = f.FieldType;
            if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !(f.GetValue(c) as UnityEngine.Object) && (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)))
            {
                // A RectTransform has to be given when the object is constructed, because it
                // replaces the Transform; other component types are added afterwards.
                GameObject go = Go(f.Name, c.transform, t == typeof(RectTransform) ? new[] { t } : new Type[0]);
                // GameObject fields get the child, Transform-typed fields get its transform, and
                // any other type gets a newly added component.
                f.SetValue(c, t == typeof(GameObject) ? go : typeof(Transform).IsAssignableFrom(t) ? go.transform : (object)go.AddComponent(t));
            }
        }
        return c;
    }

    static Camera Cam()
    {
        // Ten units back on z, facing the origin, so WorldToScreenPoint maps the small scenes
        // built near the origin onto the screen; CameraControl is added alongside.
        Camera cam = Go("CameraModel", null, typeof(CameraControl)).AddComponent<Camera>();
        cam.transform.position = new Vector3(0, 0, -10);
        return cam;
    }

    static void Mouse(Vector3 screen, bool down, Component to = null, string message = null)
    {
        // Sets the mouse state and steps one frame; the optional SendMessage lets a test deliver
        // an OnMouse message by hand.
        Input.SetMouse(screen, down);
        EngineLoop.Step(0.02f);
        to?.SendMessage(message);
    }

    static void Drag(GameObject go, Vector3 screen, GameObject drop = null, float wait = 0.1f)
    {
        // With a drop target, the drag goes from (0,0) to (1,1) in 2 steps and ends on drop;
        // otherwise it runs from the object's position to the screen point in 3 steps. In both
        // cases the drag has to be accepted.
        Assert.True(drop ? PointerInput.Drag(go, Vector2.zero, Vector2.one, 2, drop) : PointerInput.Drag(go, go.transform.position, screen, 3));
        Run(wait);
    }

    static void Run(float seconds) => EngineLoop.RunFor(seconds);

    static bool On(GameObject go) => go.activeSelf;

    static void Tap(string path)
    {
        // The path is the failure message, so a missing object is named.
        Assert.True(PointerInput.Tap(GameObject.Find(path)), path);
        Run(0.1f);
    }

    [Fact]
    public void PhysicsPointStepsThroughItsEventsClipsAndVideo()
    {
        PlayerHost.Start(new PlayerHost.Options { Token = "buyer-token", DataFolder = DataRoot });
        Do("wait 1");
        Do("send StartLoading OpenKPoint 10041");
        var clock = System.Diagnostics.Stopwatch.StartNew();
        // Steps the loop until close targets exist and the knowledge widget is shown, for at most
        // 15 seconds of real time; the Sleep lets work outside the loop move forward between
        // steps.
        while ((CKnowledgeManager.instance.CloseTargets.Count == 0 || !CGameManager.instance.m_KnowledgeWidget.activeInHierarchy) && clock.Elapsed.TotalSeconds < 15)
        {
            EngineLoop.Step(0.02f);
            System.Threading.Thread.Sleep(20);
        }
        var targets = CKnowledgeManager.instance.GetKnowledgeTargetDic();
        Text board = GameObject.Find(W + "blackboardText").GetComponent<Text>();
        // The first event shows targets 1 and 2 and hides target 9 at zero scale.
        Assert.True(On(targets[1]) && On(targets[2]) && targets[9].transform.localScale == Vector3.zero);
        Assert.EndsWith("速度等于路程除以时间", board.text);
        // The car's bundle would carry its clips; the stand-in's bundle is blank.
        Animation anim = targets[2].AddComponent<Animation>();
        // Two clips, "move" and "stop", each 1 second long, are added and assigned to the car's
        // CKModel.
        foreach (string clip in new[] { "move", "stop" })
            anim.AddClip(new AnimationClip { name = clip, length = 1f }, clip);
        targets[2].GetComponent<CKModel>().m_Animation = anim;

        Tap(W + "nextBtn");
        // Next hides the car and brings target 9 to full scale.
        Assert.True(!On(targets[2]) && targets[9].transform.localScale == Vector3.one);
        Assert.EndsWith("相同时间内通过的路程越长，速度越大", board.text);
        Tap(W + "nextBtn");
        Tap(W + "playBtn");
        // Play starts "move" and removes the play button; the 1.2 second run outlasts the 1 second
        // clip.
        Assert.True(On(targets[2]) && anim.IsPlaying("move") && !GameObject.Find(W + "playBtn"));
        Run(1.2f);
        Tap(W + "nextBtn");
        Assert.True(anim.clip.name == "stop" && board.text.EndsWith("相同时间内通过的路程越长，速度越大"));
        Tap(W + "nextBtn");
        // Button9 jumps to the incline event, where the next button is gone.
        Tap(K + "Button9");
        Assert.True(board.text.EndsWith("小车沿斜面滑下，速度越来越大") && !GameObject.Find(W + "nextBtn"));
        Tap(W + "playBtn");
        // Play there gives target 6 the "speed" video clip.
        Assert.Equal("speed", targets[6].GetComponent<UnityEngine.Video.VideoPlayer>().clip.name);
        Tap(K + "BackButton");
        // Back shrinks the video target to zero and brings the next button back.
        Assert.True(targets[6].transform.localScale == Vector3.zero && GameObject.Find(W + "nextBtn"));
        Tap(W + "preBtn");
        Assert.True(On(targets[2]));
    }

    [Fact]
    public void PhysicsPointTopBarShowsOnHoverAndHidesOnLeave()
    {
        PlayerHost.Start(new PlayerHost.Options { Token = "buyer-token", DataFolder = DataRoot });
        Do("wait 0.5");
        Do("send StartLoading GetCurrBookID 1005");
        Do("send StartLoading OpenKPoint 10041");
        // Waits until the top bar's hide element exists before the hover checks.
        Until(() => GameObject.Find(W + "NavWidget/TopHide"));
        HoverTopBar(W + "NavWidget/", 100);
    }

    [Fact]
    public void LeverTiltsByTorqueAndFillsTheTableAfterThreeBalances()
    {
        // Supplies the text sections and the slider entry (Right "0", Left "2") that the lever
        // code reads from the shared config.
        CGameManager.strJson = LitJson.JsonMapper.ToObject("{'Base':{'PhySicsExpendTextInfo':[{'PhyExpendText':''}],'PhySicsKnowPointTextInfo':[{'KnowPointText':''}],'PhySicsExperimeTextInfo':[{'ExperimeText':''}],'PhySicsSlider':[{'Right':'0','Left':'2'}]}}".Replace('\'', '"'));
        GameObject root = Go("Lever", null, typeof(RectTransform), typeof(Image));
        // Wiring happens while the root is inactive, so every reference is set before the
        // components wake.
        root.SetActive(false);
        Fill(root.AddComponent<PhyExperime>());
        TDRotation lever = root.AddComponent<TDRotation>();
        lever.m_fvalue = 1f;
        PhyUIDrag weight = Go("W5", null, typeof(RectTransform), typeof(CanvasGroup)).AddComponent<PhyUIDrag>();
        // The single weight has lever value 1 and sits in the item container, from where drags
        // take it.
        weight.m_LeverValue = 1;
        weight.gameObject.SetActive(false);
        lever.m_Wight.Add(weight);
        weight.transform.SetParent(Fill(lever).trans_WightItemContainer, false);
        foreach (Slider s in new[] { lever.m_sliderLeft, lever.m_sliderRight })
            for (s.maxValue = 5; s.transform.childCount < 4;) Go("c", s.transform, typeof(Image));
        foreach (RectTransform r in new[] { lever.m_WeightFrameL, lever.m_WeightFrameR, lever.m_LeverLenghtL, lever.m_LeverLenghtR })
            Go("t", r, typeof(Text));
        PhyUISlot[] slots = new PhyUISlot[2];
        foreach (LeverValueManager side in new[] { lever.m_LeftLeverValue, lever.m_RightLeverValue })
        {
            // Each side gets one slot of length 2 that knows the lever and its side; slots[0] is
            // left and slots[1] is right.
            PhyUISlot slot = Go("slot", Fill(side).m_Parent, typeof(RectTransform), typeof(CanvasGroup)).AddComponent<PhyUISlot>();
            slot.m_LeverValue = new Lever_value { lenghtValue = 2 };
            slot.m_TDRotation = lever;
            slot.isRight = !(slot.isLeft = side == lever.m_LeftLeverValue);
            slots[slot.isLeft ? 0 : 1] = slot;
        }
        for (int i = 0; i < 15; i++)
        {
            // Builds three rows of five cells with a Text each; i / 5 picks the row, so i = 7
            // lands in row 1, cell 2.
            if (i % 5 == 0) lever.m_phyTableManager.m_TableList.Add(Go("row", lever.m_phyTableManager.transform).transform);
            Go("t", Go("c", lever.m_phyTableManager.m_TableList[i / 5]).transform, typeof(Text));
        }
        lever.m_WeightRecyle.AddComponent<LeverRecyle>();
        root.SetActive(true);
        Run(3.5f);
        // With the configured start the beam settles at 3 degrees; setting the right slider to 2
        // then balances it.
        Assert.Equal(3f, root.transform.localEulerAngles.z, 2);
        lever.m_sliderRight.value = 2;
        Run(2.5f);
        Assert.True(lever.isAdjustmentBalance);
        Func<GameObject> next = () => lever.trans_WightItemContainer.GetComponentInChildren<PhyUIDrag>().gameObject;
        Drag(next(), default, slots[0].gameObject);
        // A weight dropped on the recycle object leaves its slot, and the recycle object hides
        // again.
        Drag(slots[0].transform.GetChild(0).gameObject, default, lever.m_WeightRecyle, 3.5f);
        Assert.True(slots[0].transform.childCount == 0 && !On(lever.m_WeightRecyle));
        for (int round = 1; round <= 3; round++)
        {
            // Each round, a left weight tilts the beam to 2 degrees and a right weight brings it
            // back to 0; Restart runs between rounds but not after the third.
            Drag(next(), default, slots[0].gameObject, 3.5f);
            Assert.Equal(2f, root.transform.localEulerAngles.z, 2);
            Drag(next(), default, slots[1].gameObject, 3.5f);
            Assert.Equal(0f, root.transform.localEulerAngles.z, 2);
            if (round < 3)
                Tap("Lever/btn_Restart");
        }
        // After three balances the all-button is shown and the table records "2" in row 2, cell 2.
        Assert.True(On(lever.m_AllButton));
        Assert.Equal("2", lever.m_phyTableManager.m_TableList[2].GetChild(2).GetChild(0).GetComponent<Text>().text);
    }

    [Fact]
    public void GangGanChiHangsWeightsOnHooksAndTiltsTheBeamByTorque()
    {
        Camera cam = Cam();
        GameObject root = Go("GGC");
        root.SetActive(false);
        GangGanChiCtrl ctrl = Fill(root.AddComponent<GangGanChiCtrl>());
        ctrl.mainCamera = cam;
        for (int i = 0; i < 12; i++)
            Go("p", ctrl.pointObj).transform.localPosition = new Vector3(i < 6 ? -(i + 1) * 0.5f : (i - 5) * 0.5f, 1, 0);
        ctrl.famaTrans = new Transform[2];
        for (int i = 0; i < 2; i++)
        {
            BoxCollider box = Add<BoxCollider>("fama" + i, root.transform);
            box.size = Vector3.one * 0.2f;
            (ctrl.famaTrans[i] = box.transform).localPosition = new Vector3(i - 0.5f, -1, 0);
        }
        ctrl.dongtaiPoints = new Transform[0];
        root.SetActive(true);
        for (int i = 0; i < 2; i++)
        {
            Transform fama = ctrl.famaTrans[i];
            // Aims 0.18 below hook 1 + 6i, which is the x = -1 hook for the first weight and the x
            // = 1 hook for the second.
            Vector3 hook = cam.WorldToScreenPoint(ctrl.pointObj.GetChild(1 + 6 * i).position - new Vector3(0, 0.18f, 0));
            // Press on the weight, move to the hook while held, then release.
            Mouse(cam.WorldToScreenPoint(fama.position), true);
            Mouse(hook, true);
            Mouse(hook, false);
            Assert.True(ctrl.IsHaveSet(fama.gameObject));
            ctrl.ChuaFaChiZhuan();
            Run(1.5f);
            // One weight at x = -1 tilts the beam to 40 degrees; the mirrored one at x = 1 brings
            // it back to 0.
            Assert.Equal(40f - 40 * i, ctrl.chiTrans.localEulerAngles.z, 1);
        }
        ctrl.ResetAll();
        // ResetAll unhooks the weight and returns it to its starting position.
        Assert.True(!ctrl.IsHaveSet(ctrl.famaTrans[0].gameObject) && ctrl.famaTrans[0].localPosition == new Vector3(-0.5f, -1, 0));
    }

    [Fact]
    public void AssembleTakesThePartsInOrderThenLightsTheFireAndStartsTheStateChange()
    {
        Camera cam = Cam();
        Transform assembly = Go("Assembly").transform;
        // These objects are created by name only, for the experiment to look up.
        Go("物态变化");
        Go("WatchBeginPos").transform.position = new Vector3(0, 5, -5);
        Go("WatchCenter");
        GameObject root = Go("Exp");
        root.SetActive(false);
        Physics_Timer timer = root.AddComponent<Physics_Timer>();
        timer.timerText = new[] { Add<Text>("time") };
        Physics_Assemble a = Fill(root.AddComponent<Physics_Assemble>());
        a.theCamera = cam;
        a.lable = new[] { "l0", "l1", "fire" };
        a.hideModle = new[] { Go("h") };
        a.showModle = new[] { Go("s") };
        for (int i = 0; i < 3; i++)
        {
            // Images sit at screen x 100, 300 and 500; the third is the unparented fire image, and
            // only the first two have model parts.
            GameObject img = i < 2 ? Go("img", assembly, typeof(RectTransform)) : a.theFire = Go("fire", null, typeof(RectTransform));
            img.transform.position = new Vector3(100 + 200 * i, 100, 0);
            if (i < 2) a.modlelist.Add(Go("m", root.transform).transform);
        }
        a.modlelist[1].position = Vector3.right;
        root.SetActive(true);
        Run(0.1f);
        Drag(assembly.GetChild(1).gameObject, cam.WorldToScreenPoint(Vector3.right));
        // Dragging part 1 first is refused: its image stays and its model stays hidden, so the
        // parts have to come in order.
        Assert.True(On(assembly.GetChild(1).gameObject) && !On(a.modlelist[1].gameObject));
        // Part 0 is accepted and the board moves on to label "l1"; part 1 is then accepted and the
        // fire appears.
        Drag(assembly.GetChild(0).gameObject, cam.WorldToScreenPoint(Vector3.zero));
        Assert.True(On(a.modlelist[0].gameObject) && a.board.text == "l1");
        Drag(assembly.GetChild(1).gameObject, cam.WorldToScreenPoint(Vector3.right));
        Assert.True(On(a.theFire) && a.board.text == "fire" && !On(a.theFlame));
        // Dropping the fire on the flame, with 2.1 seconds to run, lights it, swaps the models,
        // hides the parts UI and moves the camera to WatchBeginPos.
        Drag(a.theFire, cam.WorldToScreenPoint(a.theFlame.transform.position), null, 2.1f);
        Assert.True(On(a.theFlame) && On(a.showModle[0]) && !On(a.hideModle[0]) && !On(a.bujianUI));
        Assert.Equal(new Vector3(0, 5, -5), cam.transform.localPosition);
        Assert.Equal("00:06", timer.timerText[0].text);
        // Once set, the camera is no longer pinned, and a later move stays in place.
        cam.transform.localPosition = Vector3.back;
        Run(0.1f);
        Assert.Equal(Vector3.back, cam.transform.localPosition);
    }

    [Fact]
    public void OpticsImageFollowsTheCandleDraggedAlongTheBench()
    {
        Camera cam = Cam();
        Go("凸透镜成像");
        Physics_Optics optics = Fill(Add<Physics_Optics>("optics"));
        optics.planeMirrorImage = optics.planeMirrorImageData = new GameObject[0];
        // The screen sits at x = -0.544; the candle can be dragged only along x, between 0.05 and
        // 2.
        optics.guangpin.position = new Vector3(-0.544f, 0, 0);
        Physics_ObjectDragAndDrop drag = optics.lazhu.gameObject.AddComponent<Physics_ObjectDragAndDrop>();
        drag.theModleCamera = cam;
        drag.dragX = true;
        (drag.minXObj = Go("min").transform).position = new Vector3(0.05f, 0, 0);
        (drag.maxXObj = Go("max").transform).position = new Vector3(2, 0, 0);
        Run(0.1f);
        // 0.48 is reached; 5 is clamped to 2; 0.1 is reached. Only at 0.48 is the flame on the
        // screen shown, and the virtual-image flame is shown otherwise.
        foreach (float x in new[] { 0.48f, 5f, 0.1f })
        {
            Mouse(cam.WorldToScreenPoint(optics.lazhu.position), true, drag, "OnMouseDown");
            Vector3 to = cam.WorldToScreenPoint(new Vector3(x, 0, 0));
            Mouse(to, true, drag, "OnMouseDrag");
            Mouse(to, true, drag, "OnMouseDrag");
            Mouse(to, false, drag, "OnMouseUp");
            Run(0.5f);
            Assert.Equal(Mathf.Min(x, 2f), optics.lazhu.position.x, 2);
            Assert.True(x == 0.48f == On(optics.guangPingHuo.gameObject) && x != 0.48f == On(optics.xuxiangHuo.gameObject));
        }
        Assert.False(Physics_Optics.isDrag);
        // After the drags end, isDrag is cleared and the screen flame's x scale reads 8.
        Assert.Equal(8f, optics.guangPingHuo.localScale.x, 1);
    }

    [Fact]
    public void DroppingTheToolOnTheIntroOpensTheLeverGame()
    {
        // The current knowledge name becomes the drop zone's title.
        Add<CUserInfoManager>("user").m_CurrKnowledgeName = "杠杆";
        PhyUIShowAndHint tool = Fill(Go("tool", null, typeof(RectTransform), typeof(CanvasGroup)).AddComponent<PhyUIShowAndHint>());
        PhyUISlotShowAndHint zone = Fill(Go("zone", null, typeof(RectTransform)).AddComponent<PhyUISlotShowAndHint>());
        // A weight in the drop parent, which opening the game is expected to clear.
        Go("w", zone.m_DropParent, typeof(RectTransform), typeof(CanvasGroup)).AddComponent<PhyUIDrag>();
        Run(0.5f);
        Assert.Equal("杠杆", zone.m_TxtTitle.text);
        Drag(tool.gameObject, default, zone.gameObject, 0.5f);
        // The drop hides the zone, the tool and its guide, opens the lever game and table, and
        // puts the tool back at the origin.
        Assert.False(On(zone.gameObject) || On(tool.gameObject) || On(tool.m_Guide));
        Assert.True(On(zone.m_LeverGame) && On(zone.m_Table) && zone.m_DropParent.childCount == 0);
        Assert.Equal(Vector3.zero, tool.transform.position);
    }

    [Fact]
    public void SwitchMeterLineAndArrowFollowThePointer()
    {
        Camera cam = Cam();
        Text label = Add<Text>("Lable");
        // The switch sits on an object with a Highlighter, whose flashing stops once the bulb is
        // lit.
        Physics_PushSwitch sw = Add<HighlightingSystem.Highlighter>("switch").gameObject.AddComponent<Physics_PushSwitch>();
        sw.zhou = Go("zhou");
        sw.dengPao = new[] { Go("bulb") };
        GameObject meter = Go("DianLiuBiao_Image", null, typeof(RectTransform), typeof(Physics_UIDragAndDrop));
        meter.transform.position = new Vector3(100, 100, 0);
        Physics_SelectedLocation spot = Add<Physics_SelectedLocation>("A", Go("spots").transform);
        spot.theStep = new[] { Go("s0"), Go("s1"), Go("s2"), Go("s3") };
        LineRenderer line = Add<LineRenderer>("line");
        line.positionCount = 2;
        Physics_Line follow = line.gameObject.AddComponent<Physics_Line>();
        follow.startPoint = Go("a");
        (follow.endPoint = Go("b")).transform.position = Vector3.one;
        Transform arrow = Add<Physics_ArrowBeat>("arrow").transform;
        Run(0.5f);
        // After half a second the arrow has moved to y 0.1, the line's end has followed endPoint
        // at (1,1,1) and the label asks for the meter to be dragged.
        Assert.Equal(0.1f, arrow.localPosition.y, 1);
        Assert.True(line.GetPosition(1) == Vector3.one && label.text == "尝试拖拽电流表并将其安装在相应位置");
        // Entering the spot marks it before the meter is dropped there; the drop advances the
        // steps and hides the spots.
        spot.SendMessage("OnMouseEnter");
        Drag(meter, cam.WorldToScreenPoint(spot.transform.position));
        Assert.True(On(spot.theStep[1]) && !On(spot.theStep[0]) && !On(spot.transform.parent.gameObject));
        // The first press lights the bulb; the second turns it off, shows the press prompt and
        // leaves the switch at 315 degrees.
        sw.SendMessage("OnMouseDown");
        Run(0.5f);
        Assert.True(On(sw.dengPao[0]) && !sw.GetComponent<HighlightingSystem.Highlighter>().flashing);
        sw.SendMessage("OnMouseDown");
        Run(0.5f);
        Assert.True(!On(sw.dengPao[0]) && label.text == "请按下开关以观察结果");
        Assert.Equal(315f, sw.transform.eulerAngles.z, 1);
    }

    [Fact]
    public void TimersAndChoiceRules()
    {
        Physics_Timer timer = Add<Physics_Timer>("timer");
        timer.timerText = new[] { Add<Text>("tt") };
        // The timer is capped at 60, so it reads "01:00" after 30.1 seconds; the stopwatch, capped
        // at 2, has stopped by 10.1 seconds.
        timer.maxTime = 60;
        Physics_SecondTimer stopwatch = Add<Text>("Timer-Text").gameObject.AddComponent<Physics_SecondTimer>();
        stopwatch.maxTime = 2;
        Run(1.1f);
        Assert.StartsWith("00:01.", stopwatch.GetComponent<Text>().text);
        Run(9f);
        Assert.True(timer.timerText[0].text == "00:30" && !stopwatch.isPlay);
        Run(20f);
        Assert.Equal("01:00", timer.timerText[0].text);

        PhyChoseQuestion question = Fill(Add<PhyChoseQuestion>("question"));
        // Picking A shows the error mark, and picking B shows the correct mark.
        question.m_trueAnswer = "B";
        question.m_toggles.AddRange(new[] { Add<Toggle>("A"), Add<Toggle>("B") });
        Run(0.1f);
        foreach (Toggle pick in question.m_toggles)
        {
            pick.isOn = true;
            Assert.True(On(question.m_Error) != question.isTrue && On(question.m_Correct) == (pick.name == "B"));
        }
    }
}
