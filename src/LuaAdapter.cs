/*
 * Runs one Lua script inside its own environment table and acts as that script's bridge to Unity.
 * The script text is downloaded through ResDownLoad and executed with this component exposed as
 * adapter. Asset bundles load through loaders from abFactory, and the loaders that finish are kept
 * for later instantiation. Objects spawned by InstantiateGO get a RootLife that reports their
 * destruction. Once destructions catch up with instantiations, the component destroys itself,
 * releasing the kept bundles and the environment. The other public methods are helpers for the
 * script: transforms, UI text, tweens and coroutine-driven camera flights.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XLua;
using DG.Tweening;
using UnityEngine.UI;
using System.IO;
using System.Threading.Tasks;
using System.Linq;
using LitJson;

public class LuaAdapter : MonoBehaviour
{
    /// <summary>
    /// One virtual machine is shared by every adapter, and scripts are kept apart only by each
    /// adapter's scriptEnv table.
    /// </summary>
    internal static LuaEnv luaEnv = new LuaEnv(); //lua虚拟机

    public string ScriptName;//脚本名称
    public string KeyName; //知识点key
    public List<string> abUriList = new List<string>();
    public GameObject rootGo;//虚拟挂载父节点对象
    public string hotServerHead;//热更新服务器ip地址,Uri地址
    [HideInInspector]
    public AbFactory abFactory;//加载器工厂，允许创建网络和本地ab包加载器

    //不要手动赋值
    #region 必须 委托函数赋值
    public Func<string, float> delegateDownloadTime;
    /// <summary>
    /// Receives every value passed to LoadAssetProgress, and subscribers are attached through
    /// LuaManager.LuaEvent.
    /// </summary>
    public Action<float> delegateLoadAssetProgress;
    #endregion
    /// <summary>
    /// Holds only loaders whose bundle finished loading. InstantiateGO searches them in order, and
    /// OnDestroy releases them.
    /// </summary>
    private List<IAbLoader> abLoaders = new List<IAbLoader>();
    private LuaTable scriptEnv;//脚本lua环境
    private string luaUri;//lua脚本的uri

    /// <summary>
    /// Raised once per instantiated object and compared with countDestroy in OnRootDestroy to
    /// decide when this component removes itself.
    /// </summary>
    private int countInitial;
    private int countDestroy;
    /// <summary>
    /// Runs when OnRootDestroy destroys this component or when its GameObject goes away. It nulls
    /// the environment afterwards, so a later DoLuaFromString would build a fresh table.
    /// </summary>
    private void OnDestroy()
    {
        if (abLoaders != null)
        {
            foreach (IAbLoader loader in abLoaders)
            {
                loader.ReleaseAssetBundle();
            }
        }
        if (scriptEnv != null)
        {
            scriptEnv.Dispose();
            scriptEnv = null;
        }
    }

    public LuaTable GetScriptEnv()
    {
        return scriptEnv;
    }

    public void DoLuaFromString(string luaStr, string name = null)
    {
        // The environment is built once per adapter, so later strings run in the same table and
        // see what earlier ones defined.
        if(scriptEnv == null)
        {
            scriptEnv = luaEnv.NewTable();
            // 测试只需，将不再需要的全局变量放到这个table里，然后为这个table设置元表。
            LuaTable meta = luaEnv.NewTable();
            // Names missing from the table are read from the shared globals, while the script's
            // own assignments stay in scriptEnv.
            meta.Set("__index", luaEnv.Global);
            scriptEnv.SetMetaTable(meta);
            // Only the C# handle to the metatable is released here; the table stays attached to
            // scriptEnv.
            meta.Dispose();
            // Lets the script reach this component through the name adapter.
            scriptEnv.Set("adapter", this);
        }
        luaEnv.DoString(luaStr,name,scriptEnv);
    }

    //  加载lua脚本
    public void DoLuaFromUri(string uri,Action callback)
    {
        luaUri = uri;
        // The load is started but not awaited. A failure is only logged, and the callback is then
        // never called.
        LoadLua(uri,callback).ContinueWith(t => Debug.LogException(t.Exception), TaskContinuationOptions.OnlyOnFaulted);
    }
    async Task LoadLua(string uri,Action callback)
    {
        ResDownLoad.DownLoader downloader = ResDownLoad.instance.Prepare<string>(uri);
        await downloader.DownLoad();
        string lua = downloader.GetObject<string>();
        // ScriptName is the last path segment, so a/b/intro.lua gives intro.lua, and it also
        // serves as the chunk name in Lua error messages.
        ScriptName = GetFileName(uri);
        DoLuaFromString(lua,ScriptName);
        if(callback != null)
        {
            callback();
        }
    }

    //  加载ab包
    public void LoadABFromUri(string uri, Action<ProgressLoad> callback)
    {
        IAbLoader loader = abFactory.CreateLoader();
        ProgressLoad ps = new ProgressLoad();
        // Progress values below zero are dropped without reaching the callback, and the same
        // ProgressLoad instance is reused for every report.
        StartCoroutine( loader.LoadFromUri(uri, (AbLoaderProgress<AssetBundle> obj)=> {
            if(obj.progress >= 0f)
            {
                // A loader is kept only when it reports completion with a non-null bundle, so
                // failed loads are never searched or released by this component.
                if(obj.progress == 1f && obj.obj != null)
                {
                    abLoaders.Add(obj.abLoader);
                    ps.progress = obj.progress;
                }
                ps.progress = obj.progress;
                callback(ps);
            }
        }));
    }

    public GameObject GetRootGo()
    {
        return rootGo;
    }

    void InitialLua() 
    {
        if(scriptEnv == null)
        {
            return;
        }
        // Looks up Start in the script environment, or in the globals behind it, and calls it with
        // this adapter.
        scriptEnv.Get("Start",out Action<LuaAdapter> Start);
        Start(this);
    }

    //  在luaadapter对应得加载依赖项ab包中加载name对象
    public void InstantiateGO(string name, GameObject parent, Action<GameObject> callback) 
    {
        // Only the first loader whose bundle contains name is used. If none does, the callback
        // receives null synchronously.
        bool flag = false;
        foreach (IAbLoader loader in abLoaders)
        {
            if (loader.Contains(name))
            {
                GameObject go;
                StartCoroutine(loader.LoadAssetAsync<GameObject>(name, (AbLoaderProgress<UnityEngine.Object> obj) =>
                {
                    // Progress between 0 and 1 is ignored, and a negative value reports failure
                    // with null.
                    if (obj.progress == 1f && obj.obj != null)
                    {
                        if(parent != null)
                        {
                            go = GameObject.Instantiate(obj.obj, parent.transform) as GameObject;
                        }
                        else
                        {
                            go = GameObject.Instantiate(obj.obj) as GameObject;
                        }
                        go.name = obj.obj.name;
                        // The caller gets the object before RootLife is attached, so the lifecycle
                        // hook exists only after the callback returns.
                        callback(go);
                        //给父节点加生命周期组件
                        go.AddComponent<RootLife>().SetAdapter(this);
                        // Each spawned object raises the count that OnRootDestroy must reach
                        // before the adapter destroys itself.
                        countInitial++;
                    }
                    else if (obj.progress < 0)
                    {
                        callback(null);
                    }
                }));
                flag = true;
                break;
            }
        }
        if (flag == false)
        {
            callback(null);
        }
    }

    //  加载依赖项中的所有GameObject
    public void InstantiateAllGameObject(GameObject parent, Action<ProgressLoad> callback) 
    {
        ProgressLoad ps = new ProgressLoad();
        ps.goList = new List<GameObject>();
        // Counts the loaders still outstanding. Each one reporting progress 1 decrements it, and
        // the callback fires once, when it reaches zero.
        int jishu = abLoaders.Count;
        if (jishu == 0)
        {
            // With no kept loaders the result is reported at once with an empty list.
            ps.progress = 1f;
            callback(ps);
            return;
        }
        foreach (IAbLoader loader in abLoaders)
        {
            GameObject newGo;
            StartCoroutine(loader.LoadAllAssetAsync<GameObject>(this.name, (AbLoaderProgress<UnityEngine.Object[]> obj) =>
            {
                if (obj.progress == 1f)
                {
                    foreach (UnityEngine.Object go in obj.obj)
                    {
                        if (parent != null)
                        {
                            newGo = GameObject.Instantiate(go, parent.transform) as GameObject;
                        }
                        else
                        {
                            newGo = GameObject.Instantiate(go) as GameObject;
                        }
                        newGo.name = go.name;
                        ps.goList.Add(newGo);
                        countInitial++;
                    }
                    if(--jishu == 0)
                    {
                        ps.progress = 1f;
                        callback(ps);
                    }
                }
            }));
        }
    }

    //==================================ab包的加载器可用函数，设为全局变量，可让lua脚本以访问一维数组的形式访问
    //  获取AB包路径
    public string GetAssetStreamingPath()
    {
       return Application.streamingAssetsPath;
    }
    //  获取热更新服务器ip
    public string GetHotServerHead()
    {
        return hotServerHead;
    }
    //  返回所需AB包加载列表
    public List<string> GetAbUriList()
    {
        return abUriList;
    }
    //  获取整个场景所需要的ab包字节数
    public float TotalPackageSize(string url) 
    {
        return TotalDownloadSize(url);
    }

    public void LoadAssetProgress(float progress) 
    {
        // Only a report of exactly 1 starts the asynchronous XML save, and this happens before
        // subscribers are notified.
        if(progress == 1f)
        {
            //安全存储xml数据
            XmlFileDB.instance.WriteXmlAsync();
        }
        if (delegateLoadAssetProgress != null)
        {
            delegateLoadAssetProgress(progress);
        }
    }
    //==========================================

    public string GetPlatform()
    {
        return Application.platform.ToString();
    }

    public void Test()
    {
        // Calls the script's Start and TestLog functions directly, so both must be defined in the
        // environment or the globals.
        scriptEnv.Get("Start", out Action<LuaAdapter> Start);
        Start(this);
        LuaFunction TestLog = scriptEnv.Get<LuaFunction>("TestLog");
        TestLog.Call();
    }

    public void TestPrint(GameObject go)
    {
        Debug.Log("LuaAdapter Test: " + go);
        go.transform.DOMove(new Vector3(0f, 0.0064f, 0.1798f), 5f);
        go.transform.DOLookAt(new Vector3(0f, 0.0064f, 1f), 5f);
    }

    
    public Component GC(GameObject go, Type type)
    {
        return go.GetComponent(type);
    }
    /// <summary>
    /// Returns the text after the last slash. Without a slash the index becomes 0 and the whole uri
    /// is returned.
    /// </summary>
    static string GetFileName(string uri)
    {
        int i = uri.LastIndexOf("/")+1;
       return uri.Substring(i);
    }

    public GameObject FindGO(GameObject parent,string findStr)
    {
        return Find(parent, findStr);
    }

    public void SetCameraViewportRect(GameObject cameraObj,float x,float y,float width,float height)
    {
        if (cameraObj != null)
        {
            Camera cam = cameraObj.GetComponent<Camera>();
            // Rect values are normalized viewport coordinates, running from 0 to 1 across the
            // screen.
            cam.rect = new Rect(x, y, width, height);
        }
    }

    public void SetPosition(GameObject go,float x, float y, float z) 
    {
        go.transform.position = new Vector3(x, y, z);
    }
    public void SetRotation(GameObject go,float x, float y, float z)
    {
        go.transform.rotation = Quaternion.Euler(x, y, z);
    }
    public void SetScale(GameObject go,float x, float y, float z) 
    {
        go.transform.localScale = new Vector3(x, y, z);
    }

    public Vector3 AddVector3(GameObject obj,Vector3 a,Vector3 b) 
    {
        obj.transform.position = a + b;
        return obj.transform.position;
    }
    //AddListener
    public void AddButtonClickListener(GameObject go,UnityEngine.Events.UnityAction call)
    {
        // go must carry a Button, and each call adds another listener rather than replacing
        // earlier ones.
        go.GetComponent<Button>().onClick.AddListener(call);
    }
    public Dictionary<string, string> NewDictionary()
    {
        return new Dictionary<string, string>() { };
    }
    public string GetScriptName()
    {
        // Strips the extension and lowercases, so Intro.lua gives intro. A name without a dot
        // makes the index -1, and Substring throws.
        int i = ScriptName.LastIndexOf(".");
        return ScriptName.Substring(0, i).ToLower();
    }

    public string GetKeyName()
    {
        return KeyName;
    }
    //================UI操作函数

    public void SetTextContent(GameObject go,string text)
    {
        // Objects without a UI Text component are left unchanged.
        Text t = go.GetComponent<Text>();
        if(t != null)
        {
            t.text = text;
        }  
    }
    //==================常用动画过程================================
    public void DOMove(GameObject go, float time, float posx, float posy, float posz,Action callback)
    {
        Vector3 vector3 = new Vector3(posx, posy, posz);
        Debug.Log("DOMove:"+ vector3);
        // A single Yoyo loop plays the move once, and the callback is optional.
        go.transform.DOMove(vector3, time).SetLoops(1, LoopType.Yoyo).OnComplete(()=> {
            if (callback != null)
            {
                callback();
            }
        }).SetAutoKill();
    }
    /// <summary>
    /// 飞行并且注视一个点
    /// </summary>
    /// <param name="go">动画对象</param>
    /// <param name="time">时间</param>
    /// <param name="posx"></param>
    /// <param name="posy"></param>
    /// <param name="posz"></param>
    /// <param name="watchx">注视点</param>
    /// <param name="watchy">注视点</param>
    /// <param name="watchz">注视点</param>
    /// <param name="callback"></param>
    public void DOFly(GameObject go, float time, float posx, float posy, float posz,float watchx,float watchy,float watchz, Action callback)
    {
        Vector3 pos = new Vector3(posx, posy, posz);
        Vector3 watchPos = new Vector3(watchx, watchy, watchz);
        Tween t = go.transform.DOMove(pos, time);
        // The tween moves the object while the coroutine turns it toward watchPos.
        StartCoroutine(FlyWatchTask(t, go, watchPos, time,callback));

    }
    IEnumerator FlyWatchTask(Tween tween, GameObject go, Vector3 watchPos, float time, Action callback)
    {
        float countTime = 0;
        float addTime = 0;
        Quaternion quaternion = new Quaternion();
        Transform tObj = go.transform;
        do
        {
            yield return null;
            addTime += Time.deltaTime;
            // The look direction is recomputed each frame from the current position, so it follows
            // the moving object.
            quaternion = Quaternion.LookRotation(watchPos - tObj.position);
            // The blend factor grows with elapsed time and Slerp starts from the current rotation,
            // so the turn eases in and reaches the target once addTime reaches time.
            tObj.rotation = Quaternion.Slerp(tObj.rotation, quaternion, addTime / time);
            countTime += Time.deltaTime;
        } while (countTime <= time && (tween.IsPlaying() || tObj.rotation != quaternion));
        
        tween.SetAutoKill();
        // callback is called without a null check, so callers must pass one.
        callback();
    }
    //直线飞向一个点（直线飞向，看向一个点）
    public void DOFlyToTaget(GameObject go, float time, GameObject taget,GameObject watch, Action callback)
    {
        StartCoroutine(FlyWatchTask2(go, time, taget,watch, callback));
    }
    IEnumerator FlyWatchTask2(GameObject go, float time, GameObject taget, GameObject watch, Action callback)
    {
        float countTime = 0;
        float addTime = 0;
        Vector3 basePos = go.transform.position;
        Quaternion baseQuaternion = go.transform.rotation;
        Vector3 watchPos = watch.transform.position;
        Quaternion quaternion = new Quaternion();
        Transform tObj = go.transform;
        do
        {
            yield return null;
            addTime += Time.deltaTime;
            // Interpolates toward the target's current position each frame, so a moving target is
            // followed.
            tObj.position = Vector3.Lerp(basePos, taget.transform.position, addTime / (time * 1f));
            quaternion = Quaternion.LookRotation(watch.transform.position - go.transform.position);
            //计算插值系数t
            var t = Mathf.Clamp(addTime / (time * 1f), 0, 1);
            //计算S曲线插值系数
            var elapsedS = Mathf.Lerp(-6, 10, t);
            //计算结果插值系数
            //注意纠正顶点问题
            float result;
            // The logistic value never reaches 0 or 1 (about 0.0025 at -6 and just under 1 at 10),
            // so the ends are pinned to let the final frame land on the look rotation.
            if (t == 0)
            {
                result = 0;
            }
            else if (t == 1)
            {
                result = 1;
            }
            else
            {
                result = 1 / (1 + Mathf.Exp(-elapsedS));
            }
            //球面插值
            tObj.rotation = Quaternion.Slerp(go.transform.rotation, quaternion, result);
            countTime += Time.deltaTime;
        } while (countTime <= time && (tObj.position != taget.transform.position || tObj.rotation != quaternion));
       
        callback();
    }
    public void DOFly_TTF(GameObject go, float time, GameObject taget, GameObject watch,float tagetFov, Action callback)
    {
        StartCoroutine(FlyWatchTask3(go, time, taget, watch,tagetFov, callback));
    }
    IEnumerator FlyWatchTask3(GameObject go, float time, GameObject taget, GameObject watch, float tagetFov, Action callback)
    {
        // go must carry a Camera, because its field of view is rewritten every frame.
        Camera camera = go.GetComponent<Camera>();
        float countTime = 0;
        float addTime = 0;
        float baseFov = camera.fieldOfView;
        float distence = Vector3.Distance(go.transform.position, watch.transform.position);
        float tagetDistence = Vector3.Distance(taget.transform.position, watch.transform.position);

        // Visible width at the watch point is 2 * distance * tan(fov / 2). For example, distance
        // 10 at 60 degrees gives about 11.55.
        float baseViewWide = 2 * Vector3.Distance(go.transform.position, watch.transform.position) * Mathf.Tan(0.5f * Mathf.Deg2Rad * camera.fieldOfView);
        float tagetViewWide = 2 * Vector3.Distance(taget.transform.position, watch.transform.position) * Mathf.Tan(0.5f * Mathf.Deg2Rad * tagetFov);

        Vector3 basePos = go.transform.position;
        Quaternion baseQuaternion = go.transform.rotation;
        Vector3 watchPos = watch.transform.position;
        Quaternion quaternion = new Quaternion();
        Transform tObj = go.transform;
        do
        {
            yield return null;
            addTime += Time.deltaTime;
            // Vector3.Slerp interpolates direction and length about the world origin, so the
            // camera travels along an arc rather than a straight line.
            tObj.position = Vector3.Slerp(basePos, taget.transform.position, addTime / (time * 1f));
            quaternion = Quaternion.LookRotation(watch.transform.position - go.transform.position);
            float newViewWide=0f;
            //计算插值系数t
            var t = Mathf.Clamp(addTime / (time * 1f), 0, 1);
            //计算S曲线插值系数
            var elapsedS = Mathf.Lerp(-6, 10, t);
            //计算结果插值系数
            //注意纠正顶点问题
            float result;
            if (t == 0)
            {
                result = 0;
            }
            else if (t == 1)
            {
                result = 1;
            }
            else
            {
                result = 1 / (1 + Mathf.Exp(-elapsedS));
            }
              tObj.rotation = Quaternion.Lerp(go.transform.rotation, quaternion, result);
                //前后视野宽差距设置摄像机FOV值
                newViewWide = Mathf.Lerp(baseViewWide, tagetViewWide, t);
                float newdistence = Vector3.Distance(go.transform.position, watch.transform.position);
                float newFov = (2 * Mathf.Rad2Deg) * Mathf.Atan(newViewWide / (2 * newdistence));
                camera.fieldOfView = newFov;
                countTime += Time.deltaTime;
        } while (countTime <= time && (tObj.position != taget.transform.position || tObj.rotation != quaternion));

        callback();
    }
    public void DOFovTo(GameObject go,float time,float taget, Action callback)
    {
        Camera camera = go.GetComponent<Camera>();
        StartCoroutine(FovTask(camera,time, taget, callback));
    }
    IEnumerator FovTask(Camera camera, float time, float taget, Action callback)
    {
        float addTime = 0;
        do
        {
            yield return null;
            addTime += Time.deltaTime;
            // SmoothStep returns exactly taget once addTime reaches time, which satisfies the
            // equality loop. Before that, each step eases from the current value.
            camera.fieldOfView = Mathf.SmoothStep(camera.fieldOfView, taget, addTime / time);
        } while (camera.fieldOfView != taget);

        if (callback != null)
        {
            callback();
        }
    }
    public void DORotate(GameObject go, float time, float anglex,float angley,float anglez, Action callback)
    {
        Vector3 vector3 = new Vector3(anglex, angley, anglez);
        Debug.Log("angle:" + vector3);
        go.transform.DORotate(vector3, time).OnComplete(()=> {
            if (callback != null)
            {
                callback();
            }
        }).SetAutoKill();
    }
    public void DOLookAt(GameObject go, float time, float posx, float posy, float posz, Action callback)
    {
        Vector3 vector3 = new Vector3(posx, posy, posz);
        Debug.Log("DOLookAt:" + vector3);
        go.transform.DOLookAt(vector3, time).OnComplete(() => {
            if (callback != null)
            {
                callback();
            }
        }).SetAutoKill();
    }
    /// <summary>
    /// 加载脚本之中的加载的GameObject是否全部销毁
    /// </summary>
    public void OnRootDestroy()
    {
        countDestroy++;
        // Destroying this component triggers OnDestroy, which releases the kept bundles and the
        // script environment.
        if (countInitial <= countDestroy)
        {
            Destroy(this);
        }
    }
    /// <summary>
    /// 查找函数 ，传递一个节点名称：传入父节点
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="findStr"></param>
    /// <returns></returns>
    public static GameObject Find(GameObject parent, string findStr)
    {
        // Walks a slash-separated path one level at a time. A/B/C finds direct child A, then B
        // under it, then C, and at each level the first child with that exact name wins.
        Transform tParent = parent.transform;
        int startCharIndex = 0;
        int findCharIndex = 0;
        while (findCharIndex < findStr.Length)
        {
            findCharIndex = findStr.IndexOf('/', findCharIndex);
            if (findCharIndex == -1)
                findCharIndex = findStr.Length;
            string targetName = findStr.Substring(startCharIndex, findCharIndex - startCharIndex);
            findCharIndex++;
            startCharIndex = findCharIndex;
            bool finded = false;
            foreach (Transform child in tParent)
            {
                if (child.name.Equals(targetName))
                {
                    tParent = child;
                    finded = true;
                    break;
                }
            }
            // A missing segment makes the whole lookup return null.
            if (!finded)
            {
                tParent = null;
                break;
            }
        }

        // An empty path skips the loop and returns parent itself.
        return tParent ? tParent.gameObject : null;
    }

    //获取文件大小
    public static long TotalDownloadSize(string url)
    {
        long retVal = 0;
        try
        {
            // Only http, https and file urls are queried, and any other form or any exception
            // yields 0.
            if (url.StartsWith(@"http://") || url.StartsWith(@"https://"))
            {
                // GetResponse is synchronous and blocks the calling thread until the response
                // arrives.
                System.Net.WebRequest req = System.Net.WebRequest.Create(url);
                System.Net.WebResponse response = req.GetResponse();
                retVal = response.ContentLength;
                response.Close();
            }
            else if (url.StartsWith(@"file://"))
            {
                System.Net.WebRequest req = System.Net.WebRequest.Create(url);
                System.Net.WebResponse response = req.GetResponse();
                retVal = response.ContentLength;
                response.Close();
            }
        }
        catch
        {
            Debug.LogError("获取下载文件大小时出现异常: " + url);
        }
        return retVal;
    }

    public void SetAnimationSpeed(Animation anim,string animName,int speed)
    {
        // The speed changes only while the named clip is playing. Otherwise the call does nothing.
        AnimationState state = anim.IsPlaying(animName) ? anim[animName]:null;
        if ( state!= null)
        {
            state.speed = speed;
        }
    }
    /// <summary>
    /// Result object shared across callbacks. Loaders set progress, goList is filled only by
    /// InstantiateAllGameObject, and this class never sets totalTime.
    /// </summary>
    [Serializable]
    [LuaCallCSharp(GenFlag.No)]
    public class ProgressLoad { 
        public float totalTime;
        public float progress;
        public List<GameObject> goList;
    }
}
