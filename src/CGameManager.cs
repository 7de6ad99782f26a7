using System.Collections.Generic;
using UnityEngine;
using LitJson;
using VCEnv;
using System;
using System.Text;
using obterix;
using UnityEngine.SceneManagement;
public class CGameManager : MonoBehaviour
{
    public static CGameManager instance;
    public GameObject m_KnowledgeWidget;
    public CKnowledgeManager m_CKnowledgeManager;


    public string VERSION_NEW = "";
    public JsonData versionInfoData;

    public static string VERSION_NUMBER = "1.0.5";
    public bool IsRegisterPanelPlayAnim { get; set; }
    public string m_CurrKCode = "-1";
    private int currentKid = -1;
    private float clearAssetsCheckTime;
    public bool isH5 = false;
#if UNITY_ANDROID
    private AndroidJavaObject javaObject;
#endif

    [System.Serializable]
    public class BuglyInfo
    {
        public string AppID
        {
            get { return appid_android_; }
        }

        public bool toggle_;
        public string appid_android_;
        public string appid_ios_;
    }

    public BuglyInfo buglyInfo_;

    public bool isScreenOrientation = true;
    public static readonly float FreeDayDelta = 0.0001f;

    private void Awake()
    {
        //Bugly 初始化
        if (buglyInfo_.toggle_)
        {
            BuglyMain.Init(buglyInfo_.AppID);
        }

        if (instance == null)
        {
            instance = this;
        }
        Application.runInBackground = true;
        IsRegisterPanelPlayAnim = false;
        isH5 = true;
#if UNITY_ANDROID
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        UnityEngine.Debug.unityLogger.logEnabled = jo.Call<bool>("isShowLog");
        string nUrl = jo.Call<string>("getHttpBaseUrl");
        jo.Call("GetpersistentDataPath", Application.persistentDataPath);
        if (!string.IsNullOrEmpty(nUrl))
            HttpCode.HttpBaseUrl = nUrl;
#endif
        EventMgr.GetInst().AddEventListener<bool>(EventDefine.StartPrepareFinish, StartPrepareFinish);
    }


    void Start()
    {
        AddEventListener();
    }

    void AddEventListener()
    { 
        EventMgr.GetInst().AddEventListener<int>(EventDefine.Event_APPGotoLogin, APPGotoLogin);
        EventMgr.GetInst().AddEventListener(EventDefine.APP_StartOnline, StartOnline);
        EventMgr.GetInst().AddEventListener(EventDefine.APP_EndOnline, EndOnline);
        EventMgr.GetInst().AddEventListener<int>(EventDefine.Event_OpenKnowledgePointWindow, OpenKnowledgePointWindow);
        EventMgr.GetInst().AddEventListener(EventDefine.Event_ExitKnowledgePointWindow, ExitKnowledgePointWindow);
        EventMgr.GetInst().AddEventListener<int>(EventDefine.Event_LoadingKnowledgePoint, LoadingKnowledgePoint);
        EventMgr.GetInst().AddEventListener<int>(EventDefine.Event_Knowledge_InitSingleProgress, InitKnowledgeLoadingValue);
        EventMgr.GetInst().AddEventListener(EventDefine.Event_Knowledge_ChangeSingleProgress, ChangeKnowledgeLoadingValue);
        EventMgr.GetInst().AddEventListener(EventDefine.Event_Knowledge_LoadError, LoadKnowleagePointError);
        EventMgr.GetInst().AddEventListener(EventDefine.Event_Knowledge_GotoTimeout, KnowledgeABLoadTimeout);
    }

