// Chemistry: the knowledge point (10044) and the special lesson (10045, book code 978709403013) from the start.
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test opens the app through Open, which signs in with a token and sends the loading
/// messages. Dispose puts a fresh standard output back in place.
/// </summary>
public class ChemistryTests : EngineTest
{
    /// <summary>
    /// Prefix of every path on the lesson's canvas.
    /// </summary>
    const string Lesson = "SpecialChemistry/UIRoot/Canvas/";

    void Open(int point)
    {
        // Text written during the run goes into a discarded StringWriter.
        Console.SetOut(new StringWriter());
        PlayerHost.Start(new PlayerHost.Options { Token = "buyer-token", DataFolder = DataRoot });
        Do("wait 1");
        // The book id is sent before the point is opened.
        Do("send StartLoading GetCurrBookID 1005");
        Do("send StartLoading OpenKPoint " + point);
    }

    /// <summary>
    /// Throws if the path is not found, because GameObject.Find returns null.
    /// </summary>
    static string Text(string path) { return GameObject.Find(path).GetComponent<Text>().text; }

    void OpenLesson()
    {
        Open(10045);
        // Polls until the lesson's title text shows; the ?. keeps the poll from throwing while the
        // window is not built yet.
        Until(() => GameObject.Find(Lesson + "Window/back/knowledgeText")?.GetComponent<Text>().text == "二氧化碳的实验室制取");
    }

    public override void Dispose()
    {
        // A new auto-flushing writer on the process's standard output is installed; the writer
        // that was there before is not restored.
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        base.Dispose();
    }

