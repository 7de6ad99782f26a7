// The interactive chemistry lab: its models come from bundles (blank here), so each test builds the
// hierarchy the lesson manager, the interactive panels and the lab items find by name, and drives them
// with the pointer and the physics trigger calls the engine would make.
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test builds its own lab with BuildLab, which stores the instance and its model camera in
/// the two fields below, so Find, TextOf, Press and Pointer only work after BuildLab has run. Time
/// moves in fixed 0.02 s frames, so every timing assertion depends on how many frames the test has
/// stepped.
/// </summary>
public class ChemistryLabTests : EngineTest
{
    /// <summary>
    /// The lesson is written with single quotes so it fits in a verbatim string; BuildLab turns
    /// them into double quotes before parsing. Interact 0 gives the start button label and the
    /// camera pose 0,0,-10 the last step returns to, tip 1 is the text shown after starting, and
    /// feature camera 1 (pose 0,1,-5, back after 0.3 s) is the one the Wait item's
    /// m_FeatureCameraID picks.
    /// </summary>
    const string Lesson = @"{'Base':{'chemistry_base_info':[{'knowledgeName':'酸碱','is_show_fill':'false','is_show_knowledge':'false','knowledge_info':''}],
'guideInfo':[{'textinfo':'','audiopath':''}],'chemistry_experiment_panel':[{'button_id':'1','button_name':'介绍','content':'c'}],
'chemistry_interact_info':[{'m_interactId':'0','btn_name':'开始实验','camera_pos':'0,0,-10','camera_rot':'0,0,0','start_tip':'点开始实验','finish_tip':'实验完成'}],
'chemistry_summary_panel':[{'img_url':''}],'chemistry_discuss_panel':[{'is_qeustion':'true','content':'q'}],
'chemistry_interact_tip_info':[{'m_interactId':'0','m_TipId':'1','m_Text':'把试剂倒进烧杯','m_SoundUrl':''}],
'chemistry_interact_feature_camera_info':[{'m_interactId':'0','m_cameraId':'1','m_delayBackTime':'0.3','m_cameraPos':'0,1,-5','m_cameraRot':'10,0,0'}]}}";

    /// <summary>
    /// Spliced into View in place of every ITEM token, giving those items an empty trigger list;
    /// the bare token would leave the view text unparseable.
    /// </summary>
    const string Item = "\"TriggerItemList\":[]";
    /// <summary>
    /// The names in this tree are the paths the tests pass to Find (Models/Lab0/Reagent,
    /// UI/Interact/Panel0/m_TipRoot and so on), so renaming a node here breaks those lookups. Kit
    /// lists Burner as its only target, which the burner test reads back as the kit's item text.
    /// </summary>
    const string View = @"{'name':'Lab','components':['CKnowledgeManager','CUserInfoManager','EventSystem','CKSpecialChemistryManager'],