    void RemoveEventListener()
    {
        EventMgr.GetInst().RemoveEventListener<bool>(EventDefine.StartPrepareFinish, StartPrepareFinish);
        EventMgr.GetInst().RemoveEventListener<int>(EventDefine.Event_APPGotoLogin, APPGotoLogin);
        EventMgr.GetInst().RemoveEventListener(EventDefine.APP_StartOnline, StartOnline);
        EventMgr.GetInst().RemoveEventListener(EventDefine.APP_EndOnline, EndOnline);
        EventMgr.GetInst().RemoveEventListener<int>(EventDefine.Event_OpenKnowledgePointWindow, OpenKnowledgePointWindow);
        EventMgr.GetInst().RemoveEventListener(EventDefine.Event_ExitKnowledgePointWindow, ExitKnowledgePointWindow);
        EventMgr.GetInst().RemoveEventListener<int>(EventDefine.Event_LoadingKnowledgePoint, LoadingKnowledgePoint);
        EventMgr.GetInst().RemoveEventListener<int>(EventDefine.Event_Knowledge_InitSingleProgress, InitKnowledgeLoadingValue);
        EventMgr.GetInst().RemoveEventListener(EventDefine.Event_Knowledge_ChangeSingleProgress, ChangeKnowledgeLoadingValue);
        EventMgr.GetInst().RemoveEventListener(EventDefine.Event_Knowledge_LoadError, LoadKnowleagePointError);
        EventMgr.GetInst().RemoveEventListener(EventDefine.Event_Knowledge_GotoTimeout, KnowledgeABLoadTimeout);
    }

    private void StartPrepareFinish(bool isLogin)
    {

        //是否登录
        CUserInfoManager.instance.m_LoginStatus = isLogin;
        if (isLogin == true)
        {
            PostMgr.GetInst().GetInitialize(ResolverInitialize);
        }
        else
        {
            UIMgr.GetInst().PushPanel(PanelPlantformName.HomePanelStr);
        }
    }

    private void ResolverInitialize(JsonData json)
    {
        int code = int.Parse(json.TryParse("code"));
        if (code != 0)
        {
            Debug.LogError("ResolverInitialize Error!");
            //重新发送api请求
            PostMgr.GetInst().GetInitialize(ResolverInitialize);
            return;
        }

        JsonData data = json["data"];
        string gradeId = data.TryParse("GradeId");
        string gradeName = data.TryParse("GradeName");

        CUserInfoManager.instance.m_InitializeInfo = new InitializeInfo();
        if (string.IsNullOrEmpty(gradeId))
        {
            gradeId = "null";
        }
        CUserInfoManager.instance.m_InitializeInfo.m_GradeId = gradeId;
        CUserInfoManager.instance.m_InitializeInfo.m_GradeName = gradeName;
        UIMgr.GetInst().PushPanel(PanelPlantformName.HomePanelStr);
    }

    private void CheckFreeDay()
    {
        if (CUserInfoManager.instance.m_UserInfo.m_FreeDay >= TotalFreeDay())
        {
            CUserInfoManager.instance.m_IsFristFreePanelTipContent = true;
            UIMgr.GetInst().OpenTopOrMidUI("FreeDayTipPanel", UILAYER.TOP);
            UIMgr.GetInst().PushPanel(PanelPlantformName.HomePanelStr);
        }
        else if (CUserInfoManager.instance.m_UserInfo.m_FreeDay <= 0)
        {
            PostMgr.GetInst().UpdateFreeState(ResolverUpdateFreeState);
        }
        else
        {
            UIMgr.GetInst().PushPanel(PanelPlantformName.HomePanelStr);
        }
    }

    private void ResolverUpdateFreeState(JsonData json)
    {
        int code = int.Parse(json.TryParse("code"));
        if (code != 0)
        {
            Debug.LogError("ResolverUpdateFreeState Error!");
            return;
        }
        CUserInfoManager.instance.m_UserInfo.m_IsFree = false;
        CUserInfoManager.instance.m_IsFristFreePanelTipContent = false;
        UIMgr.GetInst().OpenTopOrMidUI("FreeDayTipPanel", UILAYER.TOP);
        UIMgr.GetInst().PushPanel(PanelPlantformName.HomePanelStr);
    }

