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
    const string KM = "GameManager/CKnowledgeManager/";

    static void Open(string token, int book, int kid)
    {
        Console.SetOut(new StringWriter());
        PlayerHost.Start(new PlayerHost.Options { Token = token, DataFolder = Path.Combine(Path.GetTempPath(), "geotests", Guid.NewGuid().ToString("N")) });
        Do("wait 1");
        Do("send StartLoading GetCurrBookID " + book);
        Do("send StartLoading OpenKPoint " + kid);
        Until(() => CGameManager.instance.isSuccessEnterKnowleage);
    }

    static void Until(Func<bool> done)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (!done() && clock.Elapsed.TotalSeconds < 15)
        {
            EngineLoop.Step(0.02f);
            System.Threading.Thread.Sleep(5);
        }
        Assert.True(done());
    }

    static List<int> ListenK()
    {
        var raised = new List<int>();
        CKEventManager.instance.AddKEvent(raised.Add);
        return raised;
    }

    public override void Dispose()
    {
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        base.Dispose();
    }

    [Fact]
    public void ScienceDropsAPictureIntoItsSlotFromTheStart()
    {
        Open("demo-token", 1006, 10051);
        List<int> raised = ListenK();
        GameObject picture = GameObject.Find(KM + "ScienceDrop/Scroll View/Viewport/Content/ImageUI(Clone)");
        GameObject slot = GameObject.Find(KM + "ScienceSlot");
        Assert.Equal(612, picture.GetComponent<UIDropAndScience>().imageId);
        var sl = slot.GetComponent<UISlotAndScience>();
        foreach (var f in typeof(UISlotAndScience).GetFields(System.Reflection.BindingFlags.Instance|System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Public)) Console.Error.WriteLine("DBG " + f.Name + "=" + (f.GetValue(sl) == null ? "null" : f.GetValue(sl).ToString()));
        Input.SetTouches(new Touch { deltaPosition = new Vector2(5, 0) });
        Assert.True(PointerInput.Drag(picture, new Vector2(10, 10), new Vector2(200, 10), 3, slot));
        EngineLoop.Step(0.02f);
        Assert.Equal(new List<int> { 2 }, raised);
        Assert.False(picture.activeSelf);
    }
}