'fields':{'ActiveStepList':['e交互'],'m_ModelCamera':'ModelCam','m_UICamera':'UICam','m_InterativeRoot':'Steps','m_ModelRoot':'Models','m_UIRoot':'UI'},
'children':[{'name':'ModelCam','components':['Camera','CKSpecialChemistryNewFovControl']},{'name':'UICam','components':['Camera']},
{'name':'Steps','children':[{'name':'Step0','components':['CKSpecialChemistryInteractiveStepList'],'fields':{'m_ModelStartHidesPath':[],'m_ModelStartShowPath':[]}}]},
{'name':'Models','children':[{'name':'Lab0','components':['CKSpecialChemistrySubModelMgr','Animation'],'children':[
 {'name':'Reagent','components':['CKChemistryDragBaseItem','BoxCollider'],'fields':{'ItemType':'ChemicalReagent1','InteractType':'eDrag','TriggerItemList':['Beaker'],'m_TargetItem':'Beaker','m_ItemModel':'ReagentModel','m_PlayAnimName':'Pour','m_TipStr':'1.倒试剂'}},
 {'name':'ReagentModel'},{'name':'Beaker','components':['CKChemistryBaseItem','BoxCollider'],'fields':{'ItemType':'Beaker',ITEM}},
 {'name':'MatchBox','components':['CkChemistryMatchBoxItem','BoxCollider'],'fields':{'ItemType':'MatchBox','InteractType':'eClick',ITEM,'m_StartClickAnimName':'Light','m_TriigerCollider':['MatchBox']}},
 {'name':'Cap','components':['CKChemistryClickMoveTargetBaseItem','BoxCollider'],'fields':{'ItemType':'HclHat','InteractType':'eClick',ITEM,'m_ItemModel':'CapModel','m_TriigerCollider':['Cap']}},
 {'name':'CapModel'},{'name':'Spare','children':[{'name':'Burner','components':['AlcoholBurner'],'fields':{'m_strID':'neck'}},
  {'name':'Piece','components':['CKChemistryConbiteOneItem','BoxCollider'],'fields':{'ItemType':'ConbiteOne','InteractType':'eDrag','TriggerItemList':['Rubber','Glass'],'TargetItem':'Mark'}},
  {'name':'Part','components':['CKChemistryRubberItem','BoxCollider'],'fields':{'ItemType':'Rubber',ITEM}},{'name':'Mark','components':['CKChemistryEmptyItem','BoxCollider'],'fields':{'ItemType':'Glass'}}]},{'name':'Wait','components':['CKChemistryActiveNextStateEmptyItem','BoxCollider'],'fields':{'ItemType':'Flask',ITEM,'m_FeatureCameraID':1,'delayNextStateTime':0.5}}]}]},
{'name':'UI','children':[{'name':'Canvas','children':[{'name':'Window','children':[
 {'name':'back','components':['Button'],'children':[{'name':'knowledgeText','components':['Text']}]},{'name':'Btn_pre','components':['Button']},
 {'name':'Btn_next','components':['Button'],'children':[{'name':'Text','components':['Text']}]},{'name':'Nav'},{'name':'Kit','components':['ChemistryEquipmentList'],'fields':{'Targets':['Burner']},'children':[{'name':'m_EquipmentItemTarget','active':false,'components':['EquipmentItem'],'children':[{'name':'Label','components':['Text']}]}]},
 {'name':'Image','children':[{'name':'toggle_scale','components':['Toggle']},{'name':'toggle_move','components':['Toggle']},
  {'name':'toggle_voice','components':['Toggle'],'children':[{'name':'Image_play','components':['Image']},{'name':'Image_stop','components':['Image']}]}]}]}]},
 {'name':'Interact','components':['CKSpecialChemistryInteractiveRootPanel'],'fields':{'SpecialChemistryStep':'e交互'},'children':[
  {'name':'m_ButtonPrefab','components':['Button','Image'],'children':[{'name':'Text','components':['Text']}]},
  {'name':'Panel0','components':['CKSpecialChemistryInteractivePanel'],'children':[{'name':'m_TipRoot','children':[{'name':'m_TipText','components':['Text']}]},
   {'name':'m_ItemFinishLabelRoot','children':[{'name':'Text','components':['Text']}]},{'name':'m_ExperimentFinishTip','children':[{'name':'Text','components':['Text']}]}]}]}]}]}";

    /// <summary>
    /// The instantiated lab. Changes made to the template before Instantiate carry over to it,
    /// while the clips are added to this copy afterwards.
    /// </summary>
    GameObject m_Lab;
    /// <summary>
    /// The model camera of the instance: Pointer projects world points through it, and the close-up
    /// checks read its position and field of view.
    /// </summary>
    Camera m_Cam;

    // Loads the lab view (as a prefab), lays the items out, gives each step its items, then puts it in the scene.
    void BuildLab(params eChemistryItemType[][] steps)
    {
        // The ITEM tokens must be replaced before LoadView parses the text.
        GameObject tpl = LoadView("Lab", View.Replace("ITEM", Item));
        // An item with a model takes the model's place when it wakes.
        string[] places = { "ReagentModel", "Beaker", "MatchBox", "CapModel", "Wait" };
        // Keeps the spare group 10 units above the row the other items use.
        tpl.transform.Find("Models/Lab0/Spare").position = new Vector3(0, 10, 0);
        // x = i * 2 - 4 puts ReagentModel at -4, Beaker at -2, MatchBox at 0, CapModel at 2 and
        // Wait at 4. The drop point (0,3,0) used later is therefore above the match box and away
        // from the beaker.
        for (int i = 0; i < places.Length; i++) tpl.transform.Find("Models/Lab0/" + places[i]).position = new Vector3(i * 2 - 4, 0, 0);
        foreach (var item in tpl.GetComponentsInChildren<CKChemistryBaseItem>(true))
        {
            // Only the Reagent shows a finish label; the drag test reads its text from
            // m_ItemFinishLabelRoot after the pour.
            item.m_StartLabelInfo = new SpecialChemistryItemLableInfo();
            item.m_FinishLabelInfo = new SpecialChemistryItemLableInfo { m_IsShow = item.name == "Reagent", m_Label = "溶液变红" };
        }
        // The point the cap is asserted to reach after it is clicked.
        tpl.transform.Find("Models/Lab0/Cap").GetComponent<CKChemistryClickMoveTargetBaseItem>().m_MoveToPos = new Vector3(0, 2, 0);
        var stepList = tpl.GetComponentInChildren<CKSpecialChemistryInteractiveStepList>(true);
        // Each array becomes one ChemistryState, in the order given; BuildLab() with no arguments
        // adds no states.
        foreach (var s in steps) stepList.stateLists.Add(new ChemistryState { States = new List<eChemistryItemType>(s) });
        // Assigned before Instantiate, so the lesson is already in place when the instance's
        // components start.
        CGameManager.strJson = JsonMapper.ToObject(Lesson.Replace('\'', '"'));
        m_Lab = Object.Instantiate(tpl);
        // Pour and Light match the Reagent's m_PlayAnimName and the match box's
        // m_StartClickAnimName. At 1 s each, the tests' 1.2 s waits outlast them.
        var anim = m_Lab.GetComponentInChildren<Animation>(true);
        foreach (string clip in new[] { "Pour", "Light" }) anim.AddClip(new AnimationClip { name = clip, length = 1f }, clip);
        m_Cam = m_Lab.transform.Find("ModelCam").GetComponent<Camera>();
        // One frame lets the new instance start before the test touches it.
        EngineLoop.Step(0.02f);
    }

    /// <summary>
    /// Paths are relative to the lab root, so GameObject.Find's scene-wide search is not involved.
    /// </summary>
    GameObject Find(string path) { return m_Lab.transform.Find(path).gameObject; }
    /// <summary>
    /// Searches inactive children too and returns the first Text under the object.
    /// </summary>
    string TextOf(string path) { return Find(path).GetComponentInChildren<Text>(true).text; }

    // Puts the pointer, pressed or not, on an item or a point as the model camera sees it, for one frame.
    void Press(string item, bool down) { Pointer(Find("Models/Lab0/" + item).transform.position, down); }
    /// <summary>
    /// One call is one frame, so a drag is a press call, one or more moves with down still true,
    /// then a call with down false.
    /// </summary>
    void Pointer(Vector3 world, bool down)
    {
        Input.SetMouse(m_Cam.WorldToScreenPoint(world), down);
        EngineLoop.Step(0.02f);
    }

    /// <summary>
    /// Four states run in order: a drag item, a click item, a click-and-move item and a delayed
    /// next-state item that uses a close-up camera.
    /// </summary>
    [Fact]
    public void LabRunsItsStepsFromDragToClickToMoveAndCloseUp()
    {
        BuildLab(new[] { eChemistryItemType.ChemicalReagent1 }, new[] { eChemistryItemType.MatchBox },
                 new[] { eChemistryItemType.HclHat }, new[] { eChemistryItemType.Flask });
        // The start button is made at run time under m_ButtonRoot and named after interact id 0.
        GameObject start = Find("UI/Interact/m_ButtonRoot/0");
        Assert.Equal("开始实验", start.GetComponentInChildren<Text>().text);
        Assert.True(UnityEngine.EventSystems.PointerInput.Tap(start));
        EngineLoop.Step(0.02f);
        Assert.Equal("把试剂倒进烧杯", TextOf("UI/Interact/Panel0/m_TipRoot"));

        // A drop away from the beaker sends the reagent back.
        var reagent = Find("Models/Lab0/Reagent").transform;
        // Recorded before the failed drops, and each return is checked after a 1.2 s wait.
        Vector3 home = reagent.position;
        Press("Reagent", true);
        Pointer(new Vector3(0, 3, 0), true);
        // While pressed, the reagent follows the pointer to y = 3 within two decimals.
        Assert.Equal(3f, reagent.position.y, 2);
        Pointer(new Vector3(0, 3, 0), false);
        EngineLoop.RunFor(1.2f);
        Assert.Equal(home, reagent.position);

        // Let go over the UI, the drag still ends and the reagent goes back.
        var over = new GameObject("Over", typeof(RectTransform), typeof(Canvas), typeof(GraphicRaycaster), typeof(Image));
        // An image canvas at the screen point of (2,3,0), so the release lands over UI and not
        // over the scene.
        over.transform.position = m_Cam.WorldToScreenPoint(new Vector3(2, 3, 0));
        Press("Reagent", true);
        Pointer(new Vector3(0, 3, 0), true);
        Pointer(new Vector3(2, 3, 0), false);
        // Removed before the wait so that later presses reach the scene again.
        Object.Destroy(over);
        EngineLoop.RunFor(1.2f);
        Assert.Equal(home, reagent.position);

        // A drop on the beaker plays the pour; its end opens the next step (the match box).
        Press("Reagent", true);
        Pointer(Find("Models/Lab0/Beaker").transform.position, true);
        // The trigger entry is sent by hand, as the engine would on overlap, before the release
        // over the beaker.
        reagent.SendMessage("OnTriggerEnter", Find("Models/Lab0/Beaker").GetComponent<Collider>());
        Pointer(Find("Models/Lab0/Beaker").transform.position, false);
        Assert.False(reagent.gameObject.activeSelf);
        Assert.Equal("溶液变红", TextOf("UI/Interact/Panel0/m_ItemFinishLabelRoot"));
        var match = Find("Models/Lab0/MatchBox").GetComponent<CKChemistryBaseItem>();
        // The match box cannot be handled until the 1 s Pour clip has ended; after 1.2 s it can.
        Assert.False(match.CanHandler);
        EngineLoop.RunFor(1.2f);
        Assert.True(match.CanHandler);

        // A click on the match box plays its clip, then the cap is clicked and moves onto its target.
        Press("MatchBox", true);
        // A press and release on the same item count as a click, and HasFinish is set at once.
        Press("MatchBox", false);
        Assert.True(match.HasFinish);
        EngineLoop.RunFor(1.2f);
        Press("Cap", true);
        Press("Cap", false);
        // 0.7 s gives the cap time to reach m_MoveToPos.
        EngineLoop.RunFor(0.7f);
        Assert.Equal(new Vector3(0, 2, 0), Find("Models/Lab0/Cap").transform.position);

        // The last step shows close-up camera 1, returns after 0.3 s and finishes after 0.5 s.
        Assert.Equal(new Vector3(0, 1, -5), m_Cam.transform.position);
        // Reaching the Flask state applies camera 1's pose from the lesson and sets the field of
        // view to 20.
        Assert.Equal(20f, m_Cam.fieldOfView);
        // 0.6 s covers both the 0.3 s return delay and the 0.5 s delayNextStateTime. After it, the
        // camera is back at interact 0's camera_pos, the finish tip shows and the start button is
        // relabelled.
        EngineLoop.RunFor(0.6f);
        Assert.Equal(new Vector3(0, 0, -10), m_Cam.transform.position);
        Assert.True(Find("UI/Interact/Panel0/m_ExperimentFinishTip").activeSelf);
        Assert.Equal("再看一次", start.GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void BurnerIsListedAndItsCapPutBackWhileLitPutsTheFlameOut()
    {
        // No states are given; this test drives the burner directly.
        BuildLab();
        // Added to the model camera before the pointer is used on the cap.
        m_Cam.gameObject.AddComponent<CKRayMoveTarget>();
        // View gives Burner no children, so the cap, the neck and the fire only exist once the lab
        // has started.
        Transform burner = Find("Models/Lab0/Spare/Burner").transform, cap = burner.Find("m_AlcoholBurnerCap");
        Collider neck = burner.Find("neck").GetComponent<Collider>();
        GameObject fire = burner.Find("AlcoholBurnerFire").gameObject;
        // The kit's one entry comes from its Targets list.
        Assert.Equal("Burner", Find("UI/Canvas/Window/Kit/ItemsContents").GetComponentInChildren<Text>().text);
        Assert.True(fire.activeSelf);

        // Lifted clear of the neck, the cap stays off; set back on it, it closes and the flame goes out.
        Pointer(cap.position, true);
        // The exit is sent between press and release, so the release happens with the cap clear of
        // the neck.
        cap.SendMessage("OnTriggerExit", neck);
        Pointer(cap.position, false);
        Assert.NotEqual(burner, cap.parent);
        Assert.True(fire.activeSelf);
        Pointer(cap.position, true);
        // An enter on the neck before the release puts the cap back under the burner, and the fire
        // goes off.
        cap.SendMessage("OnTriggerEnter", neck);
        Pointer(cap.position, false);
        Assert.Equal(burner, cap.parent);
        Assert.False(fire.activeSelf);
    }

    [Fact]
    public void CombinePieceFinishesOnlyOnItsMarkAfterMeetingItsPart()
    {
        BuildLab();
        var piece = Find("Models/Lab0/Spare/Piece").GetComponent<CKChemistryBaseItem>();
        Collider part = Find("Models/Lab0/Spare/Part").GetComponent<Collider>(), mark = Find("Models/Lab0/Spare/Mark").GetComponent<Collider>();
        // Activated by hand, since there are no states to activate it.
        piece.OnActive();
        // Meeting the mark before the part does not finish the piece.
        piece.SendMessage("OnTriggerEnter", mark);
        Assert.False(piece.HasFinish);
        piece.SendMessage("OnTriggerEnter", part);
        piece.SendMessage("OnTriggerEnter", mark);
        Assert.True(piece.HasFinish);
        // Leaving the mark clears HasFinish again.
        piece.SendMessage("OnTriggerExit", mark);
        Assert.False(piece.HasFinish);
    }
}