    private float TotalFreeDay()
    {
        return Mathf.CeilToInt(CUserInfoManager.instance.m_UserInfo.m_FreeDay) - FreeDayDelta;
    }

    private void APPGotoLogin(int index)
    {
        CUserInfoManager.instance.m_CurrSubjectID = 0;
        UIMgr.GetInst().ReleaseAllPanel();
        if (index == 0)
        {
            if (!instance.isH5)
            {
                 UIMgr.GetInst().OpenTopOrMidUI("LoginPlane", UILAYER.MID);
            }
        }
        else
        {
            IsRegisterPanelPlayAnim = true;
            UIMgr.GetInst().OpenTopOrMidUI(PanelPlantformName.RegisterPanelStr, UILAYER.MID);
            IsRegisterPanelPlayAnim = false;
        }
    }

    private void StartOnline()
    {
        PostMgr.GetInst().GetStartOnline(null);
    }

    private void EndOnline()
    {
        PostMgr.GetInst().GetEndOnline(null);
    }

    //指定时间检查清理无用缓存资源
    private void ClearTimeoutAssets()
    {
        clearAssetsCheckTime = -1;
        CABManager.instance.ClearTimeoutLocalAb();
    }
    //传入知识点ID，打开某个知识点
    private void OpenKnowledgePointWindow(int kid)
    {
        VLog.LogError(kid);
        UIMgr.GetInst().SetBgActive(false);
        if (currentKid != -1)
        {
            DebugHelper.LogWarning("OpenKnowledgePointWindow---->异常，已经打开");
            return;
        }
        currentKid = kid;
        EventMgr.GetInst().EventTrigger<int>(EventDefine.Event_LoadingKnowledgePoint, 0);
        UIMgr.GetInst().OpenDontDestroyPanel("LoadingPanel", true);
        PostMgr.GetInst().GetJsonData(kid, ResolverJsonData);
    }
    public static JsonData strJson = null;
    public static string CalHotfixAllURL_FromABRootURL(string abRootURL)
    {
        string rootURL = abRootURL;
        rootURL = rootURL.Substring(0, rootURL.Length - "/AssetBundles".Length);
        var appPlat = Application.platform;

        appPlat = RuntimePlatform.Android;
        appPlat = AppPlatform;
        VLog.LogError("Application.platform - " + appPlat);
        rootURL = string.Format("{0}/{1}/{2}/{3}", rootURL, "Hotfix", LocalDBMgr.ToPlatformStr(appPlat), "vhotfix_all.json");
        return rootURL;
    }
    public static RuntimePlatform AppPlatform
    {
        get
        {
            return RuntimePlatform.Android;
        }
    }
    public static string CalHotfixAllURL_FromLuaRootURL(string luaRootURL)
    {
        string rootURL = luaRootURL;
        rootURL = rootURL.Substring(0, rootURL.Length - "/LuaScripts".Length);
        var appPlat = Application.platform;

        appPlat = RuntimePlatform.Android;
        appPlat = AppPlatform;
        VLog.LogError("Application.platform - " + appPlat);
        rootURL = string.Format("{0}/{1}/{2}/{3}", rootURL, "Hotfix", LocalDBMgr.ToPlatformStr(appPlat), "vhotfix_all.json");
        return rootURL;
    }





    public static string GetHotfixURL(string luaRootURL)
    {
        string rootURL = luaRootURL;
        rootURL = rootURL.Substring(0, rootURL.Length - "/LuaScripts".Length);
        rootURL = string.Format("{0}/{1}", rootURL, "Hotfix");
        return rootURL;
    }

    public List<Camera> normalCameras_;
    public void ToggleAllNormalCameras(bool toggle)
    {
        if (normalCameras_ != null)
        {
            foreach (var cam in normalCameras_)
            {
                cam.gameObject.SetActive(toggle);
            }
        }
    }

