// Stand-in for UnityEngine.SceneManagement (engine not available here): scenes are not written, loading one only records it and raises sceneLoaded.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene : IEquatable<Scene>
    {
        internal string m_Name;
        internal int m_BuildIndex;
        internal int m_Handle;

        public string name { get { return m_Name; } }
        public int buildIndex { get { return m_BuildIndex; } }
        public int handle { get { return m_Handle; } }
        /// <summary>
        /// Built from a fixed folder plus the name, not from the scene's real asset path.
        /// </summary>
        public string path { get { return m_Name == null ? null : "Assets/Scenes/" + m_Name + ".unity"; } }
        public bool isLoaded { get { return m_Handle != 0; } }
        public int rootCount { get { return EngineLoop.Roots.Length; } }

        public bool IsValid() { return m_Handle != 0; }

        /// <summary>All scene roots (one scene is loaded at a time here).</summary>
        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> list = new List<GameObject>(EngineLoop.Roots);
            return list.ToArray();
        }

        public static bool operator ==(Scene lhs, Scene rhs) { return lhs.m_Handle == rhs.m_Handle; }
        public static bool operator !=(Scene lhs, Scene rhs) { return lhs.m_Handle != rhs.m_Handle; }
        public bool Equals(Scene other) { return m_Handle == other.m_Handle; }
        public override bool Equals(object other) { return other is Scene s && Equals(s); }
        public override int GetHashCode() { return m_Handle; }
    }

    /// <summary>
    /// Build indexes are given to scene names in the order they are first named (the start scene is 0);
    /// loading a scene destroys and builds nothing: it sets the active scene and raises sceneLoaded,
    /// on which the host may build objects.
    /// </summary>
    public static class SceneManager
    {
        const string kStartScene = "Main";

        static readonly List<string> s_Names = new List<string> { kStartScene };
        static Scene s_Active = Make(kStartScene);
        static int s_NextHandle = 1;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        /// <summary>
        /// Always 1, even after an additive load, where Unity counts every loaded scene.
        /// </summary>
        public static int sceneCount { get { return 1; } }
        /// <summary>
        /// Grows as new names are loaded or unknown indexes are asked for, unlike Unity's fixed
        /// build list.
        /// </summary>
        public static int sceneCountInBuildSettings { get { return s_Names.Count; } }

        static Scene Make(string name)
        {
            int index = s_Names.IndexOf(name);
            if (index < 0)
            {
                s_Names.Add(name);
                index = s_Names.Count - 1;
            }
            Scene s = new Scene();
            s.m_Name = name;
            s.m_BuildIndex = index;
            s.m_Handle = ++s_NextHandle;
            return s;
        }

        public static Scene GetActiveScene() { return s_Active; }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.IsValid()) return false;
            Scene old = s_Active;
            s_Active = scene;
            UnityAction<Scene, Scene> h = activeSceneChanged;
            if (h != null) h(old, scene);
            return true;
        }

        public static Scene GetSceneByName(string name) { return s_Active.name == name ? s_Active : new Scene(); }
        public static Scene GetSceneByBuildIndex(int buildIndex) { return s_Active.buildIndex == buildIndex ? s_Active : new Scene(); }
        public static Scene GetSceneAt(int index) { return s_Active; }

        static string NameOf(int buildIndex)
        {
            if (buildIndex < 0) return null;
            while (s_Names.Count <= buildIndex) s_Names.Add("Scene" + s_Names.Count);
            // An index past the known names gets invented "Scene" names, so it loads instead of
            // failing as an index outside the build settings does in Unity.
            return s_Names[buildIndex];
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadScene(NameOf(sceneBuildIndex), mode); }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (string.IsNullOrEmpty(sceneName))
            {
                Debug.LogError("Scene with name '' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            Scene old = s_Active;
            Scene scene = Make(sceneName);
            if (mode == LoadSceneMode.Single)
            {
                s_Active = scene;
                UnityAction<Scene> unloaded = sceneUnloaded;
                if (unloaded != null) unloaded(old);
                UnityAction<Scene, Scene> changed = activeSceneChanged;
                if (changed != null) changed(old, scene);
            }
            // sceneLoaded runs inside this call, not on the next frame as in Unity, and an
            // exception from a handler is logged rather than passed on.
            UnityAction<Scene, LoadSceneMode> loaded = sceneLoaded;
            if (loaded != null)
            {
                try { loaded(scene, mode); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(NameOf(sceneBuildIndex), LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return LoadSceneAsync(NameOf(sceneBuildIndex), mode); }

        /// <summary>Loads on the next frame (or, when allowSceneActivation is false, once it is set true).</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            SceneLoadOperation op = new SceneLoadOperation(sceneName, mode, Time.frameCount);
            EngineLoop.WatchOperation(op);
            return op;
        }

        /// <summary>
        /// Completes at once without unloading anything, whereas Unity unloads the scene.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName) { return Done(); }
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) { return Done(); }
        public static AsyncOperation UnloadSceneAsync(Scene scene) { return Done(); }

        static AsyncOperation Done()
        {
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }

        internal static void ResetState()
        {
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
            s_Names.Clear();
            s_Names.Add(kStartScene);
            s_Active = Make(kStartScene);
        }

        sealed class SceneLoadOperation : AsyncOperation
        {
            readonly string m_Scene;
            readonly LoadSceneMode m_Mode;
            readonly int m_Frame;
            bool m_Loaded;

            public SceneLoadOperation(string scene, LoadSceneMode mode, int frame)
            {
                m_Scene = scene;
                m_Mode = mode;
                m_Frame = frame;
            }

            public override bool isDone
            {
                get
                {
                    if (!m_Loaded && allowSceneActivation && Time.frameCount > m_Frame)
                    {
                        m_Loaded = true;
                        LoadScene(m_Scene, m_Mode);
                    }
                    return m_Loaded;
                }
            }

            public override float progress { get { return m_Loaded ? 1f : (Time.frameCount > m_Frame ? 0.9f : 0f); } }
        }
    }
}