    [Fact]
    public void ChemistryPointBuildsProgressButtonsPanelAndMeshFromItsJson()
    {
        Open(10044);
        // Waits for the point to be entered, then one frame lets the shown widget's UI start.
        Until(() => CGameManager.instance.isSuccessEnterKnowleage);
        EngineLoop.Step(0.02f); // the shown widget's UI starts
        var targets = CKnowledgeManager.instance.GetKnowledgeTargetDic();
        // Wrapped in a SortedSet so the dictionary's key order does not matter.
        Assert.Equal(new[] { 1, 701, 702, 703, 704, 705, 706 }, new SortedSet<int>(targets.Keys));
        Assert.NotNull(targets[706].GetComponent<CKModelMeshLight>());
        Assert.Equal(201, CKnowledgeManager.instance.m_KnowledgeModelClick["Bottle"]);
        // Target 705 stays hidden until the button is tapped, and its close button hides it again.
        Assert.False(targets[705].activeSelf);

        Do("tap GameManager/CKnowledgeManager/CKUIManager/ButtonList/m_btnTarget(Clone)/m_Button");
        Assert.True(targets[705].activeSelf);
        Assert.Equal("排水法收集气体", targets[705].GetComponent<ExperimentPanel>().m_TitleText.text);
        PointerInput.Tap(targets[705].GetComponent<ExperimentPanel>().m_CloseBtn.gameObject);
        Assert.False(targets[705].activeSelf);

        ChemistryKnowledgeManager chem = CKnowledgeManager.instance.m_ChemistryKnowledgeManager;
        var made = new Dictionary<int, GameObject>();
        // Each resolver hands every object it makes to this callback, keyed by id: 711 is the
        // toggle inside group 710, and 721 is the image inside list 720.
        chem.ResolverToggleList(JsonMapper.ToObject("[{'id':'710','toggles':[{'id':'711','enventid':'301','content':'向上排空气法'}]}]"), (id, go) => made[id] = go);
        chem.ResolverExpItemList(JsonMapper.ToObject("[{'id':'720','name':'仪器','enventid':'302','imageinfos':[{'id':'721','url':'','name':'集气瓶'}]}]"), (id, go) => made[id] = go);
        Assert.Equal("向上排空气法", made[711].GetComponent<CKListToggle>().m_Text.text);
        Assert.Equal("集气瓶", made[721].GetComponentInChildren<Text>().text);
        // An experiment panel whose prefab is missing is skipped; the ones after it are still made.
        string exp = "{'id':'ID','path':'PATH','enventid':'304','title':'t','iconpath':'','imgURL':'','content':''}";
        // Two panels are built from one template: 740 points at a prefab named Missing and 741 at
        // ExperimentPanel.
        chem.ResolverExperimentPanel(JsonMapper.ToObject("[" + exp.Replace("ID", "740").Replace("PATH", "Missing") + "," + exp.Replace("ID", "741").Replace("PATH", "ExperimentPanel") + "]"), (id, go) => made[id] = go);
        Assert.True(made.ContainsKey(741));
        // 302 is list 720's enventid; raising it leaves 720 at scale one.
        CKEventManager.instance.NotifyKListener(302);
        Assert.Equal(Vector3.one, made[720].transform.localScale);

        // The label bundle's blank prefab gets the CKModelLabel the app's carries.
        string bundle = PlayerHost.ServerUrl + "res/AssetBundles/Android/chemistry/label.unity3d";
        // The load callback gives the bundle's prefab a Text child and a CKModelLabel. It is
        // requested before ResolverModellabel asks for the same bundle.
        CABManager.instance.LoadAssetBundle(bundle, CUserInfoManager.instance.m_CurrKnowledgeVersion, (u, ab) =>
        {
            GameObject prefab = ab.LoadAsset<GameObject>("ModelLabel");
            Text text = new GameObject("Text", typeof(RectTransform)).AddComponent<Text>();
            text.transform.SetParent(prefab.transform);
            prefab.AddComponent<CKModelLabel>().m_Text = text;
        });
        chem.ResolverModellabel(JsonMapper.ToObject("[{'name':'ModelLabel','android_path':'" + bundle + "','label':[{'id':'730','info':[{'enventid':'303','size':'200,60','heightrot':'0,1,0','lengthrot':'1,0,0','labelrot':'0,0,0','length':'1','height':'1','cameraid':'1','targetid':'1','targetparth':'','labelname':'集气瓶'}]}]}]"), (id, go) => made[id] = go);
        // The label is made through the bundle load, so the test waits for its id to appear.
        Until(() => made.ContainsKey(730));
        // 303 is the label info's enventid.
        CKEventManager.instance.NotifyKListener(303);
        Assert.Equal("集气瓶", made[730].GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void LessonWalksItsStepsBackAndForthAndRestarts()
    {
        OpenLesson();
        Assert.Equal("同学们，今天我们一起来制取二氧化碳。", Text(Lesson + "Cartoon/textView"));
        Assert.Equal("学一学", Text(Lesson + "Window/Btn_next/Text"));
        // The first step has no back button.
        Assert.Null(GameObject.Find(Lesson + "Window/Btn_pre"));

        Do("tap " + Lesson + "Window/Btn_next");
        Do("tap " + Lesson + "Introduce/m_ButtonRoot/1");
        Assert.Equal("锥形瓶、长颈漏斗、集气瓶", Text(Lesson + "Introduce/m_Content"));
        // The second next leaves Introduce for the interactive step, which creates the model root.
        Do("tap " + Lesson + "Window/Btn_next");
        Assert.NotNull(GameObject.Find("SpecialChemistry/ModelRoot"));
        Do("tap " + Lesson + "Interactive/m_ButtonRoot/-2");
        Assert.Equal("CaCO3+2HCl=CaCl2+H2O+CO2↑", Text(Lesson + "Interactive/m_OtherPanel/m_KnowledgeInfoPanel/m_KnowledgeTxt"));
        // Going back rebuilds Introduce and removes Interactive.
        Do("tap " + Lesson + "Window/Btn_pre");
        Assert.NotNull(GameObject.Find(Lesson + "Introduce"));
        Assert.Null(GameObject.Find(Lesson + "Interactive"));

        // From Introduce, four nexts pass Interactive, QA and Discuss to reach Summary, the last
        // step, whose next button reads as a restart.
        for (int i = 0; i < 4; i++)
            Do("tap " + Lesson + "Window/Btn_next");
        Assert.Equal("重新开始", Text(Lesson + "Window/Btn_next/Text"));
        Transform summary = GameObject.Find(Lesson + "Summary").transform;
        // The full-screen image already has its sprite before m_ShowBtn makes m_Summary_2 visible.
        Assert.NotNull(summary.Find("m_Summary_2/m_Content/m_FullScreenImage").GetComponent<Image>().sprite);
        Do("tap " + Lesson + "Summary/m_Summary_1/m_ShowBtn");
        Assert.True(summary.Find("m_Summary_2").gameObject.activeSelf);
        // Next on the last step returns to the first one.
        Do("tap " + Lesson + "Window/Btn_next");
        Assert.NotNull(GameObject.Find(Lesson + "Cartoon"));
        // Back on the first step its narration plays; the voice toggle pauses it.
        AudioSource voice = GameObject.Find("SpecialChemistry").GetComponent<AudioSource>();
        // Waits for the narration to start before the voice toggle is tapped; the tap turns
        // IsOpenVoice off, stops the audio and hides Image_play.
        Until(() => voice.isPlaying);
        Do("tap " + Lesson + "Window/Image/toggle_voice");
        Assert.False(CUserInfoManager.instance.IsOpenVoice);
        Assert.False(voice.isPlaying);
        Assert.False(GameObject.Find(Lesson + "Window/Image/toggle_voice/Image_play").GetComponent<Image>().enabled);
    }

    [Fact]
    public void QuizTakesAnswersDraggedOntoTheQuestionInTurn()
    {
        OpenLesson();
        // Three nexts from the first step reach QA.
        for (int i = 0; i < 3; i++)
            Do("tap " + Lesson + "Window/Btn_next");
        GameObject question = GameObject.Find(Lesson + "QA/Question");
        GameObject[] answers = { GameObject.Find(Lesson + "QA/Answer0"), GameObject.Find(Lesson + "QA/Answer1") };
        // The question asked first is either; the answer that doesn't fit it comes back.
        int right = Text(Lesson + "QA/Question/Text") == "能使澄清石灰水变浑浊的气体" ? 0 : 1;
        Vector2 start = answers[1 - right].GetComponent<RectTransform>().anchoredPosition;
        // Drags from the answer by 50,50 in three moves and releases on the question.
        Assert.True(PointerInput.Drag(answers[1 - right], Vector2.zero, new Vector2(50, 50), 3, question));
        Assert.Equal("答错了!", Text(Lesson + "QA/m_AnswerTip/Text"));
        Assert.Equal(start, answers[1 - right].GetComponent<RectTransform>().anchoredPosition);
        // The tip is gone after 2 s.
        Do("wait 2");
        Assert.False(GameObject.Find(Lesson + "QA/m_AnswerTip") != null);

        PointerInput.Drag(answers[right], Vector2.zero, new Vector2(50, 50), 3, question);
        Assert.Equal("答对了!", Text(Lesson + "QA/m_AnswerTip/Text"));
        Assert.False(answers[right].activeSelf);
        // Once the first question is answered, the remaining answer fits the next one and finishes
        // the quiz.
        PointerInput.Drag(answers[1 - right], Vector2.zero, new Vector2(50, 50), 3, question);
        Assert.True(CkSpecialChemistryQAPanel.HasFinish);
        Assert.Equal("全部答对了!", Text(Lesson + "QA/m_FinishTip/Text"));
    }

    [Fact]
    public void DiscussionAsksAnswersAndClearsOnItsTimer()
    {
        OpenLesson();
        // Four nexts reach Discuss.
        for (int i = 0; i < 4; i++)
            Do("tap " + Lesson + "Window/Btn_next");
        string q = Lesson + "Discuss/m_QuestionGo/m_QuestionText", a = Lesson + "Discuss/m_AnswerGo/m_AnserText";
        Assert.Equal("如何检验二氧化碳？", Text(q));
        Assert.Equal("", Text(a));
        // The answer appears after about 2 s; 2 s later both texts clear, and 1 s after that, at
        // about 5.1 s in all, the first question shows again.
        EngineLoop.RunFor(2.1f, 0.02f);
        Assert.Equal("通入澄清石灰水，石灰水变浑浊。", Text(a));
        EngineLoop.RunFor(2f, 0.02f);
        Assert.Equal("", Text(q));
        // After the last answer's pause the discussion starts over.
        EngineLoop.RunFor(1f, 0.02f);
        Assert.Equal("如何检验二氧化碳？", Text(q));
    }

    [Fact]
    public void ModelCameraPansInMoveModeAndZoomsOnPinch()
    {
        OpenLesson();
        Camera camera = GameObject.Find("SpecialChemistry/ModelCamera").GetComponent<Camera>();
        Assert.Equal(20f, camera.fieldOfView);
        // Two touches 100 px apart, then 50 px apart: a pinch. Over 3 s the field of view rises
        // from 20 but stays at 40 or below.
        Input.SetTouches(new Touch { position = new Vector2(100, 100) }, new Touch { position = new Vector2(200, 100) });
        EngineLoop.Step(0.02f);
        Input.SetTouches(new Touch { position = new Vector2(100, 100) }, new Touch { position = new Vector2(150, 100) });
        EngineLoop.RunFor(3f, 0.02f);
        // No arguments clears the touches.
        Input.SetTouches();
        Assert.True(camera.fieldOfView > 20f && camera.fieldOfView <= 40f);

        Vector3 before = camera.transform.position;
        // toggle_move sets ckCameraActionType to 2, and a mouse drag then moves the camera.
        Do("tap " + Lesson + "Window/Image/toggle_move");
        Assert.Equal(2, CKnowledgeManager.instance.ckCameraActionType);
        Input.SetMouse(new Vector3(300, 300, 0), true);
        EngineLoop.Step(0.02f);
        Input.SetMouse(new Vector3(200, 250, 0), true);
        EngineLoop.Step(0.02f);
        Input.SetMouse(new Vector3(200, 250, 0), false);
        Assert.NotEqual(before, camera.transform.position);
    }

    [Fact]
    public void SpecialPanelShowsTheBlackboardOfTheTappedButton()
    {
        // The panel's prefab: a button and a blackboard per part of the lesson.
        var panel = new GameObject("Panel").AddComponent<CKSpecialChemistryPanel>();
        (panel.m_HighLightSprite, panel.m_NormalSprite) = (Resources.Load<Sprite>("on"), Resources.Load<Sprite>("off"));
        (panel.m_Buttons, panel.m_blackboards) = (new Button[3], new CKSpecialChemistryBlackboard[3]);
        // Each part gets a button with a Text child and a blackboard with its own Text.
        var infos = new List<CKSpecialChemistryInfo>();
        for (int i = 0; i < 3; i++)
        {
            panel.m_Buttons[i] = new GameObject("Btn" + i, typeof(Image)).AddComponent<Button>();
            panel.m_Buttons[i].transform.SetParent(panel.transform);
            new GameObject("Text").AddComponent<Text>().transform.SetParent(panel.m_Buttons[i].transform);
            panel.m_blackboards[i] = new GameObject("Board" + i).AddComponent<CKSpecialChemistryBlackboard>();
            panel.m_blackboards[i].transform.SetParent(panel.transform);
            panel.m_blackboards[i].m_Text = panel.m_blackboards[i].gameObject.AddComponent<Text>();
            infos.Add(new CKSpecialChemistryInfo { m_btnName = "part" + i, m_btnType = (eSpecialCheBtnType)i, m_content = "CaCO3|HCl" });
        }
        // Init leaves the panel hidden, labels each button with m_btnName, and splits m_content on
        // '|' into lines: "CaCO3|HCl" becomes "CaCO3\nHCl".
        panel.Init(infos);
        Assert.False(panel.gameObject.activeSelf);
        Assert.Equal("part2", panel.m_Buttons[2].GetComponentInChildren<Text>(true).text);
        Assert.Equal("CaCO3\nHCl", panel.m_blackboards[1].m_Text.text);

        // Activating the panel shows the first blackboard only.
        panel.OnActive(true);
        Func<bool[]> shown = () => Array.ConvertAll(panel.m_blackboards, b => b.gameObject.activeSelf);
        Assert.Equal(new[] { true, false, false }, shown());
        // Tapping button 2 shows board 2 alone, gives that button the highlight sprite and puts
        // the others back to normal.
        PointerInput.Tap(panel.m_Buttons[2].gameObject);
        Assert.Equal(new[] { false, false, true }, shown());
        Assert.Same(panel.m_HighLightSprite, panel.m_Buttons[2].GetComponent<Image>().sprite);
        Assert.Same(panel.m_NormalSprite, panel.m_Buttons[0].GetComponent<Image>().sprite);
    }

    [Fact]
    public void ProgressBarAndEventListRaiseTheirEventsAndGapPanelMarksAnswers()
    {
        var events = new List<int>();
        // Records every id notified from here on, in order.
        CKEventManager.instance.AddKEvent(events.Add);
        var info = new CKPlayerProgressInfo();
        info.Test();
        var bar = new GameObject("bar").AddComponent<CKPlayerProgress>();
        bar.m_Slider = bar.gameObject.AddComponent<Slider>();
        bar.InitPlayerProgress(info);
        // These four slider values produce events 101, 201, 301 and 3001, in that order.
        bar.m_Slider.value = 0.2f;
        bar.m_Slider.value = 0.3f;
        bar.m_Slider.value = 0.5f;
        bar.m_Slider.value = 1f;
        Assert.Equal(new[] { 101, 201, 301, 3001 }, events);

        // An event list shows a button per event mapped to its trigger; a tap raises it.
        var list = new GameObject("list").AddComponent<CUIEventList>();
        list.m_btnTarget = new GameObject("btn").AddComponent<Button>();
        list.m_btnTarget.transform.SetParent(list.transform);
        var map = new CUIEventListInfo();
        // Event 7 maps to the triggers 8 and 9.
        map.m_EventIDMap[7] = new List<int> { 8, 9 };
        list.CreatEventMap(map);
        CKEventManager.instance.NotifyKListener(7);
        // The buttons appear one frame after 7 is raised.
        EngineLoop.Step(0.02f);
        PointerInput.Tap(list.transform.Find("9").gameObject);
        // Entries 4 and 5 follow the four progress events. Three children means the template plus
        // one button each for 8 and 9.
        Assert.Equal(new[] { 7, 9 }, events.GetRange(4, 2));
        Assert.Equal(3, list.transform.childCount);

        GameObject view = Resources.Load<GameObject>("K/Experiment/FillAnPanel");
        GameObject panel = UnityEngine.Object.Instantiate(view);
        // Two answers, so the panel has two inputs.
        panel.GetComponent<CKnowledgeQAPanelGap>().SetPanelInfo(JsonMapper.ToObject("{'question':'q','answer':['大','上']}"));
        EngineLoop.Step(0.02f);
        PointerInput.Type(panel.transform.Find("Inputs/input0").GetComponent<InputField>(), "大");
        // The second input is wrong, so sending shows the wrong-answer text and relabels the send
        // button.
        PointerInput.Type(panel.transform.Find("Inputs/input1").GetComponent<InputField>(), "下");
        PointerInput.Tap(panel.transform.Find("btnSend").gameObject);
        Assert.Equal("回答错误", panel.transform.Find("m_ResultText").GetComponent<Text>().text);
        Assert.Equal("确定", panel.transform.Find("btnSend/Text").GetComponent<Text>().text);
    }
}