    void ResolverJsonData(JsonData json)
    {
        if (json == null)
        {
            ExitKnowledgePointWindow();
            return;
        }

        int code = int.Parse(json["code"].ToString());
        if (code != 0)
        {
            if (code == -2)
            {
                EventMgr.GetInst().EventTrigger<float>(EventDefine.Min_LoadingKnowledgePoint, 1);
                return;
            }
            else if (code == -3)
            {
                EventMgr.GetInst().EventTrigger<float>(EventDefine.Min_LoadingKnowledgePoint, 1);
                return;
            }
            string tip = json.TryParse("message");
            DebugHelper.Log("ResolverSchoolList Error!" + tip + " " + code);
            CommonTips.GetInst().ShowTips(tip, true);
            EventMgr.GetInst().EventTrigger(EventDefine.Event_Knowledge_LoadError);
            EventMgr.GetInst().EventTrigger<float>(EventDefine.Min_LoadingKnowledgePoint, 1);
            currentKid = -1;
            return;
        }

        if (clearAssetsCheckTime > -1)
        {
            clearAssetsCheckTime = -2;
        }
        
        CKnowledgeManager.instance.ckCameraActionType = 0;
        m_CKnowledgeManager.ClearKnowledgeTarget();

        strJson = LitJson.JsonMapper.ToObject(json["data"]["U3DJson"].ObjToString());

        string nKCode = json["data"]["ComplexLevel"].ObjToString();
        Debug.LogError("nKCode---" + nKCode);
        if (string.IsNullOrEmpty(nKCode))
        {
            EventMgr.GetInst().EventTrigger(EventDefine.Event_Knowledge_LoadError);
            return;
        }
        CUserInfoManager.instance.m_nCurrKnowledgeType = nKCode;
        
        string subjectName = json["data"]["SubjectName"].ObjToString();
        CScenesManager.instance.LoadScene(subjectName);
        bool commonOpenSchoolListPanel = true;
        bool commonOpenCCommonOpenCameraManager = true;
       

        m_CurrKCode = nKCode;
        bool aIsHorizontal = true;//是否横屏
        switch (nKCode)
        {
            case "0":
                m_CKnowledgeManager.gameObject.SetActive(true);
                m_CKnowledgeManager.InitKnowledgeManager(strJson);
                break;
            case "5":
                m_CKnowledgeManager.gameObject.SetActive(true);
                m_CKnowledgeManager.LoadChemistryJson(strJson);
                break;
            case "2":
                CUserInfoManager.instance.m_BroadcastSportName = json["data"].TryParse("WebGltfUrl");
                UIMgr.GetInst().OpenTopOrMidUI("CKnowledgePointWindowSports", UILAYER.MID);
                m_CKnowledgeManager.gameObject.SetActive(true);
                m_CKnowledgeManager.InitKnowledgeManagerForSports(strJson);
                break;
            case "3":
                UIMgr.GetInst().OpenTopOrMidUI("CKnowledgePointWindowPhysics", UILAYER.MID);
                m_CKnowledgeManager.gameObject.SetActive(true);
                m_CKnowledgeManager.InitKnowledgeManagerForPhysics(strJson);
                break;
            case "978708402013":
                m_CKnowledgeManager.gameObject.SetActive(true);
                m_CKnowledgeManager.LoadChemistryJson(strJson);
                break;

            case "978709403013":
                m_CKnowledgeManager.gameObject.SetActive(true);
                m_CKnowledgeManager.LoadChemistryJson(strJson);
                break;
            case "6":
                UIMgr.GetInst().OpenTopOrMidUI("CKnowledgePointWindowScience", UILAYER.MID);
                m_CKnowledgeManager.gameObject.SetActive(true);
                m_CKnowledgeManager.LoadScienceJson(strJson);
                break;
            case "7":
                UIMgr.GetInst().PopAllPanel_interface();
                m_CKnowledgeManager.gameObject.SetActive(true);
                m_CKnowledgeManager.LoadMidSportJson(strJson);
                aIsHorizontal = false;
                commonOpenSchoolListPanel = false;
                break;
            case "geo_8_1":
                {
                    commonOpenSchoolListPanel = false;

                    UIMgr.GetInst().PopAllPanel_interface();

                    var kconf = strJson;

                    string vhotfixAllUrl = null;
                    string bookAssetBundleURL_extract = "";
                    string bookAssetBundleURL_hotfix_extract = "";
                    string kpointHotfixUrlRoot_extract = "";
                    var hotfixURLConf = VExtend.JGetString(VExtend.JGetRef(VExtend.JGetRef(VExtend.JGetRef(kconf, "Base"), "info"), 0), "hotfixURLConf");
                    if (!string.IsNullOrEmpty(hotfixURLConf))
                    {
                        var cHotfixURLConf = VExtend.ToJsonData(hotfixURLConf);
                        var abURLData = VExtend.JGetRef(cHotfixURLConf, 0);
                        bookAssetBundleURL_extract = VExtend.JGetString(abURLData, 0);
                        bookAssetBundleURL_hotfix_extract = VExtend.JGetString(abURLData, 1);
                        vhotfixAllUrl = VExtend.JGetString(cHotfixURLConf, 1);
                        kpointHotfixUrlRoot_extract = VExtend.JGetString(cHotfixURLConf, 5);
                    }
                    if (vhotfixAllUrl == null)
                    {
                        vhotfixAllUrl = CalHotfixAllURL_FromLuaRootURL(VExtend.JGetString(VExtend.JGetRef(VExtend.JGetRef(VExtend.JGetRef(kconf, "Base"), "info"), 0), "luaRootURL"));
                        kpointHotfixUrlRoot_extract = GetHotfixURL(VExtend.JGetString(VExtend.JGetRef(VExtend.JGetRef(VExtend.JGetRef(kconf, "Base"), "info"), 0), "luaRootURL"));
                    }
                    VUnityInstance<VCoroutineMgr>.Instance.StartCoroutine(Main.rDownload(vhotfixAllUrl, (gotVHotfixAll, vhotfixAllData) =>
                    {
                        if (gotVHotfixAll)
                        {
                            var dataStr = System.Text.Encoding.UTF8.GetString(vhotfixAllData);
                            JsonData vhotfixAll = VExtend.ToJsonData(dataStr);

                            JsonData vhotfix = null;

                            var kpointData = VExtend.JGetRef(VExtend.JGetRef(VExtend.JGetRef(kconf, "Base"), "info"), 0);
                            var kpointHotfixUrlSuffix = VExtend.JGetString(kpointData, "kpoint");
                            System.Action gotoLoad = () =>
                            {
                                m_CKnowledgeManager.gameObject.SetActive(true);
                                m_CKnowledgeManager.LoadGeographyJson_8_1(kconf, vhotfixAll, vhotfix, bookAssetBundleURL_extract, bookAssetBundleURL_hotfix_extract, () =>
                                {
                                    ToggleAllNormalCameras(false);
                                }, true);
                            };

                            if (string.IsNullOrEmpty(kpointHotfixUrlSuffix))
                            {
                                vhotfix = VExtend.ToJsonData(VExtend.JGetString(kpointData, "vhotfixConf"));
                                gotoLoad();
                            }
                            else
                            {
                                var url = string.Format("{0}/{1}/vhotfix_{2}.json", kpointHotfixUrlRoot_extract, LocalDBMgr.ToPlatformStr(AppPlatform), kpointHotfixUrlSuffix);
                                VUnityInstance<VCoroutineMgr>.Instance.StartCoroutine(Main.rDownload(url, (gotKHotfix, kpointHotfixData) =>
                                {
                                    if (gotKHotfix)
                                    {
                                        vhotfix = VExtend.ToJsonData(System.Text.Encoding.UTF8.GetString(kpointHotfixData));
                                        gotoLoad();
                                    }
                                    else
                                    {
                                        UnityEngine.Debug.LogError("知识点热更配置获取失败");
                                    }
                                }));
                            }

                        }
                        else
                        {
                            UnityEngine.Debug.LogError("获取通用热更配置失败");
                        }
                    }));
                }
                break;
            case "8":
                {
                    m_CKnowledgeManager.gameObject.SetActive(true);
                    UIMgr.GetInst().PopAllPanel_interface();
                    var jConf = strJson;
                    string vhotfixAllUrl = null;
                    string bookAssetBundleURL_extract_sience = "";
                    string bookAssetBundleURL_hotfix_extract_sience = "";
                    string kpointHotfixUrlRoot_extract_sience = "";
                    var hotfixURLConf = VExtend.JGetString(VExtend.JGetRef(VExtend.JGetRef(VExtend.JGetRef(jConf, "Base"), "info"), 0), "hotfixURLConf");
                    if (!string.IsNullOrEmpty(hotfixURLConf))
                    {
                        var cHotfixURLConf = VExtend.ToJsonData(hotfixURLConf);
                        var abURLData = VExtend.JGetRef(cHotfixURLConf, 0);
                        bookAssetBundleURL_extract_sience = VExtend.JGetString(abURLData, 0);
                        bookAssetBundleURL_hotfix_extract_sience = VExtend.JGetString(abURLData, 1);
                        vhotfixAllUrl = VExtend.JGetString(cHotfixURLConf, 1);
                        kpointHotfixUrlRoot_extract_sience = VExtend.JGetString(cHotfixURLConf, 5);
                    }
                    if (vhotfixAllUrl == null)
                    {
                        vhotfixAllUrl = CalHotfixAllURL_FromLuaRootURL(VExtend.JGetString(VExtend.JGetRef(VExtend.JGetRef(VExtend.JGetRef(jConf, "Base"), "info"), 0), "luaRootURL"));
                        kpointHotfixUrlRoot_extract_sience = GetHotfixURL(VExtend.JGetString(VExtend.JGetRef(VExtend.JGetRef(VExtend.JGetRef(jConf, "Base"), "info"), 0), "luaRootURL"));
                    }
                    VUnityInstance<VCoroutineMgr>.Instance.StartCoroutine(Main.rDownload(vhotfixAllUrl, (gotVHotfixAll, vhotfixAllData) =>
                    {
                        if (gotVHotfixAll)
                        {
                            var dataStr = System.Text.Encoding.UTF8.GetString(vhotfixAllData);
                            JsonData vhotfixAll = VExtend.ToJsonData(dataStr);
                            JsonData vhotfix = VExtend.ToJsonData(VExtend.JGetString(VExtend.JGetRef(VExtend.JGetRef(VExtend.JGetRef(jConf, "Base"), "info"), 0), "vhotfixConf"));

                            System.Action gotoLoad = () =>
                            {
                                m_CKnowledgeManager.gameObject.SetActive(true);
                                m_CKnowledgeManager.LoadSpecialScienceJson(jConf, vhotfixAll, vhotfix, bookAssetBundleURL_extract_sience, bookAssetBundleURL_hotfix_extract_sience);
                            };

                            var vhotfixConf = VExtend.JGetString(VExtend.JGetRef(VExtend.JGetRef(VExtend.JGetRef(jConf, "Base"), "info"), 0), "vhotfixConf");
                            if (!string.IsNullOrEmpty(vhotfixConf))
                            {
                                vhotfix = VExtend.ToJsonData(vhotfixConf);
                                gotoLoad();
                            }
                            else
                            {
                                var itemNumber = VExtend.JGetRef(VExtend.JGetRef(jConf, "Base"), "others").Count - 1;
                                var innerConfJ = VExtend.ToJsonData(VExtend.JGetString(VExtend.JGetRef(VExtend.JGetRef(VExtend.JGetRef(jConf, "Base"), "others"), itemNumber), "initABAssets"));
                                var vhotfixKpointFileNameRoot = VExtend.JGetString(VExtend.JGetRef(VExtend.JGetRef(innerConfJ, 0), 1), 0);
                                var url = string.Format("{0}/{1}/vhotfix_{2}.json", kpointHotfixUrlRoot_extract_sience, LocalDBMgr.ToPlatformStr(AppPlatform), vhotfixKpointFileNameRoot);
                                VUnityInstance<VCoroutineMgr>.Instance.StartCoroutine(Main.rDownload(url, (gotKHotfix, kpointHotfixData) =>
                                {
                                    if (gotKHotfix)
                                    {
                                        vhotfix = VExtend.ToJsonData(System.Text.Encoding.UTF8.GetString(kpointHotfixData));
                                        gotoLoad();
                                    }
                                    else
                                    {
                                        UnityEngine.Debug.LogError("知识点热更配置获取失败");
                                    }
                                }));
                            }

                        }
                        else
                        {
                            UnityEngine.Debug.LogError("获取通用热更配置失败");
                        }
                    }));
                }
                break;
            default:
                break;
        }

        //横屏返回判断屏幕旋转
        Screen.orientation = aIsHorizontal ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
        isScreenOrientation = true;
        if (commonOpenSchoolListPanel)//学校列表
        {
            UIMgr.GetInst().PushPanel("KnowleageWindow", false);
        }
        if (!commonOpenCCommonOpenCameraManager)
        {
            ToggleAllNormalCameras(false);
        }
        EventMgr.GetInst().EventTrigger(EventDefine.Event_Max_LoadingKnowledgePoint);
    }

