// The video, animation and timeline widgets of a knowledge point, on small hierarchies standing in
// for the point's bundle, driven by frames from EngineLoop.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Playables;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

/// <summary>
/// Tests build their own small hierarchies and advance time only through EngineLoop.Step and
/// RunFor; no player is started.
/// </summary>
public class KpMediaTests : EngineTest
{
    /// <summary>
    /// Overrides the clip's length and frame count at 30 fps, so Clip(4) is 4 s of 120 frames and
    /// Clip(3725) is 3725 s of 111750 frames.
    /// </summary>
    static VideoClip Clip(double seconds)
    {
        VideoClip clip = Resources.Load<VideoClip>("Video/clip" + seconds);
        (clip.length, clip.frameCount) = (seconds, (ulong)(seconds * 30));
        return clip;
    }

    static VideoControlor Video(string name)
    {
        GameObject go = new GameObject(name);
        // The player and its 4-second clip exist before the controller component is added.
        go.AddComponent<VideoPlayer>().clip = Clip(4);
        return go.AddComponent<VideoControlor>();
    }

    // A player panel as its prefab has it: each public UI field a child of the canvas, the video on the picture.
    static Component Panel(Type type, VideoClip clip)
    {
        GameObject canvas = new GameObject("canvas", typeof(RectTransform), typeof(Canvas));
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(1920, 1080);
        Component ctrl = canvas.AddComponent(type);
        // Each public instance field gets a child named after it, carrying a new component of the
        // field's type; a field whose type is not a component makes AddComponent fail.
        foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            GameObject go = new GameObject(f.Name, typeof(RectTransform));
            go.transform.SetParent(canvas.transform, false);
            ((RectTransform)go.transform).sizeDelta = new Vector2(400, 20);
            f.SetValue(ctrl, go.AddComponent(f.FieldType));
        }
        // The panel type must have a public field named rawImage, or Find returns null and this
        // line throws.
        canvas.transform.Find("rawImage").gameObject.AddComponent<VideoPlayer>().clip = clip;
        return ctrl;
    }

    static string Text(Component ui, string name) => ui.transform.Find(name).GetComponent<Text>().text;

    [Fact]
    public void VideoPlayActionPlaysAPieceOrTheWholeClipStoppingTheOtherOnItsLayer()
    {
        VideoControlor a = Video("a"), b = Video("b");
        var action = new GameObject("btn").AddComponent<Action_VideoPlay>();
        (action.PlayPieces, action.begin, action.end) = (true, 0.25f, 0.5f);
        action.acceptorList.Add(a.gameObject);
        action.OnResponse();
        EngineLoop.Step(0.02f); // prepared
        Assert.True(a.videoSource.isPlaying);
        Assert.Equal(1.0, a.videoSource.time, 2);
        // 1.2 s covers the one-second piece with room to spare.
        EngineLoop.RunFor(1.2f);
        // Held at the piece's end (pauseInFinish).
        Assert.False(a.videoSource.isPlaying);
        Assert.InRange(a.videoSource.time, 2.0, 2.1);

        action.PlayPieces = false;
        action.acceptorList[0] = b.gameObject;
        action.OnResponse();
        EngineLoop.Step(0.02f);
        Assert.True(b.videoSource.isPlaying);
        VideoControlor finished = null;
        // Starting a while b plays stops b, so one video plays per layer; the callback gets a once
        // its 4-second clip ends.
        a.Play(v => finished = v);
        Assert.False(b.videoSource.isPlaying);
        Assert.True(a.videoSource.isPlaying);
        EngineLoop.RunFor(4.1f);
        Assert.Same(a, finished);
    }

    [Fact]
    public void VideoPanelsPlayPauseShowTheTimeAndSeekWithTheSlider()
    {
        // Both panel types go through the same play, time and pause checks.
        foreach (Type type in new[] { typeof(VideoPlayCtrl), typeof(AnimPlayCtrl) })
        {
            Component ui = Panel(type, Clip(3725));
            VideoPlayer video = ui.transform.Find("rawImage").GetComponent<VideoPlayer>();
            EngineLoop.RunFor(1.1f); // starts, prepares, plays a second
            Assert.True(video.isPlaying);
            // 3725 s is 1 h 2 min 5 s, shown as 01:02:05 next to the one second already played.
            Assert.Equal("00:00:01 / 01:02:05", Text(ui, "videoTimeText"));
            Assert.Same(video.texture, ui.transform.Find("rawImage").GetComponent<RawImage>().texture);
            PointerInput.Tap(ui.transform.Find("PauseBtn").gameObject);
            Assert.False(video.isPlaying);
            Assert.False(ui.transform.Find("PauseBtn").gameObject.activeSelf);
            PointerInput.Tap(ui.transform.Find("StartBtn").gameObject);
            Assert.True(video.isPlaying);
            Assert.False(ui.transform.Find("StartBtn").gameObject.activeSelf);
        }

        // VideoPlayCtrl's seek bar: pressing and dragging along it seeks to where the finger is.
        var ctrl = (VideoPlayCtrl)Panel(typeof(VideoPlayCtrl), Clip(3725));
        typeof(VideoSlider).GetField("vidCtrl", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ctrl.sliderVideo.gameObject.AddComponent<VideoSlider>(), ctrl);
        EngineLoop.Step(0.02f);
        // Paused first, so the video's time changes only through the seeks below.
        ctrl.ClickPauseBtn();
        GameObject bar = ctrl.sliderVideo.gameObject;
        PointerInput.Tap(bar);
        // A tap at the bar's centre seeks to half the clip, 1862.5 s.
        Assert.Equal(3725 * 0.5, ctrl.rawImage.GetComponent<VideoPlayer>().time, 1);
        Vector2 at = PointerInput.ScreenPosition(bar);
        // The bar is 400 px wide, so ending 100 px right of centre is 300/400 = 0.75 of the clip:
        // 2793.75 s, shown as 00:46:33.
        Assert.True(PointerInput.Drag(bar, at - new Vector2(100, 0), at + new Vector2(100, 0), 2));
        Assert.Equal(3725 * 0.75, ctrl.rawImage.GetComponent<VideoPlayer>().time, 1);
        Assert.Equal("00:46:33 / 01:02:05", Text(ctrl, "videoTimeText"));
    }

    [Fact]
    public void TimelineActionsPlayAndRewindTheDirectorUnlessPlayedAgain()
    {
        GameObject go = new GameObject("timeline");
        PlayableDirector director = go.AddComponent<PlayableDirector>();
        go.AddComponent<TimeLineControl>();
        // Both actions target the object carrying the director and TimeLineControl.
        IResponse play = go.AddComponent<Action_TimeLinePlay>(), stop = go.AddComponent<Action_TimeLineStop>();
        play.acceptorList.Add(go);
        stop.acceptorList.Add(go);
        play.OnResponse();
        EngineLoop.RunFor(1f);
        Assert.Equal(1.0, director.time, 2);
        // Stop pauses the director and rewinds it to 0.
        stop.OnResponse();
        EngineLoop.Step(0.02f);
        Assert.Equal(PlayState.Paused, director.state);
        Assert.Equal(0.0, director.time);

        // Play, stop, play in the same frame: the last play wins and the director is still playing
        // afterwards.
        play.OnResponse();
        stop.OnResponse();
        play.OnResponse();
        EngineLoop.RunFor(0.1f);
        Assert.Equal(PlayState.Playing, director.state);
    }

    [Fact]
    public void AnimatorPlayActionPlaysFromItsFrameAndHoldsThePoseAtTheEnd()
    {
        GameObject go = new GameObject("door");
        Animator animator = go.AddComponent<Animator>();
        // The animator starts disabled; the action enables it when it plays.
        animator.enabled = false;
        // The controller with its clip, as the bundle would carry it.
        animator.runtimeAnimatorController = new RuntimeAnimatorController();
        typeof(RuntimeAnimatorController).GetField("m_Clips", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(animator.runtimeAnimatorController, new[] { new AnimationClip { name = "open", length = 2f, frameRate = 30f } });
        var action = go.AddComponent<Action_AnimtorPlay>();
        (action.animName, action.begin) = ("open", 15f);
        action.acceptorList.Add(go);
        action.OnResponse();
        Assert.True(animator.enabled);
        Assert.Equal(0.25f, animator.GetCurrentAnimatorStateInfo(0).normalizedTime, 2);
        EngineLoop.RunFor(0.76f);
        // Schedule counts over the 1.5 s left after the start frame: 0.76 / 1.5 is about 0.51.
        Assert.InRange(action.schedule, 0.45f, 0.55f);
        EngineLoop.RunFor(0.8f);
        Assert.Equal(1f, action.schedule);
        // After 1.56 s in all the run is over: schedule is 1 and speed 0 holds the last pose.
        Assert.Equal(0f, animator.speed);

        // Looping, started while a timed run is still going, it plays on.
        action.OnResponse();
        EngineLoop.RunFor(0.5f);
        action.roop = true;
        action.OnResponse();
        EngineLoop.RunFor(2f);
        // Looping, the animator is still at speed 1 well after the clip's 2-second length.
        Assert.Equal(1f, animator.speed);
    }

    [Fact]
    public void PressedButtonBouncesItsObject()
    {
        GameObject button = new GameObject("btn"), icon = new GameObject("icon");
        // The button's private bounceObj is set to the icon, the object that scales on a press.
        typeof(ButtonAnimCtrl).GetField("bounceObj", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(button.AddComponent<ButtonAnimCtrl>(), icon);
        Assert.True(PointerInput.Tap(button));
        float min = 1f, max = 1f;
        // 20 steps of 0.02 s cover 0.4 s; the scale dips to 0.8, rises to 1.2 and ends back at 1.
        for (int i = 0; i < 20; i++)
        {
            EngineLoop.Step(0.02f);
            (min, max) = (Math.Min(min, icon.transform.localScale.x), Math.Max(max, icon.transform.localScale.x));
        }
        Assert.Equal(0.8f, min, 2);
        Assert.Equal(1.2f, max, 2);
        Assert.Equal(Vector3.one, icon.transform.localScale);
    }
}
