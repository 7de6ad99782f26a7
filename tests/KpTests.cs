// The knowledge-point viewer: opening a point from the start, its window, and (on a small
// hierarchy standing in for a bundle's content) the response chains and the zoom-out exit.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class KpTests : EngineTest
{
    const string Window = "Main_H5/UIRoot/PanelLayer/KnowleageWindow/";
    const string Cam = Window + "camToggles/";

    class Probe : IResponse
    {
        public int count;
        protected override void ActionImplement(GameObject acceptor) { count++; }
    }

    void OpenPoint()
    {
        Console.SetOut(new StringWriter());
        PlayerHost.Start(new PlayerHost.Options { Token = "demo-token", DataFolder = DataRoot });
        PlayerHost.Execute("wait 1");
        PlayerHost.Execute("send StartLoading OpenKPoint 10001");
        // Frames at real-time pace: the point's 10 s load timeout runs in game time.
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (GameObject.Find(Cam + "togMove") == null && clock.Elapsed.TotalSeconds < 15)
        {
            EngineLoop.Step(0.02f);
            System.Threading.Thread.Sleep(20);
        }
        Assert.NotNull(GameObject.Find(Cam + "togMove"));
        EngineLoop.RunFor(0.5f);
    }

    public override void Dispose()
    {
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        base.Dispose();
    }

    [Fact]
    public void OpeningAPointShowsTheLoadingProgressAndTheWindow()
    {
        OpenPoint();
        Slider slider = GameObject.Find("DontDestroyLayer/LoadingPanel").GetComponent<LoadingWindow>().m_Slider;
        CKnowledgeABManager.instance.SetABTotalCount(2);
        CKnowledgeABManager.instance.UpdateABOnLoaded();
        EngineLoop.RunFor(1f);
        Assert.True(slider.value >= 0.5f);
    }

    [Fact]
    public void WindowSwitchesCameraModeAndRunsThePanelButtons()
    {
        OpenPoint();
        PointerInput.Tap(GameObject.Find(Cam + "togMove"));
        Assert.Equal(2, CKnowledgeManager.instance.ckCameraActionType);
        PointerInput.Tap(GameObject.Find(Cam + "togRotat"));
        Assert.Equal(1, CKnowledgeManager.instance.ckCameraActionType);

        int prev = 0;
        Singleton<EventMgr>.GetInst().AddEventListener((int)CustEvent.PrevPanel, () => prev++);
        Singleton<EventMgr>.GetInst().EventTrigger<bool>((int)CustEvent.ShowPrevPanelBtn, true);
        Singleton<EventMgr>.GetInst().EventTrigger<string>((int)CustEvent.SetPrevPanelBtnName, "返回");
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
        root.AddComponent<Relation>().list.Add(new Relation.StrToGameObject { k = "Panel", v = panel });
        panel.AddComponent<Relation>().list.Add(new Relation.StrToGameObject { k = "Label", v = label });

        var other = new GameObject("other");
        Probe probe = other.AddComponent<Probe>();
        probe.acceptorList.Add(other);

        var button = new GameObject("button");
        var show = button.AddComponent<Action_ShowRelationObj>();
        show.acceptorList.Add(root);
        show.keys = new List<string> { "Panel/Label", "Missing/Label" };
        button.AddComponent<Action_ToAction>().acceptorList.Add(other);
        button.AddComponent<Response_Click>();

        // Action_Click on a second object clicks the button as a tap would.
        var trigger = new GameObject("trigger");
        trigger.AddComponent<Action_Click>().acceptorList.Add(button);
        trigger.GetComponent<Action_Click>().OnResponse();

        Assert.True(label.activeSelf);
        Assert.Equal(1, probe.count);
    }

    [Fact]
    public void ScrollingOutPastTheWidestViewSendsTheExitNotice()
    {
        var cam = new GameObject("KCamera");
        Camera camera = cam.AddComponent<Camera>();
        FovControl fov = cam.AddComponent<FovControl>();
        cam.AddComponent<CameraControl>();
        Probe exit = cam.AddComponent<Probe>();
        exit.acceptorList.Add(cam);
        cam.AddComponent<Response_ScrollWheelOut>();
        camera.fieldOfView = 50;

        for (int i = 0; i < 4; i++)
        {
            Input.SetAxis("Mouse ScrollWheel", -0.4f);
            EngineLoop.Step(0.02f);
        }
        Assert.Equal(fov.rangeFovMax, camera.fieldOfView);
        Assert.Equal(1, exit.count);

        // UI presses pause ray detection until they end.
        var hover = cam.AddComponent<RayDetectionHover>();
        IRayBreak brk = hover;
        brk.iSwitch.TryOff();
        Assert.Equal(1, hover.iSwitch.count);
        brk.iSwitch.TryOn();
        Assert.Equal(0, hover.iSwitch.count);
        Input.SetAxis("Mouse ScrollWheel", 0);
    }
}