    private void ClearLuaKnowledge()
    {
        GameObject mainObj = GameObject.Find("Main");
        GameObject lineObj = GameObject.Find("Line");
        if (mainObj != null)
        {
            GameObject.Destroy(mainObj);
        }
        if (lineObj != null)
        {
            GameObject.Destroy(lineObj);
        }
    }

    private void ExitKnowledgePointWindow()
    {
        isSuccessEnterKnowleage = false;
        currentKid = -1;
        ClearLuaKnowledge();
 
        m_CKnowledgeManager.ClearKnowledgeTarget();

        Resources.UnloadUnusedAssets();
        CKnowledgeABManager.instance.UnloadAllAssetBundle(true);
        //自由学习直接跳转页面时会因为锁屏ExitKnowledgePointWindow不被调用，导致各种bug
        m_CKnowledgeManager.gameObject.SetActive(false);
        if (clearAssetsCheckTime == -2)
        {
            clearAssetsCheckTime = 0;
        }
        DisposeUI();
        //退出知识点清理提问功能
        CKnowledgeQAMgr.instance.OnExitKnoledge();
}

    private void DisposeUI()
    {
        UIMgr.GetInst().CloseTopOrMidUI("SportLabelContent", UILAYER.MID);
        UIMgr.GetInst().CloseTopOrMidUI("FirstPointTip", UILAYER.MID);
        UIMgr.GetInst().CloseTopOrMidUI("CKnowledgePointWindowSports", UILAYER.MID);
        UIMgr.GetInst().CloseTopOrMidUI("CKnowledgePointWindowPhysics", UILAYER.MID);
        UIMgr.GetInst().CloseTopOrMidUI("CKnowledgePointWindowScience", UILAYER.MID);
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange((int)Events.Close_Loding);
        UIMgr.GetInst().SetBgActive(true);
    }

