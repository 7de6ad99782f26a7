// AR: the AR window from the start (PlayerHost against the server stand-in), a picture named to the camera stand-in
// opening its knowledge point, then the rules the window rests on (the picture list, error replies, login).
using System;
using System.IO;
using EasyAR;
using LitJson;
using UnityEngine;
using Xunit;

public class ArTests : EngineTest
{
    const string Manager = "Main_H5/UIRoot/PanelLayer/CARWindow/CARManager";
    readonly TextWriter oldOut = Console.Out;

    public ArTests()
    {
        Console.SetOut(new StringWriter());
        PlayerHost.Start(new PlayerHost.Options { Token = "demo-token", DataFolder = DataRoot });
        Do("wait 1");
    }

    public override void Dispose()
    {
        Console.SetOut(oldOut);
        base.Dispose();
    }

    static CARManager OpenFromScanButton()
    {
        Assert.Equal("tapped", Do("tap Main_H5/UIRoot/PanelLayer/HomePagePanel/btnScan"));
        Do("wait 1");
        return GameObject.Find(Manager).GetComponent<CARManager>();
    }

    [Fact]
    public void SearchBarArButtonOpensTheWindowWhichLoadsThePicturesAndOpensTheCamera()
    {
        MonoSingleton<UIMgr>.GetInst().PushPanel("Search");
        Do("wait 0.2");
        Assert.Equal("tapped", Do("tap Main_H5/UIRoot/PanelLayer/Search/m_btnAR"));
        Do("wait 1");
        CARManager manager = GameObject.Find(Manager).GetComponent<CARManager>();
        Assert.Equal(new[] { "10001", "10021", "10041" }, manager.m_ARInfos.Keys);
        Assert.Equal("earth_shape", manager.m_ARInfos["10001"].m_strName);
        Assert.True(manager.m_EasyARBehaviour.gameObject.activeSelf);
        Assert.True(manager.m_CameraDeviceBehaviour.IsOpen);
        Assert.Equal(3, manager.m_ARImageTargets.transform.childCount);
        Assert.Same(CARWindow.instance, manager.GetComponentInParent<CARWindow>());
    }

    [Fact]
    public void ScannedPictureOfALoggedInUserOpensItsKnowledgePoint()
    {
        OpenFromScanButton();
        Assert.Equal("found 1 target(s)", Do("scan yuanmou_man"));
        Do("wait 1");
        Assert.Equal(10021, CUserInfoManager.instance.m_CurrKID);
        Assert.Equal(1003, CUserInfoManager.instance.m_CurrBID);
        Assert.Equal("历史 七年级上册", CUserInfoManager.instance.m_CurrBookName);
        // Event 3001 reached CGameManager, which opened the point's window over the AR window (camera closed).
        Assert.NotNull(GameObject.Find("Main_H5/UIRoot/PanelLayer/KnowleageWindow"));
        Assert.Null(GameObject.Find(Manager));
        Assert.False(CARManager.instance.m_CameraDeviceBehaviour.IsOpen);
    }

    [Fact]
    public void PictureNotInTheListDoesNothing()
    {
        CARManager manager = OpenFromScanButton();
        Assert.Equal("no target", Do("scan unknown_page"));
        Assert.Equal(0, CUserInfoManager.instance.m_CurrKID);
        Assert.NotNull(GameObject.Find(Manager));
        Assert.True(manager.m_CameraDeviceBehaviour.IsOpen);
    }

    [Fact]
    public void UserNotLoggedInGetsTheLoginPromptInsteadOfTheLookup()
    {
        OpenFromScanButton();
        CUserInfoManager.instance.m_LoginStatus = false;
        Assert.Equal("found 1 target(s)", Do("scan earth_shape"));
        Do("wait 0.5");
        Assert.NotNull(GameObject.Find("Main_H5/UIRoot/MidLayer/loginpanel"));
        Assert.Equal(0, CUserInfoManager.instance.m_CurrKID);
    }

    [Fact]
    public void PictureListAndLookupRules()
    {
        CARManager manager = OpenFromScanButton();
        CUserInfoManager.instance.m_LoginStatus = false; // a found target asks for nothing here
        // The camera sees nothing once closed, and a target is found again after being lost.
        manager.CloseARCamera();
        Assert.Equal("no target", Do("scan speed_car"));
        manager.OpenARCamera();
        Assert.Equal("found 1 target(s)", Do("scan speed_car"));

        // A repeated kid keeps its first entry but still gets a target; an empty name stops the list.
        var method = typeof(CARManager).GetMethod("ResolverJsonData", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        method.Invoke(manager, new object[] { JsonMapper.ToObject(
            "{\"code\":0,\"data\":[{\"kid\":10001,\"name\":\"again\",\"path\":\"p\"},{\"kid\":7,\"name\":\"\",\"path\":\"p\"},{\"kid\":8,\"name\":\"n\",\"path\":\"p\"}]}") });
        Assert.Equal("earth_shape", manager.m_ARInfos["10001"].m_strName);
        Assert.False(manager.m_ARInfos.ContainsKey("8"));
        Assert.Equal(4, manager.m_ARImageTargets.transform.childCount);
        // An error reply adds nothing.
        method.Invoke(manager, new object[] { JsonMapper.ToObject("{\"code\":1,\"msg\":\"x\",\"data\":null}") });
        Assert.Equal(4, manager.m_ARImageTargets.transform.childCount);

        // An error reply to the lookup keeps the current point and leaves the found target showing.
        CARImageTarget target = manager.m_ARImageTargets.GetComponentsInChildren<CARImageTarget>(true)[2];
        target.GetType().GetMethod("ResolverJsonData", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .Invoke(target, new object[] { JsonMapper.ToObject("{\"code\":1,\"msg\":\"x\",\"data\":null}") });
        Assert.Equal(0, CUserInfoManager.instance.m_CurrKID);
        Assert.True(target.gameObject.activeSelf);
    }
}
