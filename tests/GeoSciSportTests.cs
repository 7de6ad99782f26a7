// Geography, science and sports points: opened from the start against the server stand-in as far as
// their content goes, and their games driven in full on the small hierarchies they look up by name.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class GeoSciSportTests : EngineTest
{
    /// <summary>
    /// Path prefixes for GameObject.Find; UI is nested under KM.
    /// </summary>
    const string KM = "GameManager/CKnowledgeManager/", UI = KM + "CKUIManager/";

    /// <summary>
    /// Each call starts the player with its own token and a fresh data folder named by a new Guid,
    /// so saved data does not carry between tests. It then selects the book and opens the point,
    /// and blocks until the knowledge point reports it was entered.
    /// </summary>
    static void Open(string token, int book, int kid)
    {
        // Player output goes to a throwaway writer; Dispose restores standard output.
        Console.SetOut(new StringWriter());
        PlayerHost.Start(new PlayerHost.Options { Token = token, DataFolder = Path.Combine(Path.GetTempPath(), "geotests", Guid.NewGuid().ToString("N")) });
        Do("wait 1");
        Do("send StartLoading GetCurrBookID " + book);
        Do("send StartLoading OpenKPoint " + kid);
        Until(() => CGameManager.instance.isSuccessEnterKnowleage);
        EngineLoop.Step(0.02f); // the shown widget's UI starts
    }

    /// <summary>
    /// Every K event id raised after registration is appended to the returned list, in order.
    /// </summary>
    static List<int> ListenK()
    {
        var raised = new List<int>();
        CKEventManager.instance.AddKEvent(raised.Add);
        return raised;
    }

    /// <summary>
    /// Parents with worldPositionStays false. When T is already on the object, such as
    /// RectTransform, the existing component is returned instead of adding another.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    // A serialized field as the inspector sets it.
    static void Set(object o, string field, object value)
    {
        // Walks from the runtime type up through its base types with DeclaredOnly, because
        // GetField on a derived type does not return private fields declared in a base class. The
        // first match wins; an unknown name throws ArgumentException carrying that name.
        for (Type t = o.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
            if (f != null) { f.SetValue(o, value); return; }
        }
        throw new ArgumentException(field);
    }

    /// <summary>
    /// An empty clip of the given length under the given name is all that timing and seeking need.
    /// </summary>
    static Animation Anim(GameObject go, string clip, float length)
    {
        var a = go.AddComponent<Animation>();
        a.AddClip(new AnimationClip { length = length }, clip);
        return a;
    }

    public override void Dispose()
    {
        // Standard output is restored with AutoFlush before the base cleanup runs.
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        base.Dispose();
    }

    [Fact]
    public void ScienceDropsAPictureIntoItsSlotFromTheStart()
    {
        Open("demo-token", 1006, 10051);
        List<int> raised = ListenK();
        GameObject picture = GameObject.Find(UI + "ScienceDrop/Scroll View/Viewport/Content/ImageUI(Clone)");
        GameObject slot = GameObject.Find(UI + "ScienceSlot");
        Assert.Equal(612, picture.GetComponent<UIDropAndScience>().imageId);
        Assert.NotNull(GameObject.Find("Main_H5/UIRoot/MidLayer/CKnowledgePointWindowScience"));
        // the leaf's label shows its text on its event
        CKEventManager.instance.NotifyKListener(1);
        Assert.Equal("叶片", GameObject.Find(UI + "601/m_Text").GetComponent<Text>().text);
        raised.Clear();
        // a sideways drag takes the picture out of the list; dropped off its slot it goes back
        Input.SetTouches(new Touch { deltaPosition = new Vector2(5, 0) });
        Transform list = picture.transform.parent;
        // The first drag ends with no target, so the picture keeps its list parent, stays active
        // and raises nothing; the second ends on the slot.
        Assert.True(PointerInput.Drag(picture, new Vector2(10, 10), new Vector2(200, 10), 3, null));
        Assert.Same(list, picture.transform.parent);
        Assert.True(picture.activeSelf);
        Assert.Empty(raised);
        Assert.True(PointerInput.Drag(picture, new Vector2(10, 10), new Vector2(200, 10), 3, slot));
        // Event 2 and the hidden picture are checked only after one more frame.
        EngineLoop.Step(0.02f);
        Assert.Equal(new List<int> { 2 }, raised);
        Assert.False(picture.activeSelf);
        // the guide window: its text, and its narration when shown with the voice on
        var guide = Add<ScienceGudieWindow>("Guide", GameObject.Find(KM).transform);
        guide.m_text = Add<Text>("Text", guide.transform);
        guide.m_audioSource = guide.gameObject.AddComponent<AudioSource>();
        guide.animator = guide.gameObject.AddComponent<Animator>();
        // The first argument holds a literal backslash-n, and the shown text has a real line break
        // behind a colour tag whose alpha is zero.
        guide.Init("第一步\\n拖动图片", "");
        Assert.Equal("<color=#00000000>颜色</color>第一步\n拖动图片", guide.m_text.text);
        // A one-second clip (1000 samples at 1000 Hz) is assigned before the frame; after that
        // frame the animator runs at speed 1, and OcResponse(true) starts playback.
        guide.m_audioSource.clip = AudioClip.Create("guide", 1000, 1, 1000, false);
        EngineLoop.Step(0.02f);
        Assert.Equal(1f, guide.animator.speed);
        guide.OcResponse(true);
        Assert.True(guide.m_audioSource.isPlaying);
    }

    [Fact]
    public void GeographyBuildsItsLessonAndAModelPartClickRaisesItsEvent()
    {
        Open("buyer-token", 1002, 10011);
        List<int> raised = ListenK();
        Assert.NotNull(GameObject.Find(UI + "PlayerProgress201"));
        // Tapping the target button raises event 1, and the model click table maps Beijing to id
        // 3.
        Do("tap " + UI + "ButtonList/m_btnTarget(Clone)/m_Button");
        Assert.Equal(new List<int> { 1 }, raised);
        Assert.Equal(3, CKnowledgeManager.instance.m_KnowledgeModelClick["Beijing"]);
        // the map's part as its bundle holds it; the engine sends OnMouseDown to the part clicked
        GameObject map = CKnowledgeManager.instance.GetKnowledgeTargetDic()[1];
        new GameObject("Beijing").transform.SetParent(map.transform, false);
        CKnowledgeManager.instance.m_GeographyKnowledgeManager.ResolverModelMeshLight(CKnowledgeManager.instance.m_KnowledgeJson["modelmesh"], (id, go) => { });
        GameObject part = GameObject.Find(KM + "ChinaMap/Beijing");
        part.SendMessage("OnMouseDown");
        Assert.Equal(new List<int> { 1, 3 }, raised);
        // With closemodel set, the same click raises nothing and the count stays at 2.
        KModelOperation.instance.closemodel = true;
        part.SendMessage("OnMouseDown");
        Assert.Equal(2, raised.Count);
    }

    [Fact]
    public void SportsSliderHoldsSeeksAndResumesTheMovement()
    {
        Open("demo-token", 1004, 10031);
        Assert.Contains("蹲踞式起跑完整动作", Do("screen"));
        // The runner gets a 2 s clip; after half a second the slider follows normalizedTime modulo
        // 1, to three decimals.
        Animation anim = Anim(GameObject.Find(KM + "Runner"), "start_run", 2);
        EngineLoop.RunFor(0.5f);
        GameObject s = GameObject.Find("Main_H5/UIRoot/MidLayer/CKnowledgePointWindowSports/m_Slider");
        Assert.Equal(anim["start_run"].normalizedTime % 1f, s.GetComponent<Slider>().value, 3);
        var data = new PointerEventData(EventSystem.current);
        // Pointer down pauses the clip at speed 0. The slider value is set before OnDrag, which
        // seeks the clip to 0.75, and pointer up restores speed 1.
        ExecuteEvents.Execute(s, data, ExecuteEvents.pointerDownHandler);
        Assert.Equal(0f, anim["start_run"].speed);
        s.GetComponent<Slider>().value = 0.75f;
        s.GetComponent<AnimSlider>().OnDrag(data);
        Assert.Equal(0.75f, anim["start_run"].normalizedTime, 3);
        ExecuteEvents.Execute(s, data, ExecuteEvents.pointerUpHandler);
        Assert.Equal(1f, anim["start_run"].speed);
        // hovering the top edge shows the top panel; leaving it puts the panel back
        HoverTopBar("Main_H5/UIRoot/MidLayer/CKnowledgePointWindowSports/NavWidget/", 60);
    }

    [Fact]
    public void SportInjuryWalkthroughRunsItsFiveNarratedSteps()
    {
        Open("demo-token", 1004, 10034);
        // Opening this point switches the screen to portrait.
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        // the walkthrough as the point's bundle holds it, under the loaded model
        var box = new GameObject("Walkthrough");
        // The box stays inactive while it is wired, so Awake and OnEnable on its components run
        // only once everything is assigned at SetActive(true).
        box.SetActive(false);
        box.transform.SetParent(GameObject.Find(KM + "SportInjury").transform, false);
        var play = Add<CKSportAudioPlay>("Audio", box.transform);
        // One source per narrated step, each holding a half-second clip; they go in through Set,
        // which reaches the field by name.
        var sources = new AudioSource[5];
        for (int i = 0; i < 5; i++)
        {
            sources[i] = play.gameObject.AddComponent<AudioSource>();
            sources[i].clip = AudioClip.Create("v" + i, 500, 1, 1000, false);
        }
        Set(play, "_audioSources", sources);
        var mgr = box.AddComponent<CKSportInjuryMgr>();
        Set(mgr, "btnQuit", Add<Button>("Quit", box.transform));
        var one = Add<CKStepOne>("One", box.transform);
        var two = Add<CKStepTwo>("Two", box.transform);
        var three = Add<CKStepThree>("Three", box.transform);
        var four = Add<CKStepFour>("Four", box.transform);
        var five = Add<CKStepFive>("Five", box.transform);
        // The manager starts at step one, and each step holds a reference to the next, so the
        // chain runs one to five.
        mgr.curState = one;
        one.cameraGo = new GameObject("Cam1");
        one.ckStepTwo = two;
        Set(one, "btnPlayRun", Add<Button>("Run", one.transform));
        two.camerGo = Add<Camera>("Cam2", two.transform).gameObject;
        two.camerGo.AddComponent<CameraControl>();
        two.runAnim = Anim(new GameObject("Runner"), "run", 1);
        two.runAnim.clip = two.runAnim.GetClip("run");
        two.playAnim = "run";
        two.rootAnim = Anim(new GameObject("Root"), "root", 1);
        two.rootAnim.gameObject.SetActive(false);
        two.txtGo = new GameObject("Txt2");
        two.ckStepThree = three;
        Set(three, "btnHandle", Add<Button>("Handle", three.transform));
        three.ckStepFour = four;
        Set(three, "camGo", new GameObject("Cam3"));
        four.txtGo = new GameObject("Txt4");
        Set(four, "btnGuard", Add<Button>("Guard", four.transform));
        four.ckStepFive = five;
        Set(four, "anim", Anim(new GameObject("A4"), "guard", 1));
        Set(four, "animName", "guard");
        five.txtGo = new GameObject("Txt5");
        Set(five, "anim", Anim(new GameObject("A5"), "done", 1));
        Set(five, "animName", "done");
        // Steps two to five start inactive, so activating the box starts only step one.
        foreach (var step in new Component[] { two, three, four, five })
            step.gameObject.SetActive(false);
        box.SetActive(true);
        EngineLoop.Step(0.02f);
        // Step one's narration, source 0, starts in the first frame.
        Assert.True(sources[0].isPlaying);
        Assert.True(PointerInput.Tap(one.transform.Find("Run").gameObject));
        Assert.True(two.gameObject.activeSelf && !one.gameObject.activeSelf);
        // After the Run tap, step two shows the root animation and source 1 within 0.9 s, then
        // moves on to step three by itself within another 1.5 s, with no tap.
        EngineLoop.RunFor(0.9f);
        Assert.True(two.rootAnim.gameObject.activeSelf && sources[1].isPlaying);
        EngineLoop.RunFor(1.5f);
        Assert.True(three.gameObject.activeSelf && sources[2].isPlaying);
        Assert.Same(three, mgr.curState);
        // Steps three and four move on only by button taps; the Guard tap makes step five current,
        // plays source 4 and swaps the text objects.
        Assert.True(PointerInput.Tap(three.transform.Find("Handle").gameObject));
        EngineLoop.Step(0.02f);
        Assert.True(sources[3].isPlaying && four.txtGo.activeSelf);
        Assert.True(PointerInput.Tap(four.transform.Find("Guard").gameObject));
        Assert.Same(five, mgr.curState);
        Assert.True(sources[4].isPlaying && five.txtGo.activeSelf && !four.txtGo.activeSelf);
    }

    // The car game's manager as its bundle holds it: the car's slots, the tools, the test track.
    static SpecialSienceCarManager CarManager(Transform car, Transform parts, Transform tools, Transform testCar)
    {
        var mgr = Add<SpecialSienceCarManager>("Manager", car);
        // All five buttons go through Set, which reaches fields by name at any access level.
        foreach (string f in new[] { "m_RestartButton", "m_AutoButton", "m_TestCarButton", "m_BackTestCarButton", "m_ExitButton" })
            Set(mgr, f, Add<Button>(f, car));
        // The test button gets an Image because a test reads and sets its colour.
        mgr.m_TestCarButton.gameObject.AddComponent<Image>();
        mgr.m_CarParent = parts;
        mgr.m_ToolParent = tools;
        mgr.m_Animator = car.gameObject.AddComponent<Animator>();
        mgr.m_AutoGame = Add<RectTransform>("Auto").gameObject;
        mgr.m_CarGame = parts.gameObject;
        mgr.m_TestCarGame = testCar.gameObject;
        mgr.m_ButtonGame = new GameObject("Buttons");
        mgr.m_Effect = Add<RectTransform>("Effect", car);
        mgr.m_TextAxle = Add<Text>("AxleCount", car);
        mgr.m_TextCarwheel = Add<Text>("WheelCount", car);
        // Two Text children under Tip; tests read the one at index 1 as the message shown to the
        // player.
        Transform tip = Add<RectTransform>("Tip", car);
        Add<Text>("0", tip);
        Add<Text>("1", tip);
        mgr.m_TextContext = tip.gameObject;
        return mgr;
    }

    [Fact]
    public void SpecialScienceCarIsBuiltInOrderAndTheTapeLaunchesIt()
    {
        Open("demo-token", 1006, 10053);
        // the car game as the point's bundle holds it, on the loaded asset
        Transform car = GameObject.Find(UI + "SpecialScienceCar").transform;
        Add<GraphicRaycaster>("ScienceCanvas", car);
        Transform parts = Add<RectTransform>("Car", car), tools = Add<RectTransform>("Tools", car);
        // The slot's m_GameName names the kind of part it accepts.
        SpecialSienceUISolt Slot(string name, string part)
        {
            var slot = Add<SpecialSienceUISolt>(name, parts);
            slot.gameObject.AddComponent<Image>();
            slot.m_GameName = part;
            return slot;
        }
        SpecialScienceDrap0307 Part(string name)
        {
            var part = Add<SpecialScienceDrap0307>(name, tools);
            part.gameObject.AddComponent<Image>();
            part.gameObject.AddComponent<CanvasGroup>();
            // A part with tools as its previous parent and no target objects goes back under tools
            // when a drop is refused.
            part.m_PreviousParent = tools.gameObject;
            part.m_cGameObject = new GameObject[0];
            return part;
        }
        var axleSlot = Slot("Img_Axle1", "Img_axle");
        var wheelSlot = Slot("Img_CarWheel1", "Img_carwheel");
        var axle = Part("Img_axle1");
        var wheel = Part("Img_carwheel1");
        var testCar = Add<RectTransform>("TestCar", car);
        var tape = Add<SpecialScienceDragTape>("Tape", testCar);
        Transform moving = Add<RectTransform>("MovingCar", testCar);
        // The car starts at x -357; the back button returns it there.
        moving.localPosition = new Vector3(-357, 0, 0);
        tape.gameObject.AddComponent<Image>();
        tape.gameObject.AddComponent<CanvasGroup>();
        tape.m_TestCarTrans = moving;
        tape.m_specialScienceMoveCarImg = moving.gameObject.AddComponent<Image>();
        tape.m_SpOnCarStraw = Add<RectTransform>("Straw", testCar);
        tape.m_ThinStraw = Add<Toggle>("Thin", testCar);
        tape.m_ThcikStraw = Add<Toggle>("Thick", testCar);
        tape.m_TranTapeTips = Add<RectTransform>("TapeTips", testCar);
        tape.m_TxtTapeValue = Add<Text>("TapeValue", testCar);
        tape.m_TxtTips = Add<RectTransform>("Tips", testCar);
        SpecialSienceCarManager mgr = CarManager(car, parts, tools, testCar);
        Text toast = mgr.m_TextContext.transform.GetChild(1).GetComponent<Text>();
        EngineLoop.Step(0.02f);

        // a wheel before both axles stays out; an axle goes into its slot and is counted off
        PointerInput.Drag(wheel.gameObject, Vector2.zero, new Vector2(50, 0), 2, wheelSlot.gameObject);
        Assert.Same(tools, wheel.transform.parent);
        PointerInput.Drag(axle.gameObject, Vector2.zero, new Vector2(50, 0), 2, axleSlot.gameObject);
        Assert.Same(axleSlot.transform, axle.transform.parent);
        // The axle counter starts at 2 and reads 1 after one axle is placed; Restart puts the axle
        // back under tools and the counter back to 2.
        Assert.Equal("1", mgr.m_TextAxle.text);
        // The message asks for the connecting axles to be put in their places, since a wheel was
        // tried first.
        Assert.Equal("将连接轴放置在相应的位置上", toast.text);
        Assert.True(PointerInput.Tap(mgr.m_RestartButton.gameObject));
        Assert.Same(tools, axle.transform.parent);
        Assert.Equal("2", mgr.m_TextAxle.text);

        // the test track: the tape stretched to its full 100% sends the car off with the thin straw
        Assert.True(PointerInput.Tap(mgr.m_TestCarButton.gameObject));
        // Wait 1.1 s after the track opens before dragging the tape.
        EngineLoop.RunFor(1.1f);
        tape.m_ThinStraw.isOn = true;
        // A 300-pixel drag stretches the tape to full. With the thin straw the car ends near x 262
        // after 2.7 s, and the effect has grown past 0.3 in x.
        Assert.True(PointerInput.Drag(tape.gameObject, Vector2.zero, new Vector2(300, 0), 3));
        EngineLoop.RunFor(2.7f);
        Assert.Equal(262f, moving.localPosition.x, 0);
        Assert.True(mgr.m_Effect.localScale.x > 0.3f);

        // back at the start, the rubber band wound six turns sends the car to the end of the track
        Assert.True(PointerInput.Tap(mgr.m_BackTestCarButton.gameObject));
        Assert.Equal(-357f, moving.localPosition.x);
        testCar.gameObject.SetActive(true);
        var rubber = Add<SpecialScienceDragRubber>("Rubber", testCar);
        rubber.gameObject.AddComponent<Image>();
        rubber.gameObject.AddComponent<CanvasGroup>();
        rubber.m_TestCarTrans = moving;
        rubber.m_specialScienceMoveCarImg = tape.m_specialScienceMoveCarImg;
        rubber.m_TranTurnTips = Add<RectTransform>("TurnTips", testCar);
        rubber.m_TxtTurnValue = Add<Text>("Turns", testCar);
        rubber.m_TxtTips = tape.m_TxtTips;
        rubber.m_RubberBelowTurn = Add<RectTransform>("Below", testCar);
        rubber.m_RubberUpTurn = Add<RectTransform>("Up", testCar);
        // Six images each below and above, one per turn of the rubber band; the leftward drag from
        // 200 to 50 winds it, and 1.6 s later the car is near x 382.
        for (int i = 0; i < 6; i++)
        {
            Add<Image>("b" + i, rubber.m_RubberBelowTurn);
            Add<Image>("u" + i, rubber.m_RubberUpTurn);
        }
        EngineLoop.Step(0.02f);
        Assert.True(PointerInput.Drag(rubber.gameObject, new Vector2(200, 0), new Vector2(50, 0), 3));
        EngineLoop.RunFor(1.6f);
        Assert.Equal(382f, moving.localPosition.x, 0);
    }

    /// <summary>
    /// A press followed by a release at one screen point, which is a single click for mouse and
    /// raycast handlers.
    /// </summary>
    static void Click(Vector3 at)
    {
        Mouse(at.x, at.y, true);
        Mouse(at.x, at.y, false);
    }

    [Fact]
    public void GeographyClassifyHidesAPieceClickedOverItsOwnBoard()
    {
        // The two cameras sit 100 apart on x, so a ray through the screen centre hits whatever
        // lies at x 0 for the model camera and at x 100 for the UI camera.
        Add<Camera>("ModelCamera").transform.position = new Vector3(0, 0, -10);
        Add<Camera>("UICamera").transform.position = new Vector3(100, 0, -10);
        var right = Add<BoxCollider>("Hangzhou");
        var wrong = Add<BoxCollider>("Hefei");
        wrong.transform.position = new Vector3(0, 50, 0);
        Add<BoxCollider>("Zhejiang").transform.position = new Vector3(100, 0, 0);
        var game = Add<GeoRayDicClassify>("Classify");
        game.classify_Strings = new[] {
            new Classify_string { name = "Zhejiang", value = right.gameObject },
            new Classify_string { name = "Anhui", value = wrong.gameObject } };
        Vector3 centre = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        // Hangzhou sits under the model ray and the Zhejiang board under the UI ray, and Zhejiang
        // lists Hangzhou, so the piece is hidden.
        Click(centre);
        Assert.False(right.gameObject.activeSelf);
        // With Hangzhou hidden, Hefei at the origin is hit instead, but it belongs to Anhui while
        // the board clicked is Zhejiang, so it stays.
        wrong.transform.position = Vector3.zero;
        Click(centre);
        Assert.True(wrong.gameObject.activeSelf);
    }

    [Fact]
    public void Car0308TakesAxlesThenWheelsThenTheTapeAndItsTestCarRollsBack()
    {
        // the 3.8 car game as its bundle holds it: seven slots on the car, a piece for each in the tools
        Transform canvas = Add<GraphicRaycaster>("ScienceCanvas").transform;
        Transform parts = Add<RectTransform>("Car", canvas), testCar = Add<RectTransform>("TestCar", canvas);
        Transform tools = Add<Image>("Tool_Window", canvas).transform;
        tools.position = new Vector3(500, 500, 0);
        ((RectTransform)tools).sizeDelta = new Vector2(600, 200);
        var slots = new List<SpecialSienceUISolt0308>();
        var pieces = new List<SpecialScienceDrap0308>();
        string[] kinds = { "Axle1", "Axle2", "CarWheel1", "CarWheel2", "CarWheel3", "CarWheel4", "Tape1" };
        foreach (string kind in kinds)
        {
            var slot = Add<SpecialSienceUISolt0308>("Img_" + kind, parts);
            slot.gameObject.AddComponent<Image>();
            // Lower-cased and with trailing digits removed, "Axle1" gives "Img_axle", "CarWheel3"
            // gives "Img_carwheel" and "Tape1" gives "Img_tape".
            slot.m_GameName = "Img_" + kind.ToLower().TrimEnd('1', '2', '3', '4');
            slots.Add(slot);
        }
        foreach (string kind in kinds)
        {
            var piece = Add<SpecialScienceDrap0308>("Img_" + kind.ToLower(), tools);
            piece.gameObject.AddComponent<Image>();
            piece.gameObject.AddComponent<CanvasGroup>();
            piece.m_PreviousParent = tools.gameObject;
            piece.m_Size = new Vector2(60, 60);
            pieces.Add(piece);
        }
        foreach (var piece in pieces)
            piece.m_cGameObject = slots.FindAll(s => piece.name.Contains(s.m_GameName)).ConvertAll(s => s.gameObject).ToArray();
        SpecialSienceCarManager mgr = CarManager(canvas, parts, tools, testCar);
        Image testButton = mgr.m_TestCarButton.GetComponent<Image>();
        // The test button starts half transparent; once all seven pieces are in, it turns opaque
        // and takes raycasts.
        testButton.color = new Color(1, 1, 1, 0.5f);
        var pull = Add<SpecialScienceMoveCar>("Pull", testCar);
        pull.gameObject.AddComponent<Image>();
        pull.m_Car = Add<RectTransform>("MovingCar", testCar);
        pull.m_TranArrow = Add<RectTransform>("Arrow", testCar);
        EngineLoop.Step(0.02f);
        // dragged to a slot (the finger lifts over the car at 0,0) or let go over the tool window
        void Move(SpecialScienceDrap0308 piece, GameObject slot, Vector3 lift)
        {
            // The pointer is placed at the lift point first, so anything that reads the mouse
            // position on release sees where the finger ends.
            Input.SetMouse(lift, false);
            Assert.True(PointerInput.Drag(piece.gameObject, piece.transform.position, lift, 2, slot));
        }

        // a wheel before both axles stays out; let go over the tools it goes back and is counted in again
        SpecialScienceDrap0308 wheel = pieces[2];
        Move(wheel, slots[2].gameObject, Vector3.zero);
        Assert.Same(tools, wheel.transform.parent);
        // The wheel counter reads 3 while the refused wheel is out at size 60 by 60; let go over
        // the tool window, it sits at its local origin at size 100 by 100, and the counter reads
        // 4.
        Assert.Equal("3", mgr.m_TextCarwheel.text);
        Assert.Equal(new Vector2(60, 60), wheel.GetComponent<RectTransform>().sizeDelta);
        Move(wheel, null, tools.position + new Vector3(200, 0, 0));
        Assert.Equal(Vector3.zero, wheel.transform.localPosition);
        Assert.Equal(new Vector2(100, 100), wheel.GetComponent<RectTransform>().sizeDelta);
        Assert.Equal("4", mgr.m_TextCarwheel.text);
        // The slot it was tried on is left inactive.
        Assert.False(slots[2].gameObject.activeSelf);
        // an axle goes in and stays put; its slot takes no second one
        Move(pieces[0], slots[0].gameObject, Vector3.zero);
        // The second axle is refused by the slot that is already filled.
        Move(pieces[1], slots[0].gameObject, Vector3.zero);
        Assert.Same(slots[0].transform, pieces[0].transform.parent);
        Assert.Same(tools, pieces[1].transform.parent);
        // A placed axle can no longer be dragged, so Drag reports false.
        Assert.False(PointerInput.Drag(pieces[0].gameObject, Vector2.zero, Vector2.one, 1));
        Move(pieces[1], slots[1].gameObject, Vector3.zero);
        Assert.Equal("0", mgr.m_TextAxle.text);
        // the tape only after a wheel; with all seven in, the test button lights up
        Move(pieces[6], slots[6].gameObject, Vector3.zero);
        // The tape is refused while no wheel is in.
        Assert.Same(tools, pieces[6].transform.parent);
        for (int i = 2; i < 7; i++)
            Move(pieces[i], slots[i].gameObject, Vector3.zero);
        Assert.True(slots.TrueForAll(s => s.transform.childCount == 1));
        EngineLoop.RunFor(1.6f);
        Assert.True(testButton.color.a == 1f && testButton.raycastTarget);
        // The placed tape piece is scaled down to zero.
        Assert.Equal(Vector3.zero, pieces[6].transform.localScale);

        // on the test track the car, let go, rolls back to the start
        Assert.True(PointerInput.Tap(mgr.m_TestCarButton.gameObject));
        // The car is moved to x 100; after the tap it rolls back to -357 within 1.1 s.
        pull.m_Car.localPosition = new Vector3(100, 0, 0);
        Assert.True(PointerInput.Tap(pull.gameObject));
        EngineLoop.RunFor(1.1f);
        Assert.Equal(-357f, pull.m_Car.localPosition.x, 0);

        // restart: the pieces go back to the tools and the slots take them again
        Assert.True(PointerInput.Tap(mgr.m_RestartButton.gameObject));
        Assert.True(pieces.TrueForAll(p => p.transform.parent == tools));
        Move(pieces[0], slots[0].gameObject, Vector3.zero);
        Assert.Same(slots[0].transform, pieces[0].transform.parent);
    }

    [Fact]
    public void GeographyRayClassifyHidesAPieceOverTheBoardOfItsTagAndShowsTheTipAWhile()
    {
        // The knowledge manager is created so that its camera action type can be checked after the
        // click.
        var km = new GameObject("CKnowledgeManager").AddComponent<CKnowledgeManager>();
        Add<Camera>("ModelCamera").transform.position = new Vector3(0, 0, -10);
        Vector3 centre = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        var game = Add<GeoRayClassify>("Classify");
        game.m_canvas = Add<GraphicRaycaster>("GeoCanvas").gameObject;
        Image board = Add<Image>("Zhejiang", game.m_canvas.transform);
        // The board sits at the screen centre on a canvas with a GraphicRaycaster, tagged the same
        // as the right piece.
        board.transform.position = centre;
        board.tag = "Zhejiang";
        game.tips_Txt = Add<Text>("Tips");
        game.tips_Txt.gameObject.SetActive(false);
        var right = Add<BoxCollider>("Hangzhou");
        right.tag = "Zhejiang";
        right.transform.position = new Vector3(0, 50, 0);
        Add<BoxCollider>("Hefei").tag = "Anhui";
        // Hangzhou starts at y 50, out of the ray, so the click hits Hefei, tagged Anhui: no tip
        // is shown and it stays.
        Click(centre);
        Assert.False(game.tips_Txt.gameObject.activeSelf);
        Assert.True(GameObject.Find("Hefei").activeSelf);
        Assert.Equal(1, km.ckCameraActionType);
        GameObject.Find("Hefei").transform.position = new Vector3(0, 50, 0);
        right.transform.position = Vector3.zero;
        // Once Hangzhou is moved onto the ray, it is hidden; the tip reaches full scale within 0.5
        // s and is hidden again within 2.5 s in total.
        Click(centre);
        Assert.False(right.gameObject.activeSelf);
        EngineLoop.RunFor(0.5f);
        Assert.Equal(Vector3.one, game.tips_Txt.transform.localScale);
        EngineLoop.RunFor(2f);
        Assert.False(game.tips_Txt.gameObject.activeSelf);
    }

    [Fact]
    public void ScienceBricksAreDroppedThenAutoFilledUntilTheRowIsFullAndTheBooksFollow()
    {
        var mgr = Add<BScienceModelManager>("Science");
        mgr.gameParent = Add<Transform>("Bricks").gameObject;
        foreach (string n in new[] { "Brick", "Base" })
            Add<MeshFilter>(n, mgr.gameParent.transform).mesh.bounds = new Bounds(Vector3.zero, Vector3.one);
        mgr.gameBlackBoard = Add<MeshFilter>("Board").gameObject;
        mgr.gameBlackBoard.GetComponent<MeshFilter>().mesh.bounds = new Bounds(Vector3.zero, new Vector3(3, 1, 1));
        mgr.m_eScienceObjSlotTyoe = eScienceObjSlotTyoe.eBrick;
        mgr.m_SlotTypes = new[] { eScienceObjSlotTyoe.eBrick, eScienceObjSlotTyoe.eBook };
        var brick = Add<DropModel>("Brick");
        var book = new GameObject("Book");
        book.SetActive(false);
        mgr.m_IndexGameObjects = new[] { brick.gameObject, book };
        mgr.m_SlotGameObjects = new[] { new GameObject("BrickSlot"), new GameObject("BookSlot") };
        mgr.m_audioSource = new AudioSource[3];
        for (int i = 0; i < 3; i++)
            (mgr.m_audioSource[i] = mgr.gameObject.AddComponent<AudioSource>()).clip = AudioClip.Create("a" + i, 1000, 1, 1000, false);
        mgr.chickUIMsg_CanvasGroup = Add<CanvasGroup>("Tip");
        brick.scienceModelManager = mgr;
        brick.img_Table = new GameObject("Table");
        brick.AutoButton = Add<Button>("Auto");
        brick.m_TransSlot = Add<Transform>("Slot");
        // Tagged MainCamera, so it is what Camera.main returns.
        Add<Camera>("Main Camera").tag = "MainCamera";
        EngineLoop.Step(0.02f);
        // The third audio source plays from the first frame.
        Assert.True(mgr.m_audioSource[2].isPlaying);
        // dropped by hand on the slot: one copy
        brick.gameObject.SendMessage("OnTriggerStay", brick.m_TransSlot.gameObject.AddComponent<BoxCollider>());
        brick.gameObject.SendMessage("OnMouseDown");
        Click(Vector3.zero);
        Assert.Equal(1, mgr.GetModelNumber());
        Assert.False(mgr.m_SlotGameObjects[0].activeSelf);
        // the rest by the auto button, until the row reaches the board's length
        Assert.True(PointerInput.Tap(brick.AutoButton.gameObject));
        // After the auto button and a second, the row holds two models, the brick is hidden and
        // the tip is transparent.
        EngineLoop.RunFor(1f);
        Assert.Equal(2, mgr.GetModelNumber());
        Assert.False(brick.gameObject.activeSelf);
        Assert.Equal(0f, mgr.chickUIMsg_CanvasGroup.alpha);
        // Three seconds later the slot type has moved on to books, the book and its slot are shown
        // and the tip is opaque.
        EngineLoop.RunFor(3f);
        Assert.Equal(eScienceObjSlotTyoe.eBook, mgr.m_eScienceObjSlotTyoe);
        Assert.True(book.activeSelf && mgr.m_SlotGameObjects[1].activeSelf);
        Assert.Equal(1f, mgr.chickUIMsg_CanvasGroup.alpha);
    }

    [Fact]
    public void SpecialScienceGuideNarratesPanelByPanelAndTheResultTextFitsItsWidth()
    {
        var guide = Add<SpecialScienceGuideManager>("Guide");
        AudioSource voice = guide.gameObject.AddComponent<AudioSource>();
        guide.audios = new[] { AudioClip.Create("g0", 1000, 1, 1000, false), AudioClip.Create("g1", 1000, 1, 1000, false) };
        guide.canvasGroup = new[] { Add<CanvasGroup>("P0"), Add<CanvasGroup>("P1") };
        guide.m_gameObjects = Add<RectTransform>("Game");
        guide.m_gameObjects.localScale = Vector3.zero;
        guide.m_TogAudio = Add<Toggle>("Mute");
        // Each panel has a one-second clip; at 1.5 s the first panel is shown with its clip
        // playing, and by 2.7 s the second clip is set and the game area has grown to full scale.
        EngineLoop.RunFor(1.5f);
        Assert.Equal(1f, guide.canvasGroup[0].alpha);
        Assert.True(voice.isPlaying && voice.clip == guide.audios[0]);
        EngineLoop.RunFor(1.2f);
        Assert.True(voice.clip == guide.audios[1]);
        Assert.Equal(Vector3.one, guide.m_gameObjects.localScale);
        // Turning the toggle on mutes the voice.
        guide.m_TogAudio.isOn = true;
        Assert.True(voice.mute);

        var result = Add<ExperResultInit>("Result");
        result.Big = new GameObject("Big");
        result.Small = new GameObject("Small");
        result.Small.SetActive(false);
        result.scrollRect = Add<ScrollRect>("Scroll");
        result.scrollRect.content = Add<RectTransform>("Content", result.scrollRect.transform);
        result.cKText = Add<CKText>("Text", result.scrollRect.content);
        EngineLoop.Step(0.02f);
        // After one frame the small view is shown and the big one hidden.
        Assert.True(result.Small.activeSelf && !result.Big.activeSelf);
        result.scrollRect.content.sizeDelta = new Vector2(400, 100);
        result.cKText.text = "二氧化碳使澄清石灰水变浑浊";
        // Setting the text makes its width match the 400-pixel width of the scroll content.
        Assert.Equal(400f, result.cKText.rectTransform.sizeDelta.x);
    }
}
