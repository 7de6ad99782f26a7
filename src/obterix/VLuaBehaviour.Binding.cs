/*
 * Binds a script file to a scene object and forwards Unity callbacks to it. The component takes an
 * identifier from the script manager and builds a private table whose missing keys fall back to
 * the environment's globals. It fills that table with itself and the references configured in the
 * inspector, runs the file inside it, and then calls the lifecycle functions the script defined.
 * Pointer and physics handler components on the same object are wired to the same table. On
 * destroy the identifier goes back to the manager, which then releases the table and handlers
 * through Clear.
 */
using System;
using XLua;
using UnityEngine;
using System.Text;
using System.IO;

namespace obterix
{
    /// <summary>
    /// Name and value pair set in the inspector; the name becomes a key in the script's table that
    /// holds the value.
    /// </summary>
    [Serializable]
    public class Injection
    {
        public string name;
        public GameObject value;
    }
    [Serializable]
    public class Injection_mono
    {
        public string name;
        public MonoBehaviour value;
    }
    [Serializable]
    public class Injection_string
    {
        public string name;
        public string value;
    }
    [Serializable]
    public class Injection_object
    {
        public string name;
        public UnityEngine.Object value;
    }
    [LuaCallCSharp]
    public partial class VLuaBehaviour : MonoBehaviour
    {
        public string luaScript;

        public Injection[] injections;
        public Injection_mono[] monoInjections;
        public Injection_string[] stringInjections;
        public Injection_object[] objectInjections;
        //是否自动添加到lua的生命周期管理
        public bool isAutoLoad_;
        Action luaAwake_;
        Action luaStart_;
        Action luaOnEnable_;
        Action luaOnDisable_;
        Action luaUpdate_;
        Action luaOnDestroy_;

        LuaTable luaBev_;
        public LuaTable bev { get { return luaBev_; } }

