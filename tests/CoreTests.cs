/*
 * Checks the engine building blocks the app relies on: the MonoBehaviour lifecycle and coroutine
 * timing, two event buses, XML persistence, the JSON-to-model extension methods and the UI object
 * pool. Each test builds its own GameObjects and advances frames itself with EngineLoop.Step or
 * RunFor, so every timing assertion depends on the step sizes passed. Shared managers are reached
 * through static accessors, so tests that read CUserInfoManager.instance add that component before
 * anything else.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using LitJson;
using ObjectPoolSystem;
using UnityEngine;
using Xunit;

public class CoreTests : EngineTest
{
    /// <summary>
    /// Records lifecycle callbacks by name so their exact order can be compared; Update is recorded
    /// only once, so the list stays the same however many frames run.
    /// </summary>
    class LifeProbe : MonoBehaviour
    {
        public List<string> calls = new List<string>();
        public bool resumed;
        void Awake() { calls.Add("Awake"); }
        /// <summary>
        /// The coroutine starts in Start, so the one-second wait is counted from the first stepped
        /// frame, not from AddComponent.
        /// </summary>
        void Start() { calls.Add("Start"); StartCoroutine(Wait()); }
        void Update() { if (!calls.Contains("Update")) calls.Add("Update"); }
        IEnumerator Wait()
        {
            yield return new WaitForSeconds(1f);
            resumed = true;
        }
    }

    [Fact]
    public void MonoBehaviourLifeCycleAndWaitForSeconds()
    {
        var probe = new GameObject("probe").AddComponent<LifeProbe>();
        // Awake runs inside AddComponent, before any frame is stepped, so it is the only entry so
        // far.
        Assert.Equal(new[] { "Awake" }, probe.calls);
        EngineLoop.Step(0.1f);
        // A single 0.1 s step runs both Start and the first Update.
        Assert.Equal(new[] { "Awake", "Start", "Update" }, probe.calls);
        // Half a second in 0.1 s steps leaves the one-second wait unfinished; the next 0.6 s
        // carries the total past one second, so resumed flips only then.
        EngineLoop.RunFor(0.5f, 0.1f);
        Assert.False(probe.resumed);
        EngineLoop.RunFor(0.6f, 0.1f);
        Assert.True(probe.resumed);
    }

    [Fact]
    public void EventMgrReachesListenersUntilRemoved()
    {
        var events = Singleton<EventMgr>.GetInst();
        int got = 0;
        // The delegate is kept in a variable so that the same instance can be passed to
        // RemoveEventListener; the second trigger leaving got at 42 shows the removal matched it.
        System.Action<int> onKid = kid => got = kid;
        events.AddEventListener(99001, onKid);
        events.EventTrigger(99001, 42);
        Assert.Equal(42, got);
        events.RemoveEventListener(99001, onKid);
        events.EventTrigger(99001, 7);
        Assert.Equal(42, got);
    }

    [Fact]
    public void ListenEventManagerReachesListenersUntilRemoved()
    {
        // One bus carries both listener shapes: an Action<string> that takes a payload and a
        // UserInfoChangeDelegate that takes none, each with its own NotifyListenerHasChange
        // overload.
        var bus = EventManager.instance.getSyncListenEventManager;
        var seen = new List<string>();
        int plain = 0;
        System.Action<string> onText = s => seen.Add(s);
        UserInfoChangeDelegate onChange = () => plain++;
        bus.AddListener(99002, onText);
        bus.AddListener(99003, onChange);
        bus.NotifyListenerHasChange(99002, "a");
        bus.NotifyListenerHasChange(99003);
        bus.RemoveListener(99002, onText);
        bus.RemoveListener(99003, onChange);
        bus.NotifyListenerHasChange(99002, "b");
        bus.NotifyListenerHasChange(99003);
        // Checked only after removal, so these values show that each listener ran exactly once and
        // missed both later notifications.
        Assert.Equal(new[] { "a" }, seen);
        Assert.Equal(1, plain);
    }

    [Fact]
    public void SavedTokenIsInTheXmlFileAndReadBack()
    {
        new GameObject("users").AddComponent<CUserInfoManager>();
        // The first load comes before the token is written; the reload after the write is what
        // fills the user info read at the end.
        CXMLInfoManager.instance.LoadWBXML(null);
        CXMLInfoManager.instance.UpdateTokenXMLInfo("token-123");
        var doc = new XmlDocument();
        doc.Load(Path.Combine(Application.persistentDataPath, "WBXml.xml"));
        Assert.Equal("token-123", ((XmlElement)doc.SelectSingleNode("XmlInfo/Info")).GetAttribute("token"));
        CXMLInfoManager.instance.LoadWBXML(null);
        Assert.Equal("token-123", CUserInfoManager.instance.m_UserInfo.m_Token);
    }

    [Fact]
    public void XmlManagerSavesAndLoadsPlainAndEncrypted()
    {
        // The name is a path relative to persistentDataPath, and the saved file gets ".xml"
        // appended, as the file read below shows.
        var plain = new XmlManager("Save/plain");
        plain.SetInt("level", 3);
        plain.Sava();
        Assert.Contains("<level", File.ReadAllText(Path.Combine(Application.persistentDataPath, "Save/plain.xml")));
        // A fresh instance reads the value, so the value comes back from disk and not from memory.
        Assert.Equal(3, new XmlManager("Save/plain").GetInt("level"));

        var secret = new XmlManager("Save/secret", "key");
        secret.SetFloat("volume", 0.5f);
        secret.Sava();
        // With a key, the key name itself is absent from the file text, yet a new instance given
        // the same key still reads 0.5 back.
        Assert.DoesNotContain("volume", File.ReadAllText(Path.Combine(Application.persistentDataPath, "Save/secret.xml")));
        Assert.Equal(0.5f, new XmlManager("Save/secret", "key").GetFloat("volume"));
    }

    [Fact]
    public void CStringExtBuildsUserAndDirectoryObjects()
    {
        new GameObject("users").AddComponent<CUserInfoManager>();
        // Every JSON value is a string; "2.5" becomes the float m_FreeDay, and both "True" and
        // "true" become true. GetUserInfo hands back the manager's own m_UserInfo object, not a
        // new one.
        var user = JsonMapper.ToObject("{\"FullName\":\"Li\",\"Id\":\"7\",\"Phone\":\"138\",\"Address\":\"\",\"IsValidatePhone\":\"true\",\"InviteCode\":\"\",\"Email\":\"a@b\",\"Picture\":\"\",\"FreeDays\":\"2.5\",\"IsFree\":\"True\",\"UsersImages\":[]}").GetUserInfo();
        Assert.Same(CUserInfoManager.instance.m_UserInfo, user);
        Assert.Equal("Li", user.StrUserName);
        Assert.Equal(2.5f, user.m_FreeDay);
        Assert.True(user.m_IsFree && user.IsValidatePhone);

        var chapter = JsonMapper.ToObject("{\"Id\":\"3\",\"Name\":\"Ch\",\"Sort\":\"1\",\"BookId\":\"9\",\"Description\":\"\",\"ParentId\":\"0\",\"ComplexLevel\":\"5\",\"Published\":\"true\",\"Code\":\"c\",\"Free\":\"false\",\"LastNode\":\"false\",\"BookModels\":\"\",\"IsValid\":\"true\",\"ChildNode\":[{\"Id\":\"4\",\"Name\":\"L\",\"IsLock\":\"true\",\"LastNode\":\"true\",\"Code\":\"x\",\"ChildNode\":null}]}").GetChapterInfo();
        Assert.Equal(3, chapter.Id);
        Assert.Equal(9, chapter.BookId);
        Assert.Equal(5, chapter.ComplexLevel);
        // Child nodes are converted on their own with GetLessonInfo; a non-numeric Code such as
        // "x" comes back as 0 rather than throwing.
        var lesson = chapter.ChildNode[0].GetLessonInfo();
        Assert.Equal(4, lesson.Id);
        Assert.True(lesson.Free && lesson.LastNode);
        Assert.Equal(0, lesson.Code);
        // With Chapter and BookImages null, GetBookInfo is expected to throw FormatException.
        Assert.Throws<System.FormatException>(() => JsonMapper.ToObject("{\"Chapter\":null,\"BookImages\":null}").GetBookInfo());
    }

    /// <summary>
    /// An empty component that serves as the pooled prefab type.
    /// </summary>
    class Cell : MonoBehaviour { }

    [Fact]
    public void PoolHandsOutAndTakesBackItems()
    {
        var grid = new GameObject("grid");
        var prefab = new GameObject("cell").AddComponent<Cell>();
        var pool = new CObjectPoolManager<Cell>();
        // Two instances are created under grid at once; the third Allocate adds one more child, so
        // three allocations leave three children.
        pool.InitUIPool(prefab, 2, 3, grid, "Cell");
        Assert.Equal(2, grid.transform.childCount);
        var a = pool.Allocate();
        var b = pool.Allocate();
        var c = pool.Allocate();
        Assert.Equal(3, grid.transform.childCount);
        Assert.True(a.gameObject.activeSelf && c.gameObject.activeSelf);
        Assert.NotSame(a, b);
        // Free deactivates b, and the next Allocate hands that same instance back instead of
        // creating a fourth.
        pool.Free(b);
        Assert.False(b.gameObject.activeSelf);
        Assert.Same(b, pool.Allocate());
    }
}
