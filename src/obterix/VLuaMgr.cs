/*
 * Owns the script environment and the registry of script components. Creating the singleton makes
 * it persist across scenes, builds the environment with a loader for required modules, and fills a
 * stack with every identifier from 1 to MaxIDNum. AddBev pops one identifier per component and
 * RemoveBev pushes it back. Update ticks the environment about once a second. On destroy the
 * environment is dropped only if every identifier is back in the pool; otherwise the number still
 * out is recorded and counted down as components release themselves.
 */
using UnityEngine;
using XLua;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.IO;
namespace obterix
{
    public class VLuaMgr : VUnityInstance<VLuaMgr>
    {
        /// <summary>
        /// Scripts are always read from the persistent data folder; this property never returns the
        /// editor path.
        /// </summary>
        public static string ScriptRootPath { get { return ScriptRootPath_Persistent; } }

        public static string ScriptRootPath_Editor
        {
            get
            {
                return string.Format("{0}/{1}", LocalDBMgr.LocalDBPath, "LuaScripts");
            }
        }
        public static string ScriptRootPath_Persistent
        {
            get
            {
                return Application.persistentDataPath + "/" + "LuaScripts";
            }
        }

        /// <summary>
        /// luaEnv__ and less__ are static so they outlive the manager while components still hold
        /// identifiers.
        /// </summary>
        public static LuaEnv luaEnv__ = null;
        public static int less__ = 0;
        private LuaEnv luaEnv_;

        protected override void _OnCreate()
        {
            Debug.Log("VLuaMgr::_OnCreate");
            // The base Awake has already stored the instance before this hook runs, so reading
            // Instance here creates no second object.
            VLuaMgr.Instance.DontDestroyOnLoad();
            Init();
        }
        protected override void _OnDestroy()
        {
            Debug.LogError("VLuaMgr::_OnDestroy");
            if (!TryClear())
            {
                InitDelayClear();
            }
        }
        public static void InitDelayClear()
        {
            luaEnv__ = Instance.luaEnv_;
            // This is the number of identifiers still out: with 3 components registered the pool
            // holds 99997, so less__ becomes 3.
            less__ = MaxIDNum- Instance.bevIDPool_.Count;
        }
        public static void DelayRemoveBev()
        {
            // Each component released after the manager is gone calls this once; when the count
            // reaches zero the static environment reference is dropped.
            less__--;
            if(less__ <= 0)
            {
                try
                {
                    if (luaEnv__ != null)
                    {
                        Debug.LogError("luaEnv_.Dispose(); - Delay");
                        luaEnv__ = null;
                    }
                }
                catch(Exception e)
                {
                    Debug.LogWarning(e.Message + "\n" + e.StackTrace);
                    luaEnv__ = null;
                }
                finally
                {
                    luaEnv__ = null;
                }
            }

        }
        public void Init()
        {
            luaEnv_ = new LuaEnv();
            luaEnv_.AddLoader(CustomLoader);

            InitBevs();
        }
        public bool TryClear()
        {
            // A full pool means no component currently holds an identifier.
            if (bevIDPool_.Count == MaxIDNum)
            {
                try
                {
                    if (luaEnv_ != null)
                    {
                        ClearBevs();
                        Debug.LogError("luaEnv_.Dispose();");
                        luaEnv_ = null;
                        luaEnv__ = null;

                        return true;
                    }
                }
                catch (Exception e)
                {
                    Debug.LogWarning(e.Message + "\n" + e.StackTrace);
                    luaEnv_ = null;
                    luaEnv__ = null;
                }
                finally
                {
                    luaEnv_ = null;
                    luaEnv__ = null;
                }
            }

            return false;
        }
        /// <summary>
        /// Resolves a required module name to a .lua file under the root folder and decodes it if
        /// VEncry recognises it; null means this loader has no such file.
        /// </summary>
        public byte[] CustomLoader(ref string filename)
        {
            string path = string.Format("{0}/{1}.lua", ScriptRootPath, filename);
            if (File.Exists(path))
            {
                var fileData = File.ReadAllBytes(path);
                int key = 89757;
                if (VEncry.IsEncry(fileData, key))
                {
                    fileData = VEncry._Decry(fileData, key);
                }

                return fileData;
            }

            return null;
        }

        public LuaEnv Env { get { return luaEnv_; } }
        float lastGCTime_;
        const float GCInterval__ = 1;//1 second 

        private void Update()
        {
            // Tick is throttled so it runs at most once per GCInterval__ seconds instead of every
            // frame.
            if (luaEnv_ != null && Time.time - lastGCTime_ > GCInterval__)
            {
                luaEnv_.Tick();
                lastGCTime_ = Time.time;
            }
        }

        #region Handle Instance
        Stack<int> bevIDPool_;
        Dictionary<int, VLuaBehaviour> bevs_;

        public const int MaxIDNum = 100000;
        private void InitBevs()
        {
            bevIDPool_ = new Stack<int>();
            // IDs are pushed from 1 upward, so the first pops return MaxIDNum, then 99999, and so
            // on.
            for (int i = 1; i <= MaxIDNum; i++)
            {
                bevIDPool_.Push(i);
            }
            bevs_ = new Dictionary<int, VLuaBehaviour>();
        }
        private void ClearBevs()
        {
            if (bevs_.Count > 0)
            {
                // The values are copied first because ClearBev calls back into RemoveBev, which
                // removes entries from bevs_.
                VLuaBehaviour[] allbehs = bevs_.Values.ToArray<VLuaBehaviour>();
                for (int i = 0, cnt = allbehs.Length; i < cnt; i++)
                {
                    VLuaBehaviour bev_ = allbehs[i];
                    // Unity's null comparison also skips components whose objects were already
                    // destroyed.
                    if (bev_ != null && bev_.gameObject != null)
                    {
                        bev_.ClearBev();
                    }
                }
                bevs_.Clear();
            }
        }

        public bool AddBev(VLuaBehaviour bev)
        {
            // A component that already holds an ID, or that arrives when the pool is empty, is
            // left unregistered.
            if (bev.ID == -1)
            {
                if (bevIDPool_.Count > 0)
                {
                    int id = bevIDPool_.Pop();
                    // The ID is stored before InitBev so that InitBev's own ID check does not
                    // register the component a second time.
                    bevs_.Add(id, bev);
                    bev.ID = id;
                    bev.InitBev();
                }
            }

            return false;
        }
        public void RemoveBev(VLuaBehaviour bev)
        {
            int id = bev.ID;
            if (bev.ID != -1)
            {
                // Only an ID that is actually in the registry goes back to the pool, so the same
                // ID is never pushed twice.
                if (bevs_.Remove(id))
                {
                    bevIDPool_.Push(id);
                    bev.Clear();
                }
            }
        }

        #endregion
    }
}
