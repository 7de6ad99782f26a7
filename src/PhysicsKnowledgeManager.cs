/*
 * Runs a step-by-step physics lesson scene. The Resolver methods read LitJson arrays for cameras,
 * videos, texts, audio, models, buttons and images, have m_KnowledgeManager's sub-managers create
 * each object, and report every created object with its id through objectcallback. Along the way
 * they fill lookups by id: video entry keys, blackboard text, audio info and model clip sequences.
 * ResolverOpenStateForPhysics stores each event's object ids in OpenTargets and builds sortIdList,
 * where ids below 100 are base steps and ids from 100 up are overlay steps. The next, previous,
 * play and back handlers walk that list, step through the current model's clips within an event,
 * and show or hide objects through ChangeEventForPhysics and ChangeGameObjectTypeForPhysics.
 */
using LitJson;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PhysicsKnowledgeManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake by the first instance to wake. Later instances leave it pointing at the first
    /// one.
    /// </summary>
    public static PhysicsKnowledgeManager instance;
    /// <summary>
    /// Start passes this serialized field to SetKnowledgeManager. Every resolver and every
    /// navigation method reaches object creation, OpenTargets, CloseTargets and the
    /// id-to-GameObject map through it.
    /// </summary>
    public CKnowledgeManager m_KnowledgeManager;
    /// <summary>
    /// Found by object name in InitKnowledgeManagerPhysics. It keeps its previous value when no
    /// object of that name with the component exists.
    /// </summary>
    private CKnowledgePointWindowPhysics cknowledgePointWindowPhysics;
    /// <summary>
    /// Created by ResolverButtonForPhysics. Overlay steps show it and BackBtnClick hides it.
    /// ClearAllData drops the reference without touching the object.
    /// </summary>
    private GameObject backBtnPhysics;
    /// <summary>
    /// Maps a video object id to the key of the last entry in its JSON "dic". When that object is
    /// shown, both values are copied into videoId and videoTargetId for PlayEventAnimAndVideo.
    /// </summary>
    private Dictionary<int, int> videoDic = new Dictionary<int, int>();
    /// <summary>
    /// Maps a text object id to the text of the last rich-text run in that object's first "dic"
    /// entry. The board shows it when the object is shown, and model clip steps copy it by textid.
    /// </summary>
    private Dictionary<int, string> textDicPhysics = new Dictionary<int, string>();
    /// <summary>
    /// Maps an audio object id to its parsed info. Its values also serve as the set of audio
    /// objects that are deactivated whenever another audio object starts.
    /// </summary>
    private Dictionary<int, CKAudioInfo> audioDicphysics = new Dictionary<int, CKAudioInfo>();
    /// <summary>
    /// Maps a model id to its clip steps in JSON order. Only the first list parsed for an id is
    /// kept.
    /// </summary>
    private Dictionary<int, List<ModelAnimData>> modelAnimClipsDic = new Dictionary<int, List<ModelAnimData>>();
    /// <summary>
    /// Asset bundle lookup by name. This class only clears it, in ResolverModelForPhysics and
    /// ClearAllData.
    /// </summary>
    public Dictionary<string, AssetBundle> physicsLoadABDic = new Dictionary<string, AssetBundle>();
    /// <summary>
    /// The model whose clips the step buttons walk through, or -1 when the current event has no
    /// animated model with clip data.
    /// </summary>
    private int curModelId = -1;
    /// <summary>
    /// Entry key passed to PlayVideoForPhysics. It is -1, together with videoTargetId, when no
    /// video has been selected since the last step.
    /// </summary>
    private int videoId = -1;
    private int videoTargetId = -1;
    /// <summary>
    /// The audio object most recently made active. PlayAudioBySoundBtn replays it.
    /// </summary>
    private int audioId = -1;
    /// <summary>
    /// Event ids in JSON order, with event 0 left out. Ids below 100 are base steps and ids of 100
    /// or more are overlay steps. Only ClearAllData empties it.
    /// </summary>
    private List<int> sortIdList = new List<int>();
    /// <summary>
    /// Index into sortIdList. It stays -1 until the first next or previous press, which then starts
    /// at the first or the last entry.
    /// </summary>
    public int curEventIndex = -1;
    /// <summary>
    /// True while an overlay step, an id of 100 or more, is shown.
    /// </summary>
    private bool isBig = false;
    /// <summary>
    /// Index into modelAnimClipsDic[curModelId] of the clip currently posed.
    /// </summary>
    private int curAnimNameIndex = 0;
    /// <summary>
    /// The last base event shown. Overlays hide its objects and BackBtnClick restores them.
    /// </summary>
    private int lastOpenEventId = -1;
    /// <summary>
    /// Collects non-model objects that were visible at full scale when they were hidden. It is
    /// emptied at every event change.
    /// </summary>
    private List<int> physicsOpenList = new List<int>();
    /// <summary>
    /// A separate copy of the shown overlay's open ids, so BackBtnClick can hide them again.
    /// </summary>
    private List<int> physicsCloseList = new List<int>();

    /// <summary>
    /// One step in a model's clip sequence: a clip name, the board text (empty leaves the board
    /// unchanged) and an audio object id (0 when the JSON value is missing or not a number).
    /// </summary>
    private class ModelAnimData
    {
        public string clips;
        public string textStr;
        public int audioId;
    }

    /// <summary>
    /// The first instance to wake becomes the static instance; any later one leaves it unchanged.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// The manager reference is set before anything else. ChangeEventForPhysics is then registered
    /// with CKEventManager so that event changes raised elsewhere reach it, and finally the point
    /// window is looked up.
    /// </summary>
    void Start()
    {
        SetKnowledgeManager(m_KnowledgeManager);
        CKEventManager.instance.AddKEvent(ChangeEventForPhysics);
        InitKnowledgeManagerPhysics();
    }

    public void SetKnowledgeManager(CKnowledgeManager manager)
    {
        m_KnowledgeManager = manager;
    }

    /// <summary>
    /// Only re-finds the point window and clears its events. The parsing itself is done by the
    /// Resolver methods.
    /// </summary>
    public void LoadPhysicsKnowledgeJson(JsonData json, System.Action<int, GameObject> objectcallback)
    {
        InitKnowledgeManagerPhysics();
    }
    /// <summary>
    /// 解析摄像头
    /// </summary>
    /// <param name="js"></param>
    public void ResolverCameraForPhysics(JsonData js, System.Action<int, GameObject> objectcallback, System.Action callback = null)
    {
        // An id that is not an integer makes int.Parse throw a FormatException and stops the loop.
        // Position, rotation, scale and centre go through JsonToVector3.
        for (int i = 0, count = js.Count; i < count; i++)
        {
            JsonData camera = js[i];
            CKCameraInfo ckCameraInfo = new CKCameraInfo();
            ckCameraInfo.m_DefaultPosition = JsonToVector3(camera["pos"]);
            ckCameraInfo.m_DefaultRotation = JsonToVector3(camera["rot"]);
            ckCameraInfo.m_DefaultScale = JsonToVector3(camera["scale"]);
            ckCameraInfo.m_CenterPos = JsonToVector3(camera["centerpos"]);
            ckCameraInfo.m_id = int.Parse(camera["id"].ToString());
            ckCameraInfo.path = camera["path"].ToString();
            JsonData data = camera["rect"];

            // float.TryParse writes 0 when it fails, so an unreadable rect edge becomes 0.
            float.TryParse(data["x"].ToString(), out ckCameraInfo.m_CameraRectX);
            float.TryParse(data["y"].ToString(), out ckCameraInfo.m_CameraRectY);
            float.TryParse(data["w"].ToString(), out ckCameraInfo.m_CameraRectW);
            float.TryParse(data["h"].ToString(), out ckCameraInfo.m_CameraRectH);

            // ckCameraInfo is declared inside the loop, so each delegate captures its own instance
            // and reports its own camera id.
            m_KnowledgeManager.m_CKCameraManager.InitCKCameraForPhysics(ckCameraInfo, delegate (GameObject target)
            {
                objectcallback(ckCameraInfo.m_id, target);
            });
        }
        // Runs once, after the loop has handed every camera entry to the camera manager.
        if (callback != null)
        {
            callback();
        }
    }
    /// <summary>
    /// 解析视频
    /// </summary>
    /// <param name="Info"></param>
    public void ResolverVideoForPhysics(JsonData Info, System.Action<int, GameObject> objectcallback, System.Action callback = null)
    {
        // Cleared so that ids left from earlier content cannot map to stale entry keys.
        if (null != videoDic && videoDic.Count > 0)
        {
            videoDic.Clear();
        }
        for (int i = 0, count = Info.Count; i < count; i++)
        {
            JsonData image = Info[i];
            string path = image["path"].ToString();
            // An entry with an empty path gets an error log and no object, and objectcallback is
            // not called for it.
            if (path.Length <= 0)
            {
                DebugHelper.LogError("ResolverVideo Path is Null!");
                continue;
            }
            CKVideoInfo ckvioInfo = new CKVideoInfo();
            ckvioInfo.m_id = int.Parse(image["id"].ToString());
            JsonData dicInfo = image["dic"];
            int videoCount = dicInfo.Count;
            // Ends as the key of the last "dic" entry, or 0 when "dic" is empty. For entries with
            // keys 2 then 5, CreateVideoForPhysics receives 5 and videoDic[id] becomes 5.
            int key = 0;
            for (int j = 0; j < videoCount; j++)
            {
                JsonData vd = dicInfo[j];
                int _key = int.Parse(vd["key"].ToString());
                key = _key;
                string val = vd["val"].ToString();
                ckvioInfo.m_DicVideosMap.Add(_key, val);
                CKUIBase cVideoBsae = new CKUIBase();
                cVideoBsae.m_UIPos = JsonToVector2(vd["pos"]);
                cVideoBsae.m_UIsizeDelta = JsonToVector2(vd["size"]);
                ckvioInfo.m_DicUIBasesMap.Add(_key, cVideoBsae);

                // videoDic keys on the object id rather than the entry key, so a multi-entry
                // video object keeps its last entry key.
                videoDic[ckvioInfo.m_id] = _key;
            }

            // The created object is returned directly, so it is reported to objectcallback before
            // the next entry is parsed.
            GameObject targetVideo = m_KnowledgeManager.m_KUIManager.CreateVideoForPhysics(key, path, ckvioInfo);
            objectcallback(ckvioInfo.m_id, targetVideo);
        }
        if (callback != null)
        {
            callback();
        }
    }
    /// <summary>
    /// 解析文本
    /// </summary>
    /// <param name="textInfo"></param>
    public void ResolverTextForPhysics(JsonData textInfo, System.Action<int, GameObject> objectcallback, System.Action callback = null)
    {
        // Cleared so that text ids from earlier content cannot supply board text to new objects.
        if (null != textDicPhysics && textDicPhysics.Count != 0)
        {
            textDicPhysics.Clear();
        }
        for (int i = 0, count = textInfo.Count; i < count; i++)
        {
            JsonData Txt = textInfo[i];
            // An entry with an empty path is skipped with an error log, and its text is not
            // stored.
            if (Txt["path"].ToString().Length <= 0)
            {
                DebugHelper.LogError("ResolverText Path is Null!");
                continue;
            }
            CKTextInfo ckInfo = new CKTextInfo();
            ckInfo.m_id = int.Parse(Txt["id"].ToString());
            ckInfo.path = Txt["path"].ToString();
            JsonData infoDic = Txt["dic"];
            int txtCount = infoDic.Count;

            int textid = ckInfo.m_id;
            // Declared once per text object and shared across its entries. It keeps the text of
            // the most recent run parsed.
            string textStr = "";

            for (int j = 0; j < txtCount; j++)
            {
                JsonData txt = infoDic[j];
                JsonData tip = txt["dic"];
                int tipCount = tip.Count;
                List<CRichTextTarget> list = new List<CRichTextTarget>();
                for (int k = 0; k < tipCount; k++)
                {
                    JsonData rateg = tip[k];
                    CRichTextTarget rtt = new CRichTextTarget();
                    // bool.Parse accepts only "true" or "false", in any letter case. Any other
                    // value throws a FormatException.
                    rtt.m_isB = bool.Parse(rateg["b"].ToString());
                    rtt.m_isI = bool.Parse(rateg["i"].ToString());
                    // An empty size or color leaves the run's default in place.
                    if (rateg["size"].ToString().Length > 0)
                    {
                        rtt.m_nSize = int.Parse(rateg["size"].ToString());
                    }
                    if (rateg["color"].ToString().Length > 0)
                    {
                        rtt.m_strColor = rateg["color"].ToString();
                    }
                    rtt.m_strText = rateg["val"].ToString();
                    // Overwritten on every run, so with runs "A" then "B" the entry's textStr ends
                    // as "B".
                    textStr = rtt.m_strText;
                    list.Add(rtt);
                }

                CKUIBase ckui = new CKUIBase();
                int key = int.Parse(txt["key"].ToString());
                ckui.m_UIPos = JsonToVector2(txt["pos"]);
                ckui.m_UIsizeDelta = JsonToVector2(txt["size"]);
                // When two entries share a key, the first entry's layout and runs are kept.
                if (!ckInfo.m_DicUIInfos.ContainsKey(key))
                {
                    ckInfo.m_DicUIInfos.Add(key, ckui);
                }
                if (!ckInfo.m_DicTipsMap.ContainsKey(key))
                {
                    ckInfo.m_DicTipsMap.Add(key, list);
                }

                // Only the first entry reaches this with the id still absent, so later entries of
                // the same object never replace its stored text.
                if (!textDicPhysics.ContainsKey(textid))
                {
                    textDicPhysics.Add(textid, textStr);
                }

            }

        }

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// 解析音频
    /// </summary>
    /// <param name="js"></param>
    public void ResolverAudioForPhysics(JsonData js, System.Action<int, GameObject> objectcallback, System.Action callback = null)
    {
        // Cleared on every call. An audio id that appears twice in one call makes Dictionary.Add
        // throw an ArgumentException.
        audioDicphysics.Clear();
        for (int i = 0, count = js.Count; i < count; i++)
        {
            JsonData audio = js[i];
            CKAudioInfo ckInfo = new CKAudioInfo();
            ckInfo.path = audio["path"].ToString();
            ckInfo.m_id = int.Parse(audio["id"].ToString());
            // m_isAuto is set to true for every audio object; the JSON "auto" value is only
            // written to the log.
            ckInfo.m_isAuto = true;
            Debug.Log("ResolverAudioForPhysics::info[\"auto\"].ToString() " + audio["auto"].ToString());
            JsonData clipsaInfo = audio["clips"];
            int clipCount = clipsaInfo.Count;
            for (int j = 0; j < clipCount; j++)
            {
                JsonData clip = clipsaInfo[j];
                int _key;
                // TryParse leaves 0 when the key is not a number.
                int.TryParse(clip["key"].ToString(), out _key);
                string val = clip["val"].ToString();
                // m_AudioClips receives at most one entry. It is keyed by the audio's own id and
                // holds the first clip's val.
                if (!ckInfo.m_AudioClips.ContainsKey(ckInfo.m_id))
                {
                    ckInfo.m_AudioClips.Add(ckInfo.m_id, val);
                }
            }

            audioDicphysics.Add(ckInfo.m_id, ckInfo);
            // ckInfo is declared inside the loop, so each creation callback reports the id of the
            // audio object it belongs to.
            m_KnowledgeManager.m_CKAudioManager.CreateAudioSoureForPhysics(ckInfo, delegate (GameObject target)
            {
                objectcallback(ckInfo.m_id, target);
            });
        }
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// 解析模型
    /// </summary>
    /// <param name="model"></param>
    public void ResolverModelForPhysics(JsonData model, System.Action<int, GameObject> objectcallback, System.Action callback = null)
    {
        int count = model.Count;
        if (count > 0)
        {
            // Announces how many models are about to load, so progress can be tracked. Nothing is
            // raised for an empty array.
            Singleton<EventMgr>.GetInst().EventTrigger(EventDefine.Event_Knowledge_InitSingleProgress, count);
        }
        if (null != physicsLoadABDic && physicsLoadABDic.Count > 0)
        {
            physicsLoadABDic.Clear();
        }
        for (int i = 0; i < count; i++)
        {
            JsonData _model = model[i];
            CKModelInfo ckmodelInfo = new CKModelInfo();
            ckmodelInfo.m_DefaultPosition = JsonToVector3(_model["pos"]);
            ckmodelInfo.m_DefaultRotation = JsonToVector3(_model["rot"]);
            ckmodelInfo.m_DefaultScale = JsonToVector3(_model["scale"]);
            ckmodelInfo.m_id = int.Parse(_model["id"].ToString());

            // "type" is optional. An entry adds a transform to m_Dic3DBASEMap only when both its
            // key and its pos are non-empty. rot and scale are read only in that case.
            if (_model.Contains("type"))
            {
                JsonData _types = _model["type"];
                int type_count = _types.Count;

                for (int j = 0; j < type_count; j++)
                {
                    JsonData _type = _types[j];
                    CK3DBASE ck3DBase = new CK3DBASE();
                    if (_type["key"].ToString().Length > 0)
                    {
                        int key = int.Parse(_type["key"].ToString());
                        if (_type["pos"].ToString().Length > 0)
                        {
                            ck3DBase.m_DefaultPosition = JsonToVector3(_type["pos"]);
                            ck3DBase.m_DefaultRotation = JsonToVector3(_type["rot"]);
                            ck3DBase.m_DefaultScale = JsonToVector3(_type["scale"]);
                            ckmodelInfo.m_Dic3DBASEMap.Add(key, ck3DBase);
                            DebugHelper.Log(key + " " + ck3DBase.m_DefaultScale);
                        }
                    }
                }
            }

            JsonData _clips = _model["clips"];
            int clip_count = _clips.Count;
            for (int j = 0; j < clip_count; j++)
            {
                JsonData _clip = _clips[j];

                // Clip entries with an empty key or an empty val are skipped.
                if (_clip["key"].ToString().Length > 0)
                {
                    int key = int.Parse(_clip["key"].ToString());

                    if (_clip["val"].ToString().Length > 0)
                    {
                        string val = _clip["val"].ToString();
                        ckmodelInfo.m_ModelAnimationClips.Add(key, val);

                    }
                }
            }

            string path = _model["path"].ToString();
            // The model URL is chosen by PostMgr from the model's "url" data. path and the asset
            // bundle name are stored as given.
            ckmodelInfo.m_ModelUrl =  Singleton<PostMgr>.GetInst().GetPlatformModelUrl(_model, "url");
            ckmodelInfo.m_ABName = _model["name"].ToString();
            ckmodelInfo.path = path;

            JsonData animClipsInfo = _model["animclips"];
            int animCount = animClipsInfo.Count;
            List<ModelAnimData> animClipsList = new List<ModelAnimData>();

            // Declared outside the clip loop, so a clip whose textid is not in textDicPhysics
            // reuses the text of the clip before it. For textids 3 (stored as "Force") then 9
            // (absent), both steps get "Force". If the first clip's textid is absent, it gets "".
            // This only works when the texts have been resolved before the models.
            string animTextStr = "";

            for (int j = 0; j < animCount; j++)
            {
                string clips = animClipsInfo[j]["name"].ToString();
                int textid;
                // A missing or non-numeric textid becomes 0, so that clip looks up text id 0.
                int.TryParse(animClipsInfo[j]["textid"].ToString(), out textid);

                if (textDicPhysics.ContainsKey(textid))
                {
                    animTextStr = textDicPhysics[textid];
                }

                int audioiId;
                int.TryParse(animClipsInfo[j]["audioid"].ToString(), out audioiId);

                // Clips with an empty name are dropped, but the text they looked up still carries
                // over to the next clip.
                if (clips != "")
                {
                    ModelAnimData modelAnimData = new ModelAnimData();
                    modelAnimData.clips = clips;
                    modelAnimData.textStr = animTextStr;
                    modelAnimData.audioId = audioiId;
                    animClipsList.Add(modelAnimData);
                }
            }

            // The first list parsed for a model id wins; a later list for the same id is ignored.
            if (!modelAnimClipsDic.ContainsKey(ckmodelInfo.m_id))
            {
                modelAnimClipsDic.Add(ckmodelInfo.m_id, animClipsList);
            }

            m_KnowledgeManager.m_KnowledgeModelManager.CreateModelForPhysics(ckmodelInfo, delegate (GameObject target)
            {
                objectcallback(ckmodelInfo.m_id, target);
            });
        }
        if (callback != null)
        {
            callback();
        }
    }
    /// <summary>
    /// 解析按钮
    /// </summary>
    /// <param name="BInfo"></param>
    public void ResolverButtonForPhysics(JsonData BInfo, System.Action<int, GameObject> objectcallback, System.Action callback = null)
    {
        int count = BInfo.Count;

        // The buttons' parent is prepared before any button is created.
        m_KnowledgeManager.m_KUIManager.InitPhysicsButtonsParent();

        for (int i = 0; i < count; i++)
        {
            JsonData image = BInfo[i];
            // Every button is built from the same prefab path. Only its texts, images, position
            // and size come from the JSON.
            string path = "K/Button/RightBottomPhysics";

            if (path.Length <= 0)
            {
                DebugHelper.LogError("ResolverButton Path is Null!");
                continue;
            }

            CKButtonInfo ckInfo = new CKButtonInfo();
            // int.Parse throws a FormatException when eventid or id is not an integer.
            ckInfo.m_nEventID = int.Parse(image["eventid"].ToString());
            ckInfo.m_id = int.Parse(image["id"].ToString());
            ckInfo.m_strTips = image["text"].ToString();
            ckInfo.m_strImageURL = image["bg"].ToString();

            //使用updateprefs接口修改后按钮显示状态按钮重写成此
            if (image["highlightedurl"] != null)
            {
                ckInfo.m_HighlightedSpriteUrl = image["highlightedurl"].ToString();
            }

            if (image["pressedurl"] != null)
            {
                ckInfo.m_PressedSpriteUrl = image["pressedurl"].ToString();
            }
            ckInfo.m_UIPos = JsonToVector2(image["pos"]);
            ckInfo.m_UIsizeDelta = JsonToVector2(image["size"]);
            // The list index i is passed on, so buttons are numbered in JSON order.
            GameObject GoButton = m_KnowledgeManager.m_KUIManager.CreateButtonForPhysics(i, path, ckInfo);
            objectcallback(ckInfo.m_id, GoButton);
        }
        // Created after the list, so a back button exists even when BInfo is empty. If it has a
        // Button component, its clicks go to BackBtnClick.
        backBtnPhysics = m_KnowledgeManager.m_KUIManager.CreateBackBtnForPhysics("K/Button/RightBottomBackPhysics");
        if (backBtnPhysics.GetComponent<Button>() != null)
        {
            backBtnPhysics.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                BackBtnClick();
            });
        }
        if (callback != null)
        {
            callback();
        }
    }
    /// <summary>
    /// 解析图片
    /// </summary>
    /// <param name="Info"></param>
    public void ResolverImageForPhysics(JsonData Info, System.Action<int, GameObject> objectcallback, System.Action callback = null)
    {
        // An entry with an empty path is skipped with an error log and gets no object.
        for (int i = 0, count = Info.Count; i < count; i++)
        {
            JsonData image = Info[i];
            string path = image["path"].ToString();
            if (path.Length <= 0)
            {
                DebugHelper.LogError("ResolverImage Path is Null!");
                continue;
            }
            CKImageInfo ckInfo = new CKImageInfo();
            ckInfo.m_id = int.Parse(image["id"].ToString());
            JsonData infoDic = image["dic"];
            int imgCount = infoDic.Count;
            // Ends as the last entry's key, or 0 when "dic" is empty. That key is passed to
            // CreateImageForPhysics. When keys repeat, the first entry's image and layout are
            // kept.
            int key = 0;
            for (int j = 0; j < imgCount; j++)
            {
                JsonData img = infoDic[j];
                CKUIBase ckui = new CKUIBase();
                {
                    int _key = int.Parse(img["key"].ToString());
                    key = _key;
                    string val = img["val"].ToString();
                    ckui.m_UIPos = JsonToVector2(img["pos"]);
                    ckui.m_UIsizeDelta = JsonToVector2(img["size"]);
                    if (!ckInfo.m_DicImagesMap.ContainsKey(_key))
                    {
                        ckInfo.m_DicImagesMap.Add(_key, val);
                    }
                    if (!ckInfo.m_DicUIBaseMap.ContainsKey(_key))
                    {
                        ckInfo.m_DicUIBaseMap.Add(_key, ckui);
                    }
                }
            }
            GameObject imgTarget = m_KnowledgeManager.m_KUIManager.CreateImageForPhysics(key, path, ckInfo);
            objectcallback(ckInfo.m_id, imgTarget);
        }

        if (callback != null)
        {
            callback();
        }
    }
    /// <summary>
    /// 解析生命周期
    /// </summary>
    /// <param name="Info"></param>
    public void ResolverOpenStateForPhysics(JsonData Info, System.Action callback = null)
    {
        // Each element gives an event id under the JSON name "enventid", spelled as it is read
        // here, and the object ids it opens.
        int count = Info.Count;
        for (int i = 0; i < count; i++)
        {
            JsonData img = Info[i];
            List<int> openTargets = new List<int>();
            int eventid = int.Parse(img["enventid"].ToString());
            JsonData openInfo = img["objectids"];
            int openCount = openInfo.Count;
            // An event with no object ids is stored nowhere and takes no place in sortIdList.
            if (openCount > 0)
            {
                for (int j = 0; j < openCount; j++)
                {
                    int id = int.Parse(openInfo[j].ToString());
                    openTargets.Add(id);
                }
                // Event 0 is stored in OpenTargets but left out of sortIdList. It holds objects
                // shared by every base step: overlays hide them and BackBtnClick shows them again.
                m_KnowledgeManager.OpenTargets.Add(eventid, openTargets);

                if (eventid != 0)
                {
                    // Appended and never cleared here, so resolving twice without ClearAllData
                    // lists every event twice.
                    sortIdList.Add(eventid);
                }
            }
        }

        // The point window must already have been found, by Start, ClearAllData or
        // LoadPhysicsKnowledgeJson. The left and right arrows are hidden only when IsOneEvent
        // reports that there is nothing to step through.
        if (IsOneEvent(sortIdList))
        {
            cknowledgePointWindowPhysics.SetLeftAndRightActive(false);
        }
        else
        {
            cknowledgePointWindowPhysics.SetLeftAndRightActive(true);
        }

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Returns true when exactly one base id (below 100) is in the list and none of its model
    /// targets has more than one clip. For [1, 101], where event 1 opens model 7 with 3 clips, it
    /// returns false. For [1, 2], it returns false because there are two base ids. For [101], it
    /// returns false because there are no base ids.
    /// </summary>
    private bool IsOneEvent(List<int> list)
    {
        int num = 0;
        int countId = -1;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] < 100)
            {
                countId = list[i];
                ++num;
            }
        }
        if (num == 1)
        {
            if (m_KnowledgeManager.OpenTargets.ContainsKey(countId))
            {
                List<int> arr = m_KnowledgeManager.OpenTargets[countId];
                for (int j = 0; j < arr.Count; j++)
                {
                    if (m_KnowledgeManager.GetKnowledgeTargetDic().ContainsKey(arr[j]) && m_KnowledgeManager.GetKnowledgeTargetDic()[arr[j]].GetComponent<CKModel>() != null)
                    {
                        if (modelAnimClipsDic.ContainsKey(arr[j]))
                        {
                            if (modelAnimClipsDic[arr[j]].Count > 1)
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// The same test for overlay ids (100 or more). With exactly one overlay, it returns true
    /// unless one of that overlay's model targets has more than one clip.
    /// </summary>
    private bool IsOneEvent2(List<int> list)
    {
        int num = 0;
        int countId = -1;

        List<int> openNumList = new List<int>();

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] >= 100)
            {
                countId = list[i];
                openNumList.Add(countId);
                ++num;
            }
        }
        if (num == 1)
        {
            if (m_KnowledgeManager.OpenTargets.ContainsKey(countId))
            {
                List<int> arr = m_KnowledgeManager.OpenTargets[countId];
                for (int j = 0; j < arr.Count; j++)
                {
                    if (m_KnowledgeManager.GetKnowledgeTargetDic().ContainsKey(arr[j]) && m_KnowledgeManager.GetKnowledgeTargetDic()[arr[j]].GetComponent<CKModel>() != null)
                    {
                        if (modelAnimClipsDic.ContainsKey(arr[j]))
                        {
                            if (modelAnimClipsDic[arr[j]].Count > 1)
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }
        else
        {
            // With no overlays, this returns false. With several, only the open list of the last
            // overlay id is examined. The result is false when the first model target with clip
            // data, excluding the list's final id, is followed by a different id. It is true when
            // no such target exists, and false when that overlay has no open list.
            int tg_id = -1;
            for (int i = 0; i < openNumList.Count; i++)
            {
                if (m_KnowledgeManager.OpenTargets.ContainsKey(countId))
                {
                    List<int> arr = m_KnowledgeManager.OpenTargets[countId];
                    for (int j = 0; j < arr.Count - 1; j++)
                    {
                        if (m_KnowledgeManager.GetKnowledgeTargetDic().ContainsKey(arr[j]) && m_KnowledgeManager.GetKnowledgeTargetDic()[arr[j]].GetComponent<CKModel>() != null)
                        {
                            if (modelAnimClipsDic.ContainsKey(arr[j]))
                            {
                                // tg_id starts at -1, so the first model with clips is compared
                                // with the next target.
                                if (tg_id == -1)
                                {
                                    tg_id = arr[j];
                                    if (tg_id != arr[j + 1])
                                    {
                                        return false;
                                    }
                                }
                            }
                        }
                    }

                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// 返回按钮点击
    /// </summary>
    public void BackBtnClick()
    {
        if (null != backBtnPhysics)
        {
            backBtnPhysics.gameObject.SetActive(false);
        }
        cknowledgePointWindowPhysics.SetPlayBtnActive(false);
        CancelInvoke("SetPlayBtnActive");
        if (null != physicsCloseList && physicsCloseList.Count > 0)
        {
            // The overlay's objects are hidden first, so any object that also belongs to the base
            // step ends up visible again.
            ChangeGameObjectTypeForPhysics(physicsCloseList, false);
        }
        // When no base event has been shown yet (-1), only the overlay's objects are hidden.
        if (lastOpenEventId != -1)
        {
            // Event 0 is shown before the base event and the base event's close list is applied
            // last. An object that event 0 shows but the base step closes therefore ends hidden.
            if (m_KnowledgeManager.OpenTargets.ContainsKey(0))//更新
            {
                ChangeGameObjectTypeForPhysics(m_KnowledgeManager.OpenTargets[0], true);
            }
            if (m_KnowledgeManager.OpenTargets.ContainsKey(lastOpenEventId))
            {
                ChangeGameObjectTypeForPhysics(m_KnowledgeManager.OpenTargets[lastOpenEventId], true);
            }

            if (m_KnowledgeManager.CloseTargets.ContainsKey(lastOpenEventId))
            {
                ChangeGameObjectTypeForPhysics(m_KnowledgeManager.CloseTargets[lastOpenEventId], false);
            }
        }
        // After isBig is reset, the arrows are worked out again with the base-step rule, as in
        // ResolverOpenStateForPhysics.
        isBig = false;
        if (IsOneEvent(sortIdList))
        {
            cknowledgePointWindowPhysics.SetLeftAndRightActive(false);
        }
        else
        {
            cknowledgePointWindowPhysics.SetLeftAndRightActive(true);
        }
    }

    /// <summary>
    /// 状态机显示物体
    /// </summary>
    /// <param name="targets"></param>
    /// <param name="active"></param>
    void ChangeGameObjectTypeForPhysics(List<int> targets, bool active)
    {
        // Nothing is shown or hidden unless the user's knowledge type is "3".
        if (CUserInfoManager.instance.m_nCurrKnowledgeType != "3")
        {
            return;
        }
        // Showing clears curModelId. Each animated model in the list that has clip data then sets
        // it again, so the last such model in the list becomes current.
        if (active)
        {
            curModelId = -1;
        }

        for (int i = 0, count = targets.Count; i < count; i++)
        {
            int targetId = targets[i];
            GameObject target = null;
            if (m_KnowledgeManager.GetKnowledgeTargetDic().TryGetValue(targetId, out target))
            {
                if (target != null)
                {
                    //解决镜头1更新，模型被选中，切换到镜头2，模型说明不消失
                    if (!active && null == target.GetComponent<CKModel>() && target.transform.localScale == Vector3.one && target.activeSelf)
                    {
                        physicsOpenList.Add(targetId);
                    }

                    // Most objects are hidden only by zero scale and stay active. Cameras, audio
                    // objects and models are toggled further below.
                    target.transform.localScale = active ? Vector3.one : Vector3.zero;
                }

                // Cameras are switched on and off with their active state, not just their scale.
                if (target.GetComponent<Camera>() != null)
                {
                    target.SetActive(active);
                }

                // An audio object is always activated, and hiding disables only its AudioSource.
                // When it is shown, it becomes audioId, plays at once if voice is on and it is
                // marked auto, and every other parsed audio object is deactivated.
                if (target.GetComponent<AudioSource>() != null)
                {
                    target.SetActive(true);
                    target.GetComponent<AudioSource>().enabled = active;
                    if (active)
                    {
                        audioId = targetId;

                        if (CUserInfoManager.instance.IsOpenVoice)
                        {
                            // This log reads m_isAuto only when the target is in audioDicphysics.
                            Debug.Log("audioDicphysics.ContainsKey(targetId) + audioDicphysics[targetId].m_isAuto " + audioDicphysics.ContainsKey(targetId).ToString() + " " + (audioDicphysics.ContainsKey(targetId) && audioDicphysics[targetId].m_isAuto).ToString());
                            if (audioDicphysics.ContainsKey(targetId) && audioDicphysics[targetId].m_isAuto)
                            {
                                //需求v1.09（二）语音讲解默认开启时，第一个声音每次自动播放；可以选择开启内容讲解声音，默认开启自动播放声音。
                                target.SetActive(true);
                                target.GetComponent<AudioSource>().Play();
                                Debug.Log("target.GetComponent<AudioSource>().Play();");
                            }
                        }

                        foreach (CKAudioInfo info in audioDicphysics.Values)
                        {
                            if (info.m_id != targetId)
                            {
                                if (m_KnowledgeManager.GetKnowledgeTargetDic().ContainsKey(info.m_id))
                                {
                                    m_KnowledgeManager.GetKnowledgeTargetDic()[info.m_id].SetActive(false);
                                }
                            }
                        }
                    }
                }
                // An animated model being shown is opened with OCModel and its animation stopped.
                // When it has clip steps, it becomes curModelId and its first clip is posed on
                // frame 0 by SetModelAnimClips.
                if (active && target.GetComponent<CKModel>() != null && target.GetComponent<CKModel>().m_Animation != null)
                {
                    target.GetComponent<CKModel>().OCModel(active);
                    target.GetComponent<CKModel>().m_Animation.Stop();

                    if (modelAnimClipsDic.ContainsKey(targetId))
                    {
                        if (modelAnimClipsDic[targetId] != null && modelAnimClipsDic[targetId].Count > 0)
                        {
                            curModelId = targetId;

                            SetModelAnimClips(curModelId, 0);
                        }
                    }
                }
                // Models are also switched on and off with their active state.
                if (target.GetComponent<CKModel>() != null)
                {
                    target.SetActive(active);
                }
            }

            // This runs for shown ids even when they are missing from the object map. A stored
            // text for the id is written to the board.
            if (active)
            {
                if (textDicPhysics.ContainsKey(targetId))
                {
                    cknowledgePointWindowPhysics.SetBlackBoardText(textDicPhysics[targetId]);
                }

                if (m_KnowledgeManager.GetKnowledgeTargetDic().ContainsKey(targetId))
                {
                    // target was set by TryGetValue above, and the ContainsKey check guarantees it
                    // was found.
                    if (target.GetComponent<CKVideo>() != null)
                    {
                        // A shown video object enables the play button and stores its entry key
                        // and object id for PlayEventAnimAndVideo.
                        cknowledgePointWindowPhysics.SetPlayBtnActive(true);
                        if (videoDic.ContainsKey(targetId))
                        {
                            videoId = videoDic[targetId];
                            videoTargetId = targetId;
                        }
                    }

                    if (target.GetComponent<CKModel>() != null && target.GetComponent<CKModel>().m_Animation != null)
                    {
                        // The window is looked up again if its reference is null, and then the
                        // play button is shown for the animated model.
                        if (null == cknowledgePointWindowPhysics)
                        {
                            InitKnowledgeManagerPhysics();
                        }

                        cknowledgePointWindowPhysics.SetPlayBtnActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Linear search that returns true when id appears anywhere in list.
    /// </summary>
    private bool IsHaveTargetId(int id, List<int> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] == id)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Clears the selected video, so a play press after a step change cannot replay the previous
    /// step's video. A video object shown in the new step sets it again.
    /// </summary>
    private void initData()
    {
        videoId = -1;
        videoTargetId = -1;
    }
    /// <summary>
    /// 下一步
    /// </summary>
    public void PlayNextBtnClick()
    {
        // Does nothing until ResolverOpenStateForPhysics has listed at least one event.
        if (sortIdList == null || sortIdList.Count <= 0)
        {
            return;
        }
        initData();
        CancelInvoke("SetPlayBtnActive");
        // The play button is hidden when no model is current. Showing an event below may turn it
        // back on, for a video or an animated model.
        cknowledgePointWindowPhysics.SetPlayBtnActive(true);
        if (curModelId == -1)
        {
            cknowledgePointWindowPhysics.SetPlayBtnActive(false);
        }

        // The first press shows sortIdList[0]. If that event opens an animated model, its first
        // clip is posed.
        if (curEventIndex == -1)
        {
            curEventIndex = 0;
            int tempId = sortIdList[curEventIndex];
            ChangeEventForPhysics(tempId);

            int hasClipId = CheckIsHaveModelAnim(tempId);
            if (hasClipId != -1)
            {
                curModelId = hasClipId;
                SetModelAnimClips(hasClipId, 0);
            }

            return;
        }

        // In an overlay, the index first moves to the last overlay entry. With [1, 2, 3, 101, 102]
        // it becomes 4, steps to 5, and the wrap below sends it to 3, the first overlay.
        if (isBig)
        {
            curEventIndex = GetMinIndex();
        }

        ++curEventIndex;

        // Base steps wrap inside the base range. In [1, 2, 3, 101, 102], stepping past index 2
        // goes back to 0.
        if (!isBig)
        {
            if (curEventIndex > GetMaxIndex())
            {
                curEventIndex = 0;
            }
        }

        if (curEventIndex >= sortIdList.Count)
        {
            if (isBig)
            {
                curEventIndex = GetIndexById(1);
            }
            else
            {
                curEventIndex = GetIndexById(0);
            }
        }

        int currId = sortIdList[curEventIndex];

        // With no current model, the event at the new index is shown. If it opens an animated
        // model, clip 0 is posed and the clip index is reset.
        if (curModelId == -1)
        {
            curModelId = CheckIsHaveModelAnim(currId);
            if (curModelId != -1)
            {
                ChangeEventForPhysics(currId);
                curAnimNameIndex = 0;
                SetModelAnimClips(curModelId, 0);
            }
            else
            {
                ChangeEventForPhysics(currId);
            }
            return;
        }

        // A current model still has clips to walk, so the index advance is undone and the next
        // clip is tried instead. Clamping keeps the index valid when the advance had wrapped to 0.
        ++curAnimNameIndex;
        --curEventIndex;

        if (curEventIndex < 0)
        {
            curEventIndex = 0;
        }

        // With model 7 having 3 clips at clip index 0, presses pose clips 1 and 2. The fourth
        // press resets the clip index, advances the index again and shows the next event.
        if (curAnimNameIndex < modelAnimClipsDic[curModelId].Count)
        {
            SetModelAnimClips(curModelId, curAnimNameIndex);
        }
        else
        {
            curAnimNameIndex = 0;
            ++curEventIndex;
            ChangeEventForPhysics(currId);
            // The next event is shown here. curModelId is cleared only when that event opens no
            // animated model.
            if (CheckIsHaveModelAnim(currId) == -1)
            {
                curModelId = -1;
            }
        }
    }
    /// <summary>
    /// 上一步
    /// </summary>
    public void PlayPreBtnClick()
    {
        if (sortIdList == null || sortIdList.Count <= 0)
        {
            return;
        }
        initData();
        CancelInvoke("SetPlayBtnActive");
        cknowledgePointWindowPhysics.SetPlayBtnActive(true);
        if (curModelId == -1)
        {
            cknowledgePointWindowPhysics.SetPlayBtnActive(false);
        }
        // The first press shows the last entry in sortIdList and poses clip 0 of its animated
        // model, if it has one.
        if (curEventIndex == -1)
        {
            curEventIndex = sortIdList.Count - 1;
            int tempId = sortIdList[curEventIndex];
            ChangeEventForPhysics(tempId);
            int hasClipId = CheckIsHaveModelAnim(tempId);
            if (hasClipId != -1)
            {
                curModelId = hasClipId;
                SetModelAnimClips(hasClipId, 0);
            }
            return;
        }

        if (isBig)
        {
            curEventIndex = GetMinIndex();
        }

        // Going back past index 0 jumps to the entry before the first overlay, or to the end of
        // the list when the list starts with an overlay or has none. With [1, 2, 3, 101, 102],
        // index 0 goes to 2.
        --curEventIndex;

        if (curEventIndex < 0)
        {
            if (isBig)
            {
                curEventIndex = GetIndexById2(1);
            }
            else
            {
                curEventIndex = GetIndexById2(0);
            }
        }

        // In an overlay the index starts at the last overlay entry (4 in [1, 2, 3, 101, 102]) and
        // steps to 3. Because 3 is below 4, it is reset to the last entry (4).
        if (isBig)
        {
            if (curEventIndex < GetMinIndex())
            {
                curEventIndex = sortIdList.Count - 1;
            }
        }

        int currId = sortIdList[curEventIndex];
        // When no model is current, the event is shown. If it opens an animated model with clip
        // data, that model's last clip is posed.
        if (curModelId == -1)
        {
            curModelId = CheckIsHaveModelAnim(currId);
            if (curModelId != -1)
            {
                ChangeEventForPhysics(currId);
                if (modelAnimClipsDic.ContainsKey(curModelId))
                {
                    curAnimNameIndex = modelAnimClipsDic[curModelId].Count - 1;
                    SetModelAnimClips(curModelId, modelAnimClipsDic[curModelId].Count - 1);
                }
            }
            else
            {
                ChangeEventForPhysics(currId);
            }

            return;
        }

        // A current model steps back one clip, and the index move is undone so the event stays the
        // same.
        --curAnimNameIndex;
        ++curEventIndex;
        if (curAnimNameIndex >= 0)
        {
            SetModelAnimClips(curModelId, curAnimNameIndex);
        }
        else
        {
            // When the clips run out, the clip index is set from the current model's clip count,
            // the index is moved back and the event at currId is shown.
            curAnimNameIndex = modelAnimClipsDic[curModelId].Count - 1;
            --curEventIndex;
            ChangeEventForPhysics(currId);
            if (CheckIsHaveModelAnim(currId) == -1)
            {
                curModelId = -1;
            }
            else
            {
                if (modelAnimClipsDic.ContainsKey(curModelId))
                {
                    SetModelAnimClips(curModelId, curAnimNameIndex);
                }
            }
        }
    }
    /// <summary>
    /// 判断是否拥有模型动画
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    private int CheckIsHaveModelAnim(int id)
    {
        if (m_KnowledgeManager.OpenTargets.ContainsKey(id))
        {
            for (int i = 0; i < m_KnowledgeManager.OpenTargets[id].Count; i++)
            {
                int tempId = m_KnowledgeManager.OpenTargets[id][i];
                if (m_KnowledgeManager.GetKnowledgeTargetDic().ContainsKey(tempId) && m_KnowledgeManager.GetKnowledgeTargetDic()[tempId].GetComponent<CKModel>() != null)
                {
                    if (m_KnowledgeManager.GetKnowledgeTargetDic()[tempId].GetComponent<CKModel>().m_Animation != null)
                    {
                        return tempId;
                    }
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// For type 1, returns the index of the first overlay id (100 or more). In every other case,
    /// and when there is no overlay, it returns 0.
    /// </summary>
    private int GetIndexById(int type)
    {
        if (type == 1)
        {
            for (int i = 0; i < sortIdList.Count; ++i)
            {
                if (sortIdList[i] >= 100)
                {
                    return i;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// For type 0, returns the index just before the first overlay found at index 1 or later. [1,
    /// 2, 3, 101] gives 2. Otherwise it returns the last index.
    /// </summary>
    private int GetIndexById2(int type)
    {
        if (type == 0)
        {
            for (int i = 0; i < sortIdList.Count; ++i)
            {
                if (i >= 1)
                {
                    if (sortIdList[i] >= 100)
                    {
                        return i - 1;
                    }
                }
            }
        }
        return sortIdList.Count - 1;
    }

    /// <summary>
    /// Returns the index of the last base id (below 100), or 0 when there is none. [1, 2, 101]
    /// gives 1.
    /// </summary>
    private int GetMaxIndex()
    {
        int num = 0;
        for (int i = 0; i < sortIdList.Count; i++)
        {
            if (sortIdList[i] < 100)
            {
                num = i;
            }
        }
        return num;
    }

    /// <summary>
    /// Returns the index of the last overlay id (100 or more), or 0 when there is none. [1, 2, 101,
    /// 102] gives 3.
    /// </summary>
    private int GetMinIndex()
    {
        int num = 0;
        for (int i = 0; i < sortIdList.Count; i++)
        {
            if (sortIdList[i] >= 100)
            {
                num = i;
            }
        }
        return num;
    }

    /// <summary>
    /// 播放eventid
    /// </summary>
    /// <param name="type">0上一步 1下一步</param>
    public void PlayEventId(int type, int preId, int id, int nextId)
    {
        if (curModelId != -1)
        {
            // A current model without clip data blocks the step entirely.
            if (!modelAnimClipsDic.ContainsKey(curModelId) || modelAnimClipsDic[curModelId] == null || modelAnimClipsDic[curModelId].Count <= 0)
            {
                return;
            }
            if (type == 0)
            {
                --curAnimNameIndex;
                if (curAnimNameIndex < 0)
                {
                    ChangeEventForPhysics(preId);
                    if (preId == id)
                    {
                        curAnimNameIndex = modelAnimClipsDic[curModelId].Count - 1;
                        SetModelAnimClips(curModelId, curAnimNameIndex);
                        return;
                    }
                }
                SetModelAnimClips(curModelId, curAnimNameIndex);
            }
            else if (type == 1)
            {
                ++curAnimNameIndex;
                if (curAnimNameIndex >= modelAnimClipsDic[curModelId].Count)
                {
                    ChangeEventForPhysics(nextId);

                    if (nextId == id)
                    {
                        curAnimNameIndex = 0;
                        SetModelAnimClips(curModelId, curAnimNameIndex);
                        return;
                    }
                }

                SetModelAnimClips(curModelId, curAnimNameIndex);
            }
        }
        else
        {
            ChangeEventForPhysics(id);
        }
    }
    /// <summary>
    /// 手动改变EventId
    /// </summary>
    /// <param name="id"></param>
    public void ChangeEventForPhysics(int id)
    {
        if (CGameManager.instance.m_CurrKCode != "3")
        {
            return;
        }
        else
        {
            if (id < 0)
            {
                return;
            }

            // Only base ids are remembered, so an overlay can hide, and BackBtnClick can restore,
            // the base step that was shown before it.
            if (id < 100)
            {
                lastOpenEventId = id;
            }

            // The hidden-object record and the overlay list are emptied before anything is shown
            // or hidden, so they describe only this change.
            if (null != physicsOpenList && physicsOpenList.Count > 0)
            {
                physicsOpenList.Clear();
            }
            if (null != physicsCloseList && physicsCloseList.Count > 0)
            {
                physicsCloseList.Clear();
            }

            // Ids from 100 up open an overlay step: the current base step's items and the shared
            // items under event 0 are hidden, the overlay's items are shown and remembered in
            // physicsCloseList so the back button can hide them again. An id of exactly 100 is an
            // overlay id, as in sortIdList, GetMinIndex and IsOneEvent2.
            if (id >= 100)
            {
                isBig = true;
                // The base step's objects are hidden before the overlay's objects are shown, so
                // objects shared by both end up visible.
                if (m_KnowledgeManager.OpenTargets.ContainsKey(lastOpenEventId))
                {
                    ChangeGameObjectTypeForPhysics(m_KnowledgeManager.OpenTargets[lastOpenEventId], false);
                    // Event 0 is hidden too when the content defines it.
                    if (m_KnowledgeManager.OpenTargets.ContainsKey(0))
                    {
                        ChangeGameObjectTypeForPhysics(m_KnowledgeManager.OpenTargets[0], false);
                    }
                }
                if (m_KnowledgeManager.OpenTargets.ContainsKey(id))
                {
                    ChangeGameObjectTypeForPhysics(m_KnowledgeManager.OpenTargets[id], true);
                    // A separate list is built, so the Clear on physicsCloseList at the next event
                    // change does not empty OpenTargets[id] itself.
                    List<int> ids = new List<int>();
                    for (int i = 0; i < m_KnowledgeManager.OpenTargets[id].Count; i++)
                    {
                        ids.Add(m_KnowledgeManager.OpenTargets[id][i]);
                    }

                    physicsCloseList = ids;

                    // The arrows are worked out with the overlay rule in IsOneEvent2.
                    if (IsOneEvent2(sortIdList))
                    {
                        cknowledgePointWindowPhysics.SetLeftAndRightActive(false);
                    }
                    else
                    {
                        cknowledgePointWindowPhysics.SetLeftAndRightActive(true);
                    }
                }
                // The back button is activated and set to full scale, so it shows whether it was
                // hidden by its active state or by zero scale.
                if (null != backBtnPhysics)
                {
                    backBtnPhysics.gameObject.SetActive(true);
                    backBtnPhysics.gameObject.transform.localScale = Vector3.one;
                }
            }
            else
            {
                // A base step shows its open list and then hides its close list. The previous
                // step's objects are hidden only when they appear in this event's close list.
                isBig = false;
                if (m_KnowledgeManager.OpenTargets.ContainsKey(id))
                {
                    ChangeGameObjectTypeForPhysics(m_KnowledgeManager.OpenTargets[id], true);
                }
                if (m_KnowledgeManager.CloseTargets.ContainsKey(id))
                {
                    ChangeGameObjectTypeForPhysics(m_KnowledgeManager.CloseTargets[id], false);
                }
            }
        }
    }

    /// <summary>
    /// 演示点击
    /// </summary>
    public void PlayBtnClick()
    {
        PlayEventAnimAndVideo();
    }
    /// <summary>
    /// 播放视频和动画
    /// </summary>
    private void PlayEventAnimAndVideo()
    {
        // The clip at curAnimNameIndex plays from time 0 at normal speed. The play button is
        // hidden until the clip's length in seconds has passed, when the Invoke calls
        // SetPlayBtnActive by name.
        if (curModelId != -1)
        {
            CancelInvoke("SetPlayBtnActive");
            Animation curAnim = m_KnowledgeManager.GetKnowledgeTargetDic()[curModelId].GetComponent<CKModel>().m_Animation;
            // An empty clip list or an index past its end gets an error log and nothing plays.
            if (modelAnimClipsDic[curModelId] == null || modelAnimClipsDic[curModelId].Count == 0 || curAnimNameIndex >= modelAnimClipsDic[curModelId].Count)
            {
                DebugHelper.LogError("设置模型动画失败：modelId=" + curModelId + "animIndex=" + curAnimNameIndex);
                return;
            }

            curAnim.clip = curAnim.GetClip(modelAnimClipsDic[curModelId][curAnimNameIndex].clips);
            if (curAnim.clip == null)
            {
                DebugHelper.LogError("动画名称错误：" + modelAnimClipsDic[curModelId][curAnimNameIndex].clips);
                return;
            }
            curAnim[modelAnimClipsDic[curModelId][curAnimNameIndex].clips].speed = 1.0f;
            curAnim[modelAnimClipsDic[curModelId][curAnimNameIndex].clips].time = 0.0f;
            curAnim.Play();
            cknowledgePointWindowPhysics.SetPlayBtnActive(false);

            // Invoke finds the method by its name string, so renaming SetPlayBtnActive breaks the
            // button's return. CancelInvoke calls elsewhere use the same string.
            Invoke("SetPlayBtnActive", curAnim.clip.length);
        }
        else if (videoId != -1 && videoTargetId != -1)
        {
            m_KnowledgeManager.GetKnowledgeTargetDic()[videoTargetId].GetComponent<CKVideo>().PlayVideoForPhysics(videoId);
        }
    }
    /// <summary>
    /// 展示Btn
    /// </summary>
    public void SetPlayBtnActive()
    {
        cknowledgePointWindowPhysics.SetPlayBtnActive(true);
    }
    /// <summary>
    /// 设置模型的动画
    /// </summary>
    /// <param name="modelId"></param>
    /// <param name="animIndex"></param>
    private void SetModelAnimClips(int modelId, int animIndex)
    {
        // Does nothing unless the id maps to an object with a CKModel that has an Animation.
        if (m_KnowledgeManager.GetKnowledgeTargetDic().ContainsKey(modelId) && m_KnowledgeManager.GetKnowledgeTargetDic()[modelId] != null && m_KnowledgeManager.GetKnowledgeTargetDic()[modelId].GetComponent<CKModel>() != null && m_KnowledgeManager.GetKnowledgeTargetDic()[modelId].GetComponent<CKModel>().m_Animation != null)
        {
            Animation curAnim = m_KnowledgeManager.GetKnowledgeTargetDic()[modelId].GetComponent<CKModel>().m_Animation;
            foreach (AnimationState ani in curAnim)
            {
                ResetAni(curAnim, ani.name);
            }
            // An index past the end of the list, or an empty list, gets an error log after the
            // reset, so the model is left at rest.
            if (modelAnimClipsDic[modelId] == null || modelAnimClipsDic[modelId].Count == 0 || animIndex >= modelAnimClipsDic[modelId].Count)
            {
                DebugHelper.LogError("设置模型动画失败：modelId=" + modelId + "animIndex=" + animIndex);
                return;
            }

            curAnim.clip = curAnim.GetClip(modelAnimClipsDic[modelId][animIndex].clips);
            if (curAnim.clip != null)
            {
                curAnim[modelAnimClipsDic[modelId][animIndex].clips].speed = 0.0f;
                curAnim[modelAnimClipsDic[modelId][animIndex].clips].time = 0.0f;
                curAnim.Play();
            }
            else
            {
                // A clip name that the Animation does not have gets an error log and a tip asking
                // the user to clear the local cache and retry.
                DebugHelper.LogError("动画名称错误：" + modelAnimClipsDic[modelId][animIndex].clips);
                MonoSingleton<CommonTips>.GetInst().ShowTips("资源异常，\n请前往设置清除本地缓存，\n再重试", true);
            }

            // Non-empty step text replaces the board text; empty text leaves it as it was.
            if (modelAnimClipsDic[modelId][animIndex].textStr != "")
            {
                cknowledgePointWindowPhysics.SetBlackBoardText(modelAnimClipsDic[modelId][animIndex].textStr);
            }
            // PlayAudio reads curModelId and curAnimNameIndex, so both are set to the modelId and
            // animIndex parameters for the call and restored afterwards.
            if (audioDicphysics.ContainsKey(modelAnimClipsDic[modelId][animIndex].audioId))
            {
                int lastModelId = curModelId;
                int lastAnimNameIndex = curAnimNameIndex;
                curModelId = modelId;
                curAnimNameIndex = animIndex;
                PlayAudio();
                curModelId = lastModelId;
                curAnimNameIndex = lastAnimNameIndex;
            }
        }
    }
    /// <summary>
    /// 停止动画也清楚重置。
    /// </summary>
    /// <param name="ani"></param>
    /// <param name="name"></param>
    public void ResetAni(Animation ani, string name)
    {
        var state = ani[name];
        ani.Play(name);
        state.time = 0;
        ani.Sample();
        state.enabled = false;
    }

    /// <summary>
    /// Returns the name of the first state reported as playing, or null when none is.
    /// </summary>
    public string GetAnimationClipName(Animation anim)
    {
        foreach (AnimationState state in anim)
        {
            if (anim.IsPlaying(state.name))
            {
                return state.name;
            }
        }
        return null;
    }
    /// <summary>
    /// 根据ID，播放音频
    /// </summary>
    private void PlayAudio()
    {
        if (m_KnowledgeManager.GetKnowledgeTargetDic().ContainsKey(modelAnimClipsDic[curModelId][curAnimNameIndex].audioId) && m_KnowledgeManager.GetKnowledgeTargetDic()[modelAnimClipsDic[curModelId][curAnimNameIndex].audioId].GetComponent<AudioSource>() != null)
        {
            audioId = modelAnimClipsDic[curModelId][curAnimNameIndex].audioId;
            if (audioDicphysics[modelAnimClipsDic[curModelId][curAnimNameIndex].audioId].m_isAuto)
            {
                //需求v1.09（二）语音讲解默认开启时，第一个声音每次自动播放；可以选择开启内容讲解声音，默认开启自动播放声音。
                if (CUserInfoManager.instance.IsOpenVoice)
                {
                    m_KnowledgeManager.GetKnowledgeTargetDic()[modelAnimClipsDic[curModelId][curAnimNameIndex].audioId].SetActive(true);
                    m_KnowledgeManager.GetKnowledgeTargetDic()[modelAnimClipsDic[curModelId][curAnimNameIndex].audioId].GetComponent<AudioSource>().Play();
                    Debug.Log("m_KnowledgeManager.GetKnowledgeTargetDic()[modelAnimClipsDic[curModelId][curAnimNameIndex].audioId].GetComponent<AudioSource>().Play();");
                }
            }

            foreach (CKAudioInfo info in audioDicphysics.Values)
            {
                if (info.m_id != modelAnimClipsDic[curModelId][curAnimNameIndex].audioId)
                {
                    if (m_KnowledgeManager.GetKnowledgeTargetDic().ContainsKey(info.m_id))
                    {
                        m_KnowledgeManager.GetKnowledgeTargetDic()[info.m_id].SetActive(false);
                    }
                }
            }
        }
    }
    /// <summary>
    /// 清楚所有数据
    /// </summary>
    public void ClearAllData()
    {
        curModelId = -1;
        videoId = -1;
        videoTargetId = -1;

        if (null != videoDic && videoDic.Count > 0)
        {
            videoDic.Clear();
        }
        if (null != textDicPhysics && textDicPhysics.Count > 0)
        {
            textDicPhysics.Clear();
        }
        if (null != audioDicphysics && audioDicphysics.Count > 0)
        {
            audioDicphysics.Clear();
        }
        if (null != modelAnimClipsDic && modelAnimClipsDic.Count > 0)
        {
            modelAnimClipsDic.Clear();
        }
        if (null != physicsLoadABDic && physicsLoadABDic.Count > 0)
        {
            physicsLoadABDic.Clear();
        }
        backBtnPhysics = null;
        if (null != sortIdList && sortIdList.Count > 0)
        {
            sortIdList.Clear();
        }
        curEventIndex = -1;
        isBig = false;
        curAnimNameIndex = 0;
        lastOpenEventId = -1;
        if (null != physicsOpenList && physicsOpenList.Count > 0)
        {
            physicsOpenList.Clear();
        }
        if (null != physicsCloseList && physicsCloseList.Count > 0)
        {
            physicsCloseList.Clear();
        }

        InitKnowledgeManagerPhysics();
    }

    #region//JSON2Vector

    /// <summary>
    /// JsonData转Vector2
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    Vector2 JsonToVector2(JsonData data)
    {
        Vector2 v;
        v.x = 0; v.y = 0;
        float.TryParse(data.TryParse("x"), out v.x);
        float.TryParse(data.TryParse("y"), out v.y);
        return v;
    }
    /// <summary>
    /// JsonData转Vector3
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    Vector3 JsonToVector3(JsonData data)
    {
        Vector3 v;
        v.x = 0; v.y = 0; v.z = 0;
        float.TryParse(data.TryParse("x"), out v.x);
        float.TryParse(data.TryParse("y"), out v.y);
        float.TryParse(data.TryParse("z"), out v.z);
        return v;
    }
    #endregion


    /// <summary>
    /// 获取物理知识点窗口并清除其事件
    /// </summary>
    private void InitKnowledgeManagerPhysics()
    {
        // The lookup by name runs up to three times. The reference is replaced only when the
        // object exists and carries the component.
        if (GameObject.Find("CKnowledgePointWindowPhysics") != null && GameObject.Find("CKnowledgePointWindowPhysics").GetComponent<CKnowledgePointWindowPhysics>() != null)
        {
            cknowledgePointWindowPhysics = GameObject.Find("CKnowledgePointWindowPhysics").GetComponent<CKnowledgePointWindowPhysics>();
            cknowledgePointWindowPhysics.ClearEventsForPhysics();
        }
    }

    /// <summary>
    /// Replays audioId when it maps to an object with an AudioSource. The source is re-enabled
    /// first, because hiding only disables it. It plays only when voice is on, but every other
    /// parsed audio object is deactivated either way.
    /// </summary>
    public void PlayAudioBySoundBtn()
    {
        if (audioId != -1
            && m_KnowledgeManager.GetKnowledgeTargetDic().ContainsKey(audioId)
            && m_KnowledgeManager.GetKnowledgeTargetDic()[audioId].GetComponent<AudioSource>() != null)
        {
            if (CUserInfoManager.instance.IsOpenVoice)
            {
                m_KnowledgeManager.GetKnowledgeTargetDic()[audioId].SetActive(true);
                m_KnowledgeManager.GetKnowledgeTargetDic()[audioId].GetComponent<AudioSource>().enabled = true;
                Debug.Log("m_KnowledgeManager.GetKnowledgeTargetDic()[audioId].GetComponent<AudioSource>().enabled = true;");
                m_KnowledgeManager.GetKnowledgeTargetDic()[audioId].GetComponent<AudioSource>().Play();
                Debug.Log("m_KnowledgeManager.GetKnowledgeTargetDic()[audioId].GetComponent<AudioSource>().Play();");
            }

            foreach (CKAudioInfo info in audioDicphysics.Values)
            {
                if (info.m_id != audioId)
                {
                    if (m_KnowledgeManager.GetKnowledgeTargetDic().ContainsKey(info.m_id))
                    {
                        m_KnowledgeManager.GetKnowledgeTargetDic()[info.m_id].SetActive(false);
                    }
                }
            }
        }
    }
}