    //初始化一个知识点资源的资源总数,传入资源总数
    private void InitKnowledgeLoadingValue(int count)
    {
        CKnowledgeABManager.instance.SetABTotalCount(count);
    }

    //改变一个知识点资源的当前进度，传入当前进度
    private void ChangeKnowledgeLoadingValue()
    {
        CKnowledgeABManager.instance.UpdateABOnLoaded();
    }

    //接收加载知识点的进度
    private void LoadingKnowledgePoint(int progress)
    {
        if (progress <= 0)
        {
            m_KnowledgeWidget.gameObject.SetActive(false);
            CKnowledgeABManager.instance.OnEnterStart();
        }
        else if (progress >= 1)
        {
            CKnowledgeManager.instance.ChangeDefaultEvent();
            m_KnowledgeWidget.gameObject.SetActive(true);
            CKnowledgeQAMgr.instance.OnEnterKnoledge();
            CKnowledgeABManager.instance.OnEnterComplete();
            EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange((int)Events.Close_Loding);
            isSuccessEnterKnowleage = true;
            PostMgr.GetInst().StartReadBook(CUserInfoManager.instance.m_CurrKID, null);
        }
    }

private void KnowledgeABLoadTimeout()
{
        EventMgr.GetInst().EventTrigger(EventDefine.Event_ExitKnowledgePointWindow);
        EventMgr.GetInst().EventTrigger(EventDefine.GotoHomePanel);
        UIMgr.GetInst().ReleaseAllPanel();
        CommonTips.GetInst().ShowTips("知识点加载失败", true);
        Utils.Quit();
}

private void InitPhysicsNoCommonUI()
{
    if (GameObject.Find("CKnowledgePointWindowPhysics") != null)
    {
        GameObject physicsObj = GameObject.Find("CKnowledgePointWindowPhysics");
        physicsObj.GetComponent<CKnowledgePointWindowPhysics>().enabled = false;
        if (physicsObj.transform.Find("NavWidget/BottomRight/SmallUI3") != null)
        {
            physicsObj.transform.Find("NavWidget/BottomRight/SmallUI3").gameObject.SetActive(false);
            
        }
        if (physicsObj.transform.Find("NavWidget/Bottom") != null)
        {
            physicsObj.transform.Find("NavWidget/Bottom").gameObject.SetActive(false);
        }
    }
}

private void InitPhysicsCommonUI()
{
    if (GameObject.Find("CKnowledgePointWindowPhysics") != null)
    {
        GameObject physicsObj = GameObject.Find("CKnowledgePointWindowPhysics");
        physicsObj.GetComponent<CKnowledgePointWindowPhysics>().enabled = true;
        if (physicsObj.transform.Find("NavWidget/BottomRight/SmallUI3") != null)
        {
            physicsObj.transform.Find("NavWidget/BottomRight/SmallUI3").gameObject.SetActive(true);

        }
        if (physicsObj.transform.Find("NavWidget/Bottom") != null)
        {
            physicsObj.transform.Find("NavWidget/Bottom").gameObject.SetActive(true);
        }
    }
}

//* 更新
void Update()
{
        float deltaTime = Time.deltaTime;
    if (getNetTime > -1)
    {
        getNetTime += deltaTime;
        if (getNetTime > 10)
        {
            if (!NetWorkStatus.GetInst().GetNetStatus())
            {
 
                CommonTips.GetInst().ShowTips("网络错误", true);
 
            }
            getNetTime = 0;
        }
    }
    if (clearAssetsCheckTime > -1)
    {
        clearAssetsCheckTime += deltaTime;
        if (clearAssetsCheckTime > 30)
        {
            ClearTimeoutAssets();
        }
    }

        CKnowledgeABManager.instance.OnUpdate(deltaTime);

}

    public bool isSuccessEnterKnowleage;
    private float getNetTime = 0;
    private void LoadKnowleagePointError() { 
    EventMgr.GetInst().EventTrigger(EventDefine.GotoHomePanel);
    CKnowledgeABManager.instance.OnEnterFail();

    UIMgr.GetInst().SetBgActive(true);
    Utils.Quit();
        }

    private void OnApplicationQuit()
    {

    }

    void OnDestroy()
    {
        RemoveEventListener();
    }

    public void OnApplicationPause(bool pause)
    {
        if (pause == true)
        {
            EventMgr.GetInst().EventTrigger(EventDefine.APP_EndOnline);
        }
        else
        {
            EventMgr.GetInst().EventTrigger(EventDefine.APP_StartOnline);
        }
    }
}
