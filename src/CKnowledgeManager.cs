/*
 * Root of the knowledge-point runtime, on the "GameManager/CKnowledgeManager" object. CGameManager
 * hands it the open knowledge point's content (the U3DJson of Book/GetBookKnowledge) by kind:
 * the common kind, chemistry, sports, physics, science, mid-school sports, geography 8-1 and the
 * special science with their hotfix configurations. It keeps the content and its kind, and the
 * point's objects by id (GetKnowledgeTargetDic) with the ids each event opens and closes, until
 * ClearKnowledgeTarget. Its parts that make the objects (UI, cameras, sounds, models) are on it or
 * its children. The common kind is a Lua point (appointStrJson): LuaManager runs its script under a
 * root object made here, its bundles come through CKnowledgeABManager, and the script's report of
 * the end of loading counts as the point's one resource for the loading progress.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class CKnowledgeManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awakened manager is the one every caller reaches.
    /// </summary>
    public static CKnowledgeManager instance;

    //相机操作方式(旋转/移动)
    public int ckCameraActionType;

    /// <summary>
    /// Awake fills these four parts through GetPart; the four subject managers below are filled
    /// only when a point of their kind loads.
    /// </summary>
    public CKUIManager m_KUIManager;
    public CKCameraManager m_CKCameraManager;
    public CKAudioManager m_CKAudioManager;
    public CKnowledgeModelManager m_KnowledgeModelManager;
    public PhysicsKnowledgeManager m_PhysicsKnowledgeManager;
    public ChemistryKnowledgeManager m_ChemistryKnowledgeManager;
    public GeographyKnowledgeManager m_GeographyKnowledgeManager;
    /// <summary>
    /// GetPart fills the chemistry, physics, science and geography managers on first use by their
    /// load methods.
    /// </summary>
    public ScienceKnowledgeManager m_ScienceKnowledgeManager;
    //模型网格名 -> 点击时发出的事件ID(化学/地理的模型高亮)
    public Dictionary<string, int> m_KnowledgeModelClick = new Dictionary<string, int>();
    public UnityEngine.UI.CanvasScaler m_CKUICanvasScaler;

    //知识点物体(按ID)
    private Dictionary<int, GameObject> m_KnowledgeTargets = new Dictionary<int, GameObject>();
    //事件ID -> 该事件打开/关闭的物体ID
    public Dictionary<int, List<int>> OpenTargets = new Dictionary<int, List<int>>();
    /// <summary>
    /// Filled only for physics points, once all their models have loaded.
    /// </summary>
    public Dictionary<int, List<int>> CloseTargets = new Dictionary<int, List<int>>();

    //当前知识点的内容和类型
    public JsonData m_KnowledgeJson;
    public string m_KnowledgeKind = string.Empty;
    /// <summary>
    /// These four are set only by the geography 8-1 and special science loads, and cleared by
    /// ClearKnowledgeTarget.
    /// </summary>
    public JsonData m_VHotfixAll;
    public JsonData m_VHotfix;
    public string m_BookAssetBundleURL = string.Empty;
    public string m_BookAssetBundleHotfixURL = string.Empty;

    void Awake()
    {
        instance = this;
        // m_KUIManager must be resolved before the canvas scaler lookup below searches under it.
        m_KUIManager = GetPart(m_KUIManager);
        m_CKCameraManager = GetPart(m_CKCameraManager);
        m_CKAudioManager = GetPart(m_CKAudioManager);
        m_KnowledgeModelManager = GetPart(m_KnowledgeModelManager);
        if (m_CKUICanvasScaler == null)
            m_CKUICanvasScaler = m_KUIManager.GetComponentInChildren<UnityEngine.UI.CanvasScaler>(true);
    }

    /// <summary>
    /// Uses the given part, else one on this object or its children (inactive ones included), else
    /// adds one here, so the result is never null.
    /// </summary>
    private T GetPart<T>(T part) where T : Component
    {
        if (part == null)
        {
            part = GetComponentInChildren<T>(true);
        }
        if (part == null)
        {
            part = gameObject.AddComponent<T>();
        }
        return part;
    }

    public Dictionary<int, GameObject> GetKnowledgeTargetDic()
    {
        return m_KnowledgeTargets;
    }

    /// <summary>
    /// This does not clear earlier targets: a new point reusing an id replaces the entry without
    /// destroying the old object, so ClearKnowledgeTarget belongs before each load.
    /// </summary>
    private void SetKnowledge(string kind, JsonData json)
    {
        m_KnowledgeKind = kind;
        m_KnowledgeJson = json;
        Debug.Log("CKnowledgeManager:" + kind);
    }

    /// <summary>
    /// 清除当前知识点
    /// </summary>
    public void ClearKnowledgeTarget()
    {
        // Destroys every tracked object; entries already destroyed compare equal to null and are
        // skipped.
        foreach (GameObject target in m_KnowledgeTargets.Values)
        {
            if (target != null)
            {
                Destroy(target);
            }
        }
        m_KnowledgeTargets.Clear();
        //通用知识点的Lua脚本(及其加载的AB)
        if (LuaManager.instance != null)
        {
            // Each Lua point's objects under LuaManager are destroyed with their adapter.
            foreach (LuaAdapter adapter in LuaManager.instance.GetComponentsInChildren<LuaAdapter>(true))
            {
                Destroy(adapter.gameObject);
            }
        }
        OpenTargets.Clear();
        CloseTargets.Clear();
        m_KnowledgeKind = string.Empty;
        m_KnowledgeJson = null;
        m_VHotfixAll = null;
        m_VHotfix = null;
        m_BookAssetBundleURL = string.Empty;
        m_BookAssetBundleHotfixURL = string.Empty;
    }

    /// <summary>
    /// 通用知识点:内容(appointStrJson)交给LuaManager,在本节点下的根物体中搭建;
    /// 脚本报告加载完成时计为一个资源加载完成(加载进度)
    /// </summary>
    public void InitKnowledgeManager(JsonData json)
    {
        SetKnowledge("Common", json);
        // The content must carry appointStrJson; its keyname names the root object.
        JsonData point = json["appointStrJson"];
        GameObject root = new GameObject(point["keyname"].ToString());
        root.transform.SetParent(transform, false);
        // The root is stored under id 0, so ClearKnowledgeTarget destroys it with the rest.
        m_KnowledgeTargets[0] = root;
        // Announces a total of one resource before loading, so the single change event below
        // completes the progress.
        Singleton<EventMgr>.GetInst().EventTrigger<int>(EventDefine.Event_Knowledge_InitSingleProgress, 1);
        LuaManager.instance.LoadKonwledge(point, root).AddLoadAssetProgress((float progress) =>
        {
            // Only a report of 1 or more counts; earlier partial reports are ignored.
            if (progress >= 1)
            {
                Singleton<EventMgr>.GetInst().EventTrigger(EventDefine.Event_Knowledge_ChangeSingleProgress);
            }
        });
    }

    public void LoadChemistryJson(JsonData json)
    {
        SetKnowledge("Chemistry", json);
        Action<int, GameObject> objectcallback = delegate (int id, GameObject target)
        {
            m_KnowledgeTargets[id] = target;
        };
        //特殊化学课(Base):场景中的CKSpecialChemistryManager读取CGameManager.strJson搭建,搭建完成计为一个资源
        if (json.Contains("Base"))
        {
            // The bus has no removal, so this listener stays; the flag makes it count only the
            // first creation event, and each special chemistry load adds another such listener.
            bool isCreated = false;
            CKEventManager.instance.AddKEvent(delegate (int eventID)
            {
                if (!isCreated && eventID == CEventType.ChangeSubjectCteateSuccess)
                {
                    isCreated = true;
                    Singleton<EventMgr>.GetInst().EventTrigger(EventDefine.Event_Knowledge_ChangeSingleProgress);
                }
            });
            // The listener is in place before the total is announced; the early return skips the
            // models and the chemistry manager, since the scene builds this lesson.
            Singleton<EventMgr>.GetInst().EventTrigger<int>(EventDefine.Event_Knowledge_InitSingleProgress, 1);
            return;
        }
        //化学知识点:模型由模型管理器加载(每个计为一个资源),其余交给ChemistryKnowledgeManager
        m_ChemistryKnowledgeManager = GetPart(m_ChemistryKnowledgeManager);
        m_ChemistryKnowledgeManager.m_KnowledgeManager = this;
        // The models announce their own count and need no completion step here.
        LoadKnowledgeModels(json["models"], null);
        m_ChemistryKnowledgeManager.LoadChemistryKnowledgeJson(json, objectcallback);
    }

    public void InitKnowledgeManagerForSports(JsonData json)
    {
        SetKnowledge("Sports", json);
        //体育知识点:模型由模型管理器加载(每个计为一个资源),整段动作由CKnowledgePointWindowSports随进度条播放
        LoadKnowledgeModels(json["models"], null);
    }

    public void InitKnowledgeManagerForPhysics(JsonData json)
    {
        SetKnowledge("Physics", json);
        m_PhysicsKnowledgeManager = GetPart(m_PhysicsKnowledgeManager);
        PhysicsKnowledgeManager physics = m_PhysicsKnowledgeManager;
        physics.SetKnowledgeManager(this);
        // Earlier physics data is dropped before the new content is read.
        physics.ClearAllData();
        Action<int, GameObject> objectcallback = delegate (int id, GameObject target)
        {
            m_KnowledgeTargets[id] = target;
        };
        physics.LoadPhysicsKnowledgeJson(json, objectcallback);
        physics.ResolverCameraForPhysics(json["camera"], objectcallback);
        physics.ResolverTextForPhysics(json["text"], objectcallback);
        physics.ResolverAudioForPhysics(json["audio"], objectcallback);
        physics.ResolverVideoForPhysics(json["video"], objectcallback);
        physics.ResolverImageForPhysics(json["image"], objectcallback);
        physics.ResolverButtonForPhysics(json["button"], objectcallback);
        //模型加载完后解析生命周期:每步关闭其他步骤的物体,打开第一步
        int modelCount = json["model"].Count;
        Action openState = delegate ()
        {
            physics.ResolverOpenStateForPhysics(json["openstate"]);
            foreach (int eventId in OpenTargets.Keys)
            {
                List<int> closeIds = new List<int>();
                foreach (KeyValuePair<int, List<int>> other in OpenTargets)
                {
                    foreach (int id in other.Value)
                    {
                        // For each event, its close list is every id another event opens, minus
                        // the ids it also opens and those event 0 opens. For example, with Open
                        // {0:[1], 5:[2,3], 6:[3,4]}, Close[5] is [4], Close[6] is [2] and Close[0]
                        // is [2,3,4]; the Contains check keeps the lists free of duplicates.
                        if (other.Key != eventId && !OpenTargets[eventId].Contains(id) && !(OpenTargets.ContainsKey(0) && OpenTargets[0].Contains(id)) && !closeIds.Contains(id))
                            closeIds.Add(id);
                    }
                }
                CloseTargets[eventId] = closeIds;
            }
            // Starts the first step only once every close list exists.
            physics.PlayNextBtnClick();
        };
        physics.ResolverModelForPhysics(json["model"], delegate (int id, GameObject target)
        {
            objectcallback(id, target);
            if (--modelCount == 0)
                openState();
        });
        // With no models the callback never fires, so the lists are built straight away.
        if (modelCount == 0)
            openState();
    }

    public void LoadScienceJson(JsonData json)
    {
        SetKnowledge("Science", json);
        //科学知识点:模型由模型管理器加载,标签、图片(插槽和拖拽图片栏)和拖拽图片交给ScienceKnowledgeManager
        m_ScienceKnowledgeManager = GetPart(m_ScienceKnowledgeManager);
        m_ScienceKnowledgeManager.m_KnowledgeManager = this;
        Action<int, GameObject> objectcallback = delegate (int id, GameObject target)
        {
            m_KnowledgeTargets[id] = target;
        };
        LoadKnowledgeModels(json["models"], null);
        m_ScienceKnowledgeManager.LoadScienceKnowledgeJson(json, objectcallback);
        // The science image sections are optional; each is read only when its key is present.
        if (((System.Collections.IDictionary)json).Contains("science_image"))
        {
            m_ScienceKnowledgeManager.ResolverImageSciene(json["science_image"], objectcallback);
        }
        if (((System.Collections.IDictionary)json).Contains("science_drop_image"))
        {
            m_ScienceKnowledgeManager.ResolverDeopImageSciene(json["science_drop_image"], objectcallback);
        }
    }

    public void LoadMidSportJson(JsonData json)
    {
        //初中体育(运动损伤,竖屏):内容同体育知识点,模型(含各步骤)由模型管理器加载
        InitKnowledgeManagerForSports(json);
        // Set after the sports load, because that load's SetKnowledge writes "Sports".
        m_KnowledgeKind = "MidSport";
    }

    public void LoadGeographyJson_8_1(JsonData json, JsonData vhotfixAll, JsonData vhotfix, string bookAssetBundleURL, string bookAssetBundleHotfixURL, Action onLoaded, bool isHotfix)
    {
        SetKnowledge("Geography_8_1", json);
        SetHotfix(vhotfixAll, vhotfix, bookAssetBundleURL, bookAssetBundleHotfixURL);
        //地理8-1:课程界面(进度条、事件列表、按钮列表、模型标签)交给GeographyKnowledgeManager;
        //模型加载完后,可点击的模型部件(modelmesh)挂上CKModelMeshLight
        m_GeographyKnowledgeManager = GetPart(m_GeographyKnowledgeManager);
        m_GeographyKnowledgeManager.m_KnowledgeManager = this;
        Action<int, GameObject> objectcallback = delegate (int id, GameObject target)
        {
            m_KnowledgeTargets[id] = target;
        };
        m_GeographyKnowledgeManager.LoadGeographyKnowledgeJson(json, objectcallback);
        // Mesh click targets and onLoaded wait for the models, since the meshes are parts of the
        // loaded models.
        LoadKnowledgeModels(json["models"], delegate ()
        {
            m_GeographyKnowledgeManager.ResolverModelMeshLight(json["modelmesh"], objectcallback);
            if (onLoaded != null)
            {
                onLoaded();
            }
        });
    }

    public void LoadSpecialScienceJson(JsonData json, JsonData vhotfixAll, JsonData vhotfix, string bookAssetBundleURL, string bookAssetBundleHotfixURL)
    {
        SetKnowledge("SpecialScience", json);
        SetHotfix(vhotfixAll, vhotfix, bookAssetBundleURL, bookAssetBundleHotfixURL);
        //特殊科学(小车):Base.others最后一项的initABAssets列出[AB名,[知识点目录,资源名]],
        //从书的AB地址(<地址>/<目录>/<平台>/<AB名>.unity3d)下载,资源放到知识点界面上(每个计为一个资源)
        JsonData others = json["Base"]["others"];
        // initABAssets is JSON text in the last item of Base.others; each entry is [bundle name,
        // [point folder, asset name]].
        JsonData assets = JsonMapper.ToObject(others[others.Count - 1]["initABAssets"].ToString());
        Singleton<EventMgr>.GetInst().EventTrigger<int>(EventDefine.Event_Knowledge_InitSingleProgress, assets.Count);
        for (int i = 0; i < assets.Count; i++)
        {
            // A copy of i for the callback; the assets take ids 0 to n-1 in the target map.
            int id = i;
            string resName = assets[i][1][1].ToString();
            // For base B, folder k1, platform string P and bundle car, the address is
            // "B/k1/P/car.unity3d".
            string url = string.Format("{0}/{1}/{2}/{3}.unity3d", bookAssetBundleURL, assets[i][1][0], LocalDBMgr.ToPlatformStr(CGameManager.AppPlatform), assets[i][0]);
            CABManager.instance.LoadAssetBundle(url, CUserInfoManager.instance.m_CurrKnowledgeVersion, (abUrl, ab) =>
            {
                // A failed bundle or a missing asset places nothing but still advances the
                // progress below, so the count always completes.
                GameObject prefab = ab != null ? ab.LoadAsset<GameObject>(resName) : null;
                if (prefab != null)
                {
                    GameObject go = UIHelper.AddUIChild(prefab, m_KUIManager.m_UIParent.gameObject);
                    go.name = resName;
                    m_KnowledgeTargets[id] = go;
                    // The object is also listed among the UI targets, besides being tracked by id.
                    m_KUIManager.m_UITargets.Add(go);
                }
                Singleton<EventMgr>.GetInst().EventTrigger(EventDefine.Event_Knowledge_ChangeSingleProgress);
            });
        }
    }

    /// <summary>
    /// 体育/科学/地理知识点的模型(models):由模型管理器加载,每个计为一个资源;全部加载完后执行 onAllLoaded
    /// </summary>
    private void LoadKnowledgeModels(JsonData models, Action onAllLoaded)
    {
        // The model count is announced once; each callback stores the model by its id and counts
        // down.
        int count = models.Count;
        Singleton<EventMgr>.GetInst().EventTrigger<int>(EventDefine.Event_Knowledge_InitSingleProgress, count);
        for (int i = 0; i < models.Count; i++)
        {
            JsonData model = models[i];
            CKModelInfo info = new CKModelInfo();
            // The id must be integer text, or int.Parse throws and later models are not requested.
            info.m_id = int.Parse(model["id"].ToString());
            info.path = model["path"].ToString();
            info.m_ABName = model["name"].ToString();
            // PostMgr picks the model address for the current platform from the model's entry.
            info.m_ModelUrl = Singleton<PostMgr>.GetInst().GetPlatformModelUrl(model, "url");
            info.m_strVersion = CUserInfoManager.instance.m_CurrKnowledgeVersion;
            info.m_DefaultPosition = model["pos"].JsonToVector3();
            info.m_DefaultRotation = model["rot"].JsonToVector3();
            info.m_DefaultScale = model["scale"].JsonToVector3();
            m_KnowledgeModelManager.CreateModelForPhysics(info, delegate (GameObject go)
            {
                m_KnowledgeTargets[info.m_id] = go;
                // onAllLoaded runs after the last model's callback, and only when a callback was
                // given.
                if (--count == 0 && onAllLoaded != null)
                {
                    onAllLoaded();
                }
            });
        }
    }

    private void SetHotfix(JsonData vhotfixAll, JsonData vhotfix, string bookAssetBundleURL, string bookAssetBundleHotfixURL)
    {
        m_VHotfixAll = vhotfixAll;
        m_VHotfix = vhotfix;
        m_BookAssetBundleURL = bookAssetBundleURL;
        m_BookAssetBundleHotfixURL = bookAssetBundleHotfixURL;
    }

    /// <summary>
    /// 点击模型部件(CKModelMeshLight):发出该部件绑定的知识点事件
    /// </summary>
    public void OnPointerClickModel(int eventId)
    {
        CKEventManager.instance.NotifyKListener(eventId);
    }

    /// <summary>
    /// 点击模型部件后的镜头:转到该事件的特写相机
    /// </summary>
    public void CameraMove(int eventId)
    {
        // The event id travels as a string on EventMgr's feature-camera event.
        Singleton<EventMgr>.GetInst().EventTrigger<string>(EventID.TP_Chemistry_FeatureCamera, eventId.ToString());
    }

    /// <summary>
    /// 知识点加载完成后恢复默认操作:相机回到默认操作方式
    /// </summary>
    public void ChangeDefaultEvent()
    {
        // 0 is CKCameraActionType.Idle: the camera is neither turned nor panned by drags.
        ckCameraActionType = 0;
    }
}