        VLuaUIHandler uiHandler_;
        VLuaPhysicsHandler phsicsHandler_;
        /// <summary>
        /// -1 means no identifier is held; the manager assigns one from its pool and Clear sets it
        /// back to -1.
        /// </summary>
        public int ID { get { return id_; } 
            set { id_ = value; } }
        string LoadPath
        {
            get
            {
                // The path joins the manager's root folder and luaScript, so luaScript must
                // include its own extension.
                return string.Format("{0}/{1}", VLuaMgr.ScriptRootPath, luaScript);
            }
        }
        private void Awake()
        {
            // With auto load, AddBev assigns an identifier and runs InitBev, which sets luaAwake_,
            // so the check below already sees the script's Awake in this same call.
            if (isAutoLoad_ && ID == -1)
            {
                VLuaMgr.Instance.AddBev(this);
            }
            if (luaAwake_ != null)
            {
                luaAwake_();
            }
        }
        int id_ = -1;
        bool hasInit_ = false;
        public void InitBev()
        {
            // When called directly, AddBev stores the ID and calls back into InitBev, which does
            // the set-up; this outer call then stops at the hasInit_ check.
            if(ID == -1)
            {
                VLuaMgr.Instance.AddBev(this);
            }
            if(hasInit_)
            {
                return;
            }
            hasInit_ = true;
            LuaEnv env = VLuaMgr.Instance.Env;

            luaBev_ = env.NewTable();
            //get metatable
            LuaTable meta = env.NewTable();
            // Reads of names the script does not define fall through to the global table, while
            // the script's own assignments land in luaBev_, so each script's top-level variables
            // stay separate.
            meta.Set("__index", env.Global);
            luaBev_.SetMetaTable(meta);
            // The metatable stays attached to luaBev_; only this C# handle to it is released.
            meta.Dispose();

            // this gives the script the component, and self gives it its own table.
            luaBev_.Set("this", this);
            luaBev_.Set("self", luaBev_);
            // References are set before the file runs so its top-level code can use them; the
            // arrays are applied in order, and a later entry with the same name overwrites an
            // earlier one.
            if (injections != null && injections.Length > 0)
            {
                foreach (var injection in injections)
                {
                    luaBev_.Set(injection.name, injection.value);
                }
            }
            if (monoInjections != null && monoInjections.Length > 0)
            {
                foreach (var injection in monoInjections)
                {
                    luaBev_.Set(injection.name, injection.value);
                }
            }
            if (stringInjections != null && stringInjections.Length > 0)
            {
                foreach (var injection in stringInjections)
                {
                    luaBev_.Set(injection.name, injection.value);
                }
            }
            if (objectInjections != null && objectInjections.Length > 0)
            {
                foreach (var injection in objectInjections)
                {
                    luaBev_.Set(injection.name, injection.value);
                }
            }

            // ReadAllBytes throws if the file is missing; hasInit_ is already true by then, so
            // later calls to InitBev return early.
            var fileData = File.ReadAllBytes(LoadPath);
            int key = 89757;
            // Data that VEncry reports as encrypted with this key is decoded first; any other data
            // is used as read.
            if (VEncry.IsEncry(fileData, key))
            {
                fileData = VEncry._Decry(fileData, key);
            }
            string luaScriptStr = Encoding.UTF8.GetString(fileData);

            // The chunk runs with luaBev_ as its environment, and luaScript is used as the chunk
            // name in error messages.
            env.DoString(luaScriptStr, luaScript, luaBev_);

            // A function the script does not define comes back null, so the matching Unity
            // callback does nothing.
            luaAwake_ = luaBev_.Get<Action>("Awake");
            luaBev_.Get("Start", out luaStart_);
            luaBev_.Get("OnEnable", out luaOnEnable_);
            luaBev_.Get("OnDisable", out luaOnDisable_);
            luaBev_.Get("Update", out luaUpdate_);
            luaBev_.Get("OnDestroy", out luaOnDestroy_);

            // The handlers are looked up only on this object and only once, so a handler added
            // later is not wired.
            uiHandler_ = transform.GetComponent<VLuaUIHandler>();
            if (uiHandler_ != null)
            {
                uiHandler_.Init(luaBev_);
            }
            phsicsHandler_ = transform.GetComponent<VLuaPhysicsHandler>();
            if (phsicsHandler_ != null)
            {
                phsicsHandler_.Init(luaBev_);
            }
        }
        /// <summary>
        /// The manager calls this after it has returned the ID to its pool; it drops the callbacks,
        /// releases the table and clears the inspector references.
        /// </summary>
        public void Clear()
        {
            id_ = -1;
            luaOnDestroy_ = null;
            luaUpdate_ = null;
            luaOnDisable_ = null;
            luaOnEnable_ = null;
            luaStart_ = null;
            luaAwake_ = null;
            if (luaBev_ != null)
            {
                luaBev_.Dispose();
                luaBev_ = null;
            }

            injections = null;
            monoInjections = null;
            stringInjections = null;
            objectInjections = null;
            
            if (uiHandler_ != null)
            {
                uiHandler_.Clear();
                uiHandler_ = null;
            }
        }
        private void Start()
        {
            if (luaStart_ != null)
            {
                luaStart_();
            }
        }
        private void OnEnable()
        {
            if (luaOnEnable_ != null)
            {
                luaOnEnable_();
            }
        }
        private void OnDisable()
        {
            if (luaOnDisable_ != null)
            {
                luaOnDisable_();
            }
        }
        private void Update()
        {
            if (luaUpdate_ != null)
            {
                luaUpdate_();
            }
        }

        private void OnDestroy()
        {
            Debug.Log("VLuaBehaviour::OnDestroy "+luaScript);
            if (luaOnDestroy_ != null)
            {
                luaOnDestroy_();
            }
            // The script's OnDestroy runs first, while its table is still alive, and only then is
            // the table released.
            ClearBev();
        }

        public void ClearBev()
        {
            Debug.Log("ClearBev - " + luaScript);
            // Only components holding an ID are registered; if the manager is already gone, the
            // component clears itself and counts down the manager's pending counter instead.
            if (ID != -1 )
            {
                if(VLuaMgr.HasInstance)
                {
                    VLuaMgr.Instance.RemoveBev(this);
                }
                else
                {
                    Clear();
                    VLuaMgr.DelayRemoveBev();
                }
            }
        }
    }
}
