// Stand-in for the Unity player and the Android host app: builds the start scene in code, runs frames, carries out typed commands.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class PlayerHost
{
    /// <summary>The host activity's settings.</summary>
    public class Options
    {
        public string Token = "demo-token";
        public string Client = "player-client";
        public string PlatformType = "1";
        /// <summary>The backend's base URL; null starts the server stand-in on a free loopback port.</summary>
        public string ServerUrl;
        public string DataFolder = "./PlayerData";
        public bool Online = true;
    }

    public const float FrameTime = 0.02f;
    // Frames run after each command so that replies posted meanwhile are handled.
    const float SettleTime = 0.2f;
    // Frames a finger's move (drag, swipe, pinch) takes.
    const int MoveSteps = 5;

    public const string CommandList =
        "screen | tap PATH | type PATH TEXT | pick PATH INDEX | drag FROM TO | hover PATH | hold PATH SECONDS | swipe X1 Y1 X2 Y2 | pinch D1 D2 | copy TEXT | send OBJECT METHOD [ARG] | scan PICTURE | wait SECONDS | pause | resume | offline | online | quit";

    /// <summary>The backend address the host hands to the app.</summary>
    public static string ServerUrl { get; private set; }

    // The mouse pointer resting over the UI (hover), with what it is over.
    static PointerEventData s_Pointer;

    public static void Start(Options options)
    {
        if (options == null)
            options = new Options();
        EngineLoop.Reset();
        EngineLoop.Install();
        Application.SetDataRoot(options.DataFolder);
        Application.internetReachability = options.Online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

        ServerUrl = options.ServerUrl ?? ServerHost.Start("http://127.0.0.1:0");
        AndroidHost.Token = options.Token;
        AndroidHost.Client = options.Client;
        AndroidHost.PlatformType = options.PlatformType;
        AndroidHost.HttpBaseUrl = ServerUrl;
        AndroidHost.Calls.Clear();
        PayHost.Install();

        BuildStartScene();
        s_Pointer = new PointerEventData(EventSystem.current);
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += BuildScene;
        EngineLoop.Step(FrameTime);
    }

    // A scene the app loads by name (CScenesManager: the knowledge point's SubjectName) is built from
    // the view Scenes/<name> when there is one, as its scene file would hold it.
    static void BuildScene(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
    {
        GameObject view = Resources.Load<GameObject>("Scenes/" + scene.name);
        if (view != null)
            UnityEngine.Object.Instantiate(view).name = view.name;
    }

    // The start scene as a scene file would hold it. Roots are built inactive and woken in order
    // once their objects and fields are in place, as a scene load does.
    static void BuildStartScene()
    {
        var roots = new List<GameObject>();

        GameObject gameManager = Root("GameManager", roots);
        CGameManager game = gameManager.AddComponent<CGameManager>();
        Child("Main", gameManager, false);
        GameObject knowledge = Child("CKnowledgeManager", gameManager, false);
        GameObject knowledgeUI = Child("CKUIManager", knowledge, true);
        knowledgeUI.AddComponent<CKUIManager>();
        // the knowledge point's UI camera (UISlotAndScience finds it by name)
        Child("CKUICamera", knowledge, false).AddComponent<Camera>();
        knowledgeUI.AddComponent<Canvas>();
        knowledgeUI.AddComponent<GraphicRaycaster>();
        game.buglyInfo_ = new CGameManager.BuglyInfo();
        game.normalCameras_ = new List<Camera>();
        game.m_CKnowledgeManager = knowledge.AddComponent<CKnowledgeManager>();
        // the widget a load hides until the point is in (the canvas stays up: views made on it wake at once)
        game.m_KnowledgeWidget = Child("KnowledgeWidget", knowledge, false);

        Root("CUserInfoManager", roots).AddComponent<CUserInfoManager>();

        GameObject loadingRoot = Root("StartLoading", roots);
        StartLoading loading = loadingRoot.AddComponent<StartLoading>();
        loading.m_Base = Child("m_Base", loadingRoot, false);
        loading.m_DontDestroy = Child("m_DontDestroy", loadingRoot, false);
        loading.m_Loading = Child("m_Loading", loadingRoot, false);

        GameObject h5 = Root("Main_H5", roots);
        h5.AddComponent<Main_H5>();
        GameObject uiRoot = Child("UIRoot", h5, true);
        uiRoot.AddComponent<Canvas>();
        uiRoot.AddComponent<CanvasScaler>();
        uiRoot.AddComponent<GraphicRaycaster>();
        Child("LoadImag", uiRoot, true).AddComponent<Image>();

        Root("CABManager", roots).AddComponent<CABManager>();
        Root("CScenesManager", roots).AddComponent<CScenesManager>();
        // LuaManager (the LuaAdapter host) joins the scene:
        Root("LuaManager", roots).AddComponent<LuaManager>();
        // Its Awake turns it off: it starts inactive.
        Root("OpenURL_H5", roots).AddComponent<OpenURL_H5>();

        GameObject events = Root("EventSystem", roots);
        events.AddComponent<EventSystem>();
        events.AddComponent<StandaloneInputModule>();

        GameObject camera = Root("Main Camera", roots);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();

        foreach (GameObject root in roots)
            root.SetActive(true);
    }

    static GameObject Root(string name, List<GameObject> roots)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        roots.Add(go);
        return go;
    }

    static GameObject Child(string name, GameObject parent, bool ui)
    {
        GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>Runs one command line and returns its text output.</summary>
    public static string Execute(string line)
    {
        List<string> words = Split(line);
        if (words.Count == 0)
            return string.Empty;
        string command = words[0].ToLowerInvariant();
        string result;
        switch (command)
        {
            case "screen":
                Run(SettleTime);
                return ScreenLines();
            case "tap":
                if (words.Count < 2)
                    return "usage: tap PATH";
                GameObject target = GameObject.Find(words[1]);
                if (target == null)
                    result = "not found: " + words[1];
                else
                    result = PointerInput.Tap(target) ? "tapped" : "not tappable: " + words[1];
                break;
            case "type":
                if (words.Count < 2)
                    return "usage: type PATH TEXT";
                InputField field = Find<InputField>(words[1], out result);
                if (field != null)
                    result = PointerInput.Type(field, Rest(line, 2)) ? "typed" : "not typeable: " + words[1];
                break;
            case "pick":
                int index;
                if (words.Count < 3 || !int.TryParse(words[2], out index))
                    return "usage: pick PATH INDEX";
                Dropdown dropdown = Find<Dropdown>(words[1], out result);
                if (dropdown != null)
                    result = PointerInput.Pick(dropdown, index) ? "picked " + dropdown.options[index].text : "not pickable: " + words[1] + " " + index;
                break;
            case "drag":
                if (words.Count < 3)
                    return "usage: drag FROM TO";
                target = GameObject.Find(words[1]);
                GameObject drop = GameObject.Find(words[2]);
                if (target == null || drop == null)
                    result = "not found: " + (target == null ? words[1] : words[2]);
                else
                {
                    Vector2 from = PointerInput.ScreenPosition(target), to = PointerInput.ScreenPosition(drop);
                    // Views carry no layout here: where both share a point, the finger moves a quarter screen sideways.
                    if (to == from)
                        to = from + new Vector2(Screen.width / 4f, 0);
                    // the finger on the screen meanwhile, as Input's touch
                    Input.SetTouches(new Touch { position = from, deltaPosition = (to - from) / MoveSteps, phase = TouchPhase.Moved });
                    result = PointerInput.Drag(target, from, to, MoveSteps, drop) ? "dragged" : "not draggable: " + words[1];
                    Input.SetTouches();
                }
                break;
            case "hover":
                if (words.Count < 2)
                    return "usage: hover PATH";
                target = GameObject.Find(words[1]);
                if (target == null)
                    result = "not found: " + words[1];
                else
                    result = PointerInput.Hover(s_Pointer, target) ? "over " + words[1] : "not reachable: " + words[1];
                break;
            case "hold":
                float[] held = Numbers(words, 2, 1);
                if (held == null)
                    return "usage: hold PATH SECONDS";
                target = GameObject.Find(words[1]);
                if (target == null)
                    result = "not found: " + words[1];
                else
                    result = PointerInput.Tap(target, () => Run(held[0])) ? "held" : "not tappable: " + words[1];
                break;
            case "swipe":
                float[] ends = Numbers(words, 1, 4);
                if (ends == null)
                    return "usage: swipe X1 Y1 X2 Y2";
                // the mouse held down, a step a frame, then let go
                for (int i = 0; i <= MoveSteps; i++)
                {
                    Input.SetMouse(Vector2.Lerp(new Vector2(ends[0], ends[1]), new Vector2(ends[2], ends[3]), (float)i / MoveSteps), true);
                    Run(FrameTime);
                }
                Input.SetMouse(Input.mousePosition, false);
                result = "swiped";
                break;
            case "pinch":
                float[] gaps = Numbers(words, 1, 2);
                if (gaps == null)
                    return "usage: pinch D1 D2";
                // two fingers either side of the screen's centre, their gap a step a frame from D1 to D2, then lifted
                var centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
                for (int i = 0; i <= MoveSteps; i++)
                {
                    var half = new Vector2(Mathf.Lerp(gaps[0], gaps[1], (float)i / MoveSteps) / 2, 0);
                    var delta = new Vector2(i == 0 ? 0 : (gaps[1] - gaps[0]) / MoveSteps / 2, 0);
                    TouchPhase phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved;
                    Input.SetTouches(new Touch { fingerId = 0, position = centre - half, deltaPosition = -delta, phase = phase },
                        new Touch { fingerId = 1, position = centre + half, deltaPosition = delta, phase = phase });
                    Run(FrameTime);
                }
                Input.SetTouches();
                result = "pinched";
                break;
            case "copy":
                AndroidHost.Copy = Rest(line, 1);
                result = "copied";
                break;
            case "send":
                if (words.Count < 3)
                    return "usage: send OBJECT METHOD [ARG]";
                GameObject receiver = GameObject.Find(words[1]);
                if (receiver == null)
                    result = "not found: " + words[1];
                else
                {
                    // UnitySendMessage always hands over a string argument.
                    receiver.SendMessage(words[2], Rest(line, 3));
                    result = "sent";
                }
                break;
            case "scan":
                // The device camera pointed at a textbook picture (EasyAR stand-in).
                if (words.Count < 2)
                    return "usage: scan PICTURE";
                int targets = EasyAR.CameraDeviceBehaviour.See(Rest(line, 1));
                result = targets > 0 ? "found " + targets + " target(s)" : "no target";
                break;
            case "wait":
                float seconds;
                if (words.Count < 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0)
                    return "usage: wait SECONDS";
                Run(seconds);
                return "waited " + words[1] + " s";
            case "pause":
                EngineLoop.ApplicationPause(true);
                result = "paused";
                break;
            case "resume":
                EngineLoop.ApplicationPause(false);
                result = "resumed";
                break;
            case "offline":
                Application.internetReachability = NetworkReachability.NotReachable;
                result = "offline";
                break;
            case "online":
                Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
                result = "online";
                break;
            case "quit":
                EngineLoop.Quit();
                return "bye";
            default:
                return "unknown command: " + command + "\ncommands: " + CommandList;
        }
        Run(SettleTime);
        return result;
    }

    static T Find<T>(string path, out string error) where T : Component
    {
        GameObject go = GameObject.Find(path);
        error = null;
        if (go == null)
        {
            error = "not found: " + path;
            return null;
        }
        T component = go.GetComponent<T>();
        if (component == null)
            error = "no " + typeof(T).Name + " on " + path;
        return component;
    }

    // The count words from first on as numbers; null when one is missing or isn't a number.
    static float[] Numbers(List<string> words, int first, int count)
    {
        if (words.Count < first + count)
            return null;
        var numbers = new float[count];
        for (int i = 0; i < count; i++)
            if (!float.TryParse(words[first + i], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i]))
                return null;
        return numbers;
    }

    /// <summary>Steps frames of FrameTime for that long, in real time too, so HTTP replies and timers arrive.</summary>
    static void Run(float seconds)
    {
        int frames = (int)Math.Round(seconds / FrameTime);
        var clock = Stopwatch.StartNew();
        for (int i = 1; i <= frames && !EngineLoop.QuitRequested; i++)
        {
            EngineLoop.Step(FrameTime);
            int ahead = (int)(i * FrameTime * 1000 - clock.ElapsedMilliseconds);
            Thread.Sleep(Math.Max(1, ahead));
        }
    }

    /// <summary>The active objects under each root, one a line, indented by depth, with their UI as text.</summary>
    static string ScreenLines()
    {
        var text = new StringBuilder();
        foreach (GameObject root in EngineLoop.Roots)
            Describe(root, 0, text);
        return text.ToString().TrimEnd('\n');
    }

    static void Describe(GameObject go, int depth, StringBuilder text)
    {
        if (go == null || !go.activeSelf)
            return;
        text.Append(' ', depth * 2).Append(go.name);
        string ui = ScreenText.Describe(go);
        if (ui.Length > 0)
            text.Append(": ").Append(ui);
        text.Append('\n');
        foreach (Transform child in go.transform)
            Describe(child.gameObject, depth + 1, text);
    }

    // Words split on spaces; "double quotes" keep a word with spaces (an object name) together.
    static List<string> Split(string line)
    {
        var words = new List<string>();
        var word = new StringBuilder();
        bool quoted = false, any = false;
        foreach (char c in line ?? string.Empty)
        {
            if (c == '"')
            {
                quoted = !quoted;
                any = true;
            }
            else if (char.IsWhiteSpace(c) && !quoted)
            {
                if (any)
                    words.Add(word.ToString());
                word.Clear();
                any = false;
            }
            else
            {
                word.Append(c);
                any = true;
            }
        }
        if (any)
            words.Add(word.ToString());
        return words;
    }

    // The line's text after its first n words, as typed (a typed text or message argument keeps its spaces).
    static string Rest(string line, int n)
    {
        int i = 0;
        line = line.Trim();
        for (int w = 0; w < n && i < line.Length; w++)
        {
            bool quoted = false;
            while (i < line.Length && (quoted || !char.IsWhiteSpace(line[i])))
            {
                if (line[i] == '"')
                    quoted = !quoted;
                i++;
            }
            while (i < line.Length && char.IsWhiteSpace(line[i]))
                i++;
        }
        string rest = i < line.Length ? line.Substring(i) : string.Empty;
        if (rest.Length >= 2 && rest[0] == '"' && rest[rest.Length - 1] == '"')
            rest = rest.Substring(1, rest.Length - 2);
        return rest;
    }
}
