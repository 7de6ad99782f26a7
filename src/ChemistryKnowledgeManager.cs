/*
 * Builds the UI and model hooks of a chemistry knowledge point from its JSON config.
 * LoadChemistryKnowledgeJson parses the progress bars, event lists, button lists, model labels and
 * experiment panels at once. It instances prefabs from Resources or asset bundles under the
 * knowledge UI parent and passes each created object, with its ID, to the caller's callback. It
 * also keeps the JSON and that callback. When the loading-progress event reports completion for
 * knowledge type "5", it parses the "modelmesh" node and then drops both references. That node
 * adds CKModelMeshLight to parts of targets found through GetKnowledgeTargrt. Most created objects
 * start at zero scale, while experiment panels start inactive.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChemistryKnowledgeManager : MonoBehaviour
{
    /// <summary>
    /// Set only by the first instance to wake; later instances are not reachable through it.
    /// </summary>
    public static ChemistryKnowledgeManager instance;

    //K管理器实例
    public  CKnowledgeManager m_KnowledgeManager;

    //读出的配置文件
    private JsonData m_ChemistryJsonData;
    //初始化完成回调
    private Action<int, GameObject> m_callback;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Subscribing in Start pairs with the removal in OnDestroy, so the handler does not
        // outlive this component.
        Singleton<EventMgr>.GetInst().AddEventListener<int>(EventID.LOADING_PROGRESS, LoadingKnowledgePoint);
    }

    private void OnDestroy()
    {
        Singleton<EventMgr>.GetInst().RemoveEventListener<int>(EventID.LOADING_PROGRESS, LoadingKnowledgePoint);
    }

    /// <summary>
    /// 监听加载进度，在加载百分比满了后才解析数据
    /// </summary>
    /// <param name="progress"></param>
    private void LoadingKnowledgePoint(int progress)
    {
        // Any progress value of 1 or more counts as finished.
        if (progress >= 1)
        {
            // Only knowledge type "5" triggers mesh parsing. For other types the stored JSON and
            // callback are kept as they are.
            if (CUserInfoManager.instance.m_nCurrKnowledgeType == "5")
            {
                if (m_ChemistryJsonData != null)
                {
                    //解析ModeleMesh
                    if (m_callback != null && m_ChemistryJsonData.Contains("modelmesh"))
                    {
                        ResolverModelMeshLight(m_ChemistryJsonData["modelmesh"], m_callback);
                    }
                    // Cleared after use so that a repeated completion event does nothing until
                    // LoadChemistryKnowledgeJson stores new data; without this, the highlights
                    // would be added twice.
                    m_ChemistryJsonData = null;
                    m_callback = null;
                }
            }
        }
    }
   
    /// <summary>
    /// 解析各个节点
    /// </summary>
    /// <param name="json"></param>
    /// <param name="callback"></param>
    public void LoadChemistryKnowledgeJson(JsonData json, Action<int, GameObject> objectcallback, Action callback = null)
    {
        // Stored for LoadingKnowledgePoint. A second call before loading completes replaces the
        // pending data and callback.
        m_ChemistryJsonData = json;
        m_callback = objectcallback;

        //进度
        ResolverChemistryPlayerProgress(json["progressinfo"], objectcallback);
        //事件显示
        if (json.Contains("eventlits"))
        {
            ResolverChemistryUIEventList(json["eventlits"], objectcallback);
        }
        //动画演示按钮
        if (json.Contains("buttonlist"))
        {
            ResolverButtonList(json["buttonlist"], objectcallback);
        }
        //模型标签
        ResolverModellabel(json["modellabel"], objectcallback);

        //解析实验UI
        try
        {
            // Any exception from the experiment panels is logged and reported, so a bad
            // "experimentinfo" node never stops the completion callback.
            if (json.Contains("experimentinfo"))
            {
                ResolverExperimentPanel(json["experimentinfo"], objectcallback);
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            Singleton<EventMgr>.GetInst().EventTrigger(EventID.LOADING_ERROR);
        }
       

        // An exception from any node before the experiment panels is not caught here, and it skips
        // this callback.
        if (callback != null)
        {
            callback();
        }
    }



    #region 技术部分功能
    /// <summary>
    /// Loads resName from the bundle at abpath, with the current knowledge version as suffix, then
    /// parents a copy under the UI root, names it resName and hands it to initcallback. A missing
    /// asset returns without calling initcallback.
    /// </summary>
    private void CreateChemistryABGameObject(string abpath, string name, Action<GameObject> initcallback)
    {
        GameObject obj = null;
        //从ab包读资源
        string url = abpath;
        string resName = name;
        string suffix = CUserInfoManager.instance.m_CurrKnowledgeVersion;//新增，为资源路劲名称添加版本名称
        CABManager.instance.LoadAssetBundle(url,suffix, delegate (string urlhead, AssetBundle ab)
        {
            obj = (GameObject)ab.LoadAsset(resName);
            if (obj == null)
            {
                return;
            }
            GameObject chilObj = UIHelper.AddUIChild(obj, m_KnowledgeManager.m_KUIManager.m_UIParent);
            chilObj.name = resName;
            initcallback(chilObj);
        });
    }

    /// <summary>
    /// Instantiates the K/ChemistryPlayerProgress prefab from Resources under the UI parent, names
    /// it and passes it to initcallback before returning; abpath takes no part in choosing the
    /// object.
    /// </summary>
    private void CreateChemistryProgessGameObject(string abpath, string name, Action<GameObject> initcallback)
    {
        string resName = name;
        string suffix = CUserInfoManager.instance.m_CurrKnowledgeVersion;//新增，为资源路劲名称添加版本名称
                                                                         //从 Resource 文件夹中读资源
        GameObject childObj = UIHelper.AddUIChild((GameObject)Resources.Load("K/ChemistryPlayerProgress", typeof(GameObject)), m_KnowledgeManager.m_KUIManager.m_UIParent);
        childObj.name = resName;
        initcallback(childObj);
    }
    /// <summary>
    /// 加载ABbao
    /// </summary>
    /// <param name="abpath">abpath</param>
    /// <param name="initcallback">initcallback初始化方法 </param>
    private void GetABResources(string abpath, Action<AssetBundle> initcallback)
    {
        string url = abpath;
        string resName = this.name;
        string suffix = CUserInfoManager.instance.m_CurrKnowledgeVersion;//新增，为资源路劲名称添加版本名称
        CABManager.instance.LoadAssetBundle(url, suffix, delegate (string urlhead, AssetBundle ab)
        {
            initcallback(ab);
        });
    }
    #endregion
    #region 解析Json

    /// <summary>
    /// 解析进度
    /// </summary>
    /// <param name="data">ProgressInfo列表</param>
    /// <param name="objectcallback"></param>
    /// <param name="callback"></param>
    public void ResolverChemistryPlayerProgress(JsonData data, Action<int, GameObject> objectcallback, Action callback = null)
    {
        //解析进度
        int progressinfo_count = data.Count;
        for (int i = 0; i < progressinfo_count; i++)
        {
            //模型列表
            JsonData progressinfo = data[i];
            // The platform URL is only stored in modelinfo.path, since the bar itself comes from
            // Resources.
            string progressinfopath = Singleton<PostMgr>.GetInst().GetPlatformModelUrl(progressinfo, "url");
            CKPlayerProgressInfo modelinfo = new CKPlayerProgressInfo();
            // An entry with an empty id is skipped without creating anything; a non-numeric id
            // throws from int.Parse.
            if (progressinfo["id"].ToString().Length > 0)
            {
                modelinfo.m_id = int.Parse(progressinfo["id"].ToString());
                modelinfo.m_ResName = progressinfo["name"].ToString();
                modelinfo.path = progressinfopath;
                modelinfo.m_UIPos = m_KnowledgeManager.JsonToVector2(progressinfo["pos"]);
                modelinfo.m_UIsizeDelta = m_KnowledgeManager.JsonToVector2(progressinfo["size"]);
                // Each item adds one slider event. For example, {enventid 3, endenventid 4,
                // maxvalue 0.5} yields a CSliderEventInfo holding exactly those three values.
                JsonData buttonlits = progressinfo["buttonlits"];
                int enevtcount = buttonlits.Count;
                //添加事件列表
                for (int j = 0; j < enevtcount; j++)
                {
                    //事件
                    JsonData eventlist = buttonlits[j];
                    CSliderEventInfo eventinfo = new CSliderEventInfo();
                    eventinfo.m_EventID = int.Parse(eventlist["enventid"].ToString());
                    eventinfo.m_EndEventID = int.Parse(eventlist["endenventid"].ToString());
                    eventinfo.m_fMaxValue = float.Parse(eventlist["maxvalue"].ToString());//设置最大值->这个值控制了Slider的滑动进度
                    modelinfo.m_SliderEventInfo.Add(eventinfo);
                }
                // modelinfo is declared inside the loop, so each lambda captures its own entry and
                // each bar is initialised with its own data.
                CreateChemistryProgessGameObject(progressinfopath, modelinfo.m_ResName, delegate (GameObject obj)
                {
                    CKPlayerProgress play = obj.GetComponent<CKPlayerProgress>();
                    //解析数据=》按钮列表=》加载资源=》获取对应脚本=》执行初始化函数=》回调
                    obj.name = "PlayerProgress" + modelinfo.m_id;
                    //初始化
                    play.InitPlayerProgress(modelinfo);
                    //设置偏移
                    obj.GetComponent<RectTransform>().anchoredPosition = modelinfo.m_UIPos;
                    //设置长宽
                    obj.GetComponent<RectTransform>().sizeDelta = modelinfo.m_UIsizeDelta;
                    // At zero scale the bar is invisible until something scales it up.
                    obj.transform.localScale = Vector3.zero;
                    // The caller gets the bar under the entry id, then the bar joins the UI target
                    // list.
                    objectcallback(modelinfo.m_id, obj);
                    m_KnowledgeManager.m_KUIManager.m_UITargets.Add(obj);
                });
            }
        }

        // Progress bars are created synchronously, so every bar exists by the time this callback
        // runs.
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// 解析事件显示列表
    /// </summary>
    /// <param name="data"></param>
    /// <param name="objectcallback"></param>
    /// <param name="callback"></param>
    public void ResolverChemistryUIEventList(JsonData data, Action<int, GameObject> objectcallback, Action callback = null)
    {
        //事件显示面板
        int eventlitslist_count = data.Count;
        for (int i = 0; i < eventlitslist_count; i++)
        {
            //模型列表
            JsonData eventlits = data[i];
            // This url is used as given, unlike the progress and button nodes, which pass through
            // GetPlatformModelUrl.
            string eventlitspath = eventlits["url"].ToString();
            CUIEventListInfo uiel = new CUIEventListInfo();
            uiel.m_id = int.Parse(eventlits["id"].ToString());
            uiel.m_ResName = eventlits["name"].ToString();
            uiel.path = eventlitspath;
            uiel.m_UIPos = m_KnowledgeManager.JsonToVector2(eventlits["pos"]);
            uiel.m_UIsizeDelta = m_KnowledgeManager.JsonToVector2(eventlits["size"]);
            // Each item maps a key event ID to a list of event IDs; for example, {enventid 7,
            // events [8, 9]} adds key 7 with the list [8, 9].
            JsonData lits = eventlits["lits"];
            int listcount = lits.Count;
            //添加事件列表
            for (int j = 0; j < listcount; j++)
            {
                //事件
                JsonData eventlist = lits[j];
                int enventid = int.Parse(eventlist["enventid"].ToString());
                JsonData events = eventlist["events"];
                int eventcount = events.Count;
                List<int> eventlist1 = new List<int>();
                for (int k = 0; k < eventcount; k++)
                {
                    int eventid = int.Parse(events[k].ToString());
                    eventlist1.Add(eventid);
                }
                // A repeated key keeps its first list, and later duplicates are dropped.
                if (!uiel.m_EventIDMap.ContainsKey(enventid))
                {
                    uiel.m_EventIDMap.Add(enventid, eventlist1);
                }
            }

            // The object comes from the asset bundle at the url. The lambda captures this
            // iteration's uiel, so each panel gets its own map.
            CreateChemistryABGameObject(eventlitspath, uiel.m_ResName, delegate (GameObject obj)
            {
                CUIEventList uil = obj.GetComponent<CUIEventList>();
                //解析数据=》按钮列表=》加载资源=》获取对应脚本=》执行初始化函数=》回调
                obj.transform.localRotation = Quaternion.identity;
                // Rotation is reset and scale set to zero before CreatEventMap, so the panel stays
                // invisible through setup.
                obj.transform.localScale = Vector3.zero;
                uil.CreatEventMap(uiel);
            
                //设置偏移
                obj.GetComponent<RectTransform>().anchoredPosition = uiel.m_UIPos;
                //设置长宽
                obj.GetComponent<RectTransform>().sizeDelta = uiel.m_UIsizeDelta;
                // The caller gets the panel under its id before it joins the UI target list.
                objectcallback(uiel.m_id, obj);
                m_KnowledgeManager.m_KUIManager.m_UITargets.Add(obj);
            });
        }
        if (callback != null)
        {
            callback();
        }
    }


    /// <summary>
    /// 解析动画演示按钮列表
    /// </summary>
    /// <param name="data">ButtonList列表</param>
    /// <param name="objectcallback"></param>
    /// <param name="callback"></param>

    public void ResolverButtonList(JsonData data, Action<int, GameObject> objectcallback, Action callback = null)
    {
        int buttonlist_count = data.Count;
        // Each entry becomes one button list built from the K/ButtonList prefab in Resources; the
        // platform URL is only stored in lbi.path.
        for (int i = 0; i < buttonlist_count; i++)
        {
            JsonData buttonlist = data[i];

            CKListButtonInfo lbi = new CKListButtonInfo();
            lbi.m_id = int.Parse(buttonlist["id"].ToString());
            lbi.m_strName = buttonlist["name"].ToString();
            lbi.path = Singleton<PostMgr>.GetInst().GetPlatformModelUrl(buttonlist, "url");
            DebugHelper.Log("lbi.path=" + lbi.path);
		    lbi.m_UIPos = m_KnowledgeManager.JsonToVector2(buttonlist["pos"]);
            JsonData buttons = buttonlist["buttons"];
            int buttoncount = buttons.Count;
            // Each button carries an event ID, an id, a background image name and an icon name, in
            // JSON order.
            for (int j = 0; j < buttoncount; j++)
            {
                JsonData button = buttons[j];
                ListButtonInfo button1 = new ListButtonInfo();
                button1.m_nEventID = int.Parse(button["enventid"].ToString());
                button1.m_ID = int.Parse(button["id"].ToString());
                button1.m_strImageName = button["bgname"].ToString();
                button1.m_strIconName = button["iconname"].ToString();
                lbi.m_ListButtonInfos.Add(button1);
            }
            // The prefab is loaded per entry. If it is missing, the entry is skipped after its
            // data has already been parsed.
            GameObject target = (GameObject)Resources.Load("K/ButtonList", typeof(GameObject));
            if (target == null)
            {
                continue;
            }
            GameObject childObj = UIHelper.AddUIChild(target, m_KnowledgeManager.m_KUIManager.m_UIParent);
            CButtonList cbl = childObj.GetComponent<CButtonList>();
            childObj.transform.localRotation = Quaternion.identity;
            childObj.transform.localScale = Vector3.zero;
            // objectcallback is passed into InitButtonList and is also called below for the list
            // object itself.
            cbl.InitButtonList(lbi, objectcallback);
            // The name is set after InitButtonList, so the object still has its instance name
            // during init.
            childObj.name = lbi.m_strName;
            objectcallback(lbi.m_id, childObj);
            m_KnowledgeManager.m_KUIManager.m_UITargets.Add(childObj);
        }
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// 解析模型标签
    /// </summary>
    /// <param name="data"></param>
    /// <param name="objectcallback"></param>
    /// <param name="callback"></param>
    public void ResolverModellabel(JsonData data, Action<int, GameObject> objectcallback, Action callback = null)
    {
        int modellabel_count = data.Count;
        for (int i = 0; i < modellabel_count; i++)
        {
            //模型列表
            JsonData modellabel = data[i];
            // This node reads its bundle address from "path" rather than "url". The bundle holds
            // the label prefab named by "name".
            string path = Singleton<PostMgr>.GetInst().GetPlatformModelUrl(modellabel, "path");
            string name = modellabel["name"].ToString();
            JsonData labels = modellabel["label"];
            int labelcount = labels.Count;
            // All labels of one entry share one prefab name and one bundle, while each
            // CKModelLabelInfo carries its own events.
            List<CKModelLabelInfo> labellist = new List<CKModelLabelInfo>();
            for (int j = 0; j < labelcount; j++)
            {
                JsonData labeldata = labels[j];

                CKModelLabelInfo labelinfo = new CKModelLabelInfo();
                labelinfo.m_ModelLabelID = int.Parse(labeldata["id"].ToString());
                JsonData eventinfos = labeldata["info"];
                for (int k = 0, eventinfoscount = eventinfos.Count; k < eventinfoscount; k++)
                {
                    JsonData event_info = eventinfos[k];
                    ModelLabelInfo ModelEventInfo = new ModelLabelInfo();
                    ModelEventInfo.m_EventID = int.Parse(event_info["enventid"].ToString());
                    ModelEventInfo.m_LabelSize = m_KnowledgeManager.JsonToVector2(event_info["size"]);//大小
                    ModelEventInfo.m_HeightRot = m_KnowledgeManager.JsonToVector3(event_info["heightrot"]);//高度向量
                    ModelEventInfo.m_LengthRot = m_KnowledgeManager.JsonToVector3(event_info["lengthrot"]);//水平向量
                    ModelEventInfo.m_LabelRot = m_KnowledgeManager.JsonToVector3(event_info["labelrot"]);//标签向量
                    ModelEventInfo.m_fLength = float.Parse(event_info["length"].ToString());
                    ModelEventInfo.m_fHeigh = float.Parse(event_info["height"].ToString());
                    ModelEventInfo.m_nCameraID = int.Parse(event_info["cameraid"].ToString());
                    ModelEventInfo.m_TargetID = int.Parse(event_info["targetid"].ToString());
                    ModelEventInfo.m_TargetPath = event_info["targetparth"].ToString();
                    ModelEventInfo.m_strLabel = event_info["labelname"].ToString();
                    // Info items are keyed by event ID; a repeated event ID keeps the first item.
                    if (!labelinfo.m_ModelLabelsMap.ContainsKey(ModelEventInfo.m_EventID))
                    {
                        labelinfo.m_ModelLabelsMap.Add(ModelEventInfo.m_EventID, ModelEventInfo);
                    }
                }
                labellist.Add(labelinfo);
            }

            // The bundle is fetched once per entry, and every label of that entry is built from it
            // inside the callback; labellist and name are captured per iteration.
            GetABResources(path, delegate (AssetBundle ab)
            {
                // Errors while building labels are logged and reported as a loading error instead
                // of propagating into the bundle loader.
                try
                {
                    for (int j = 0; j < labellist.Count; j++)
                    {
                        // The asset is reloaded for each label. If it is missing, return leaves
                        // the whole callback, so no further label of this entry is built.
                        GameObject target = (GameObject)ab.LoadAsset(name);
                        if (target == null)
                        {
                            return;
                        }
                        GameObject chilObj = UIHelper.AddUIChild(target, m_KnowledgeManager.m_KUIManager.m_UIParent);
                        // The id is appended to the clone name, and the name is later replaced by
                        // the bare id; for example, id 15 ends up named "15".
                        chilObj.name += labellist[j].m_ModelLabelID;
                        chilObj.GetComponent<CKModelLabel>().InitModelLabel(labellist[j]);
                        chilObj.transform.localScale = Vector3.zero;
                        chilObj.name = labellist[j].m_ModelLabelID.ToString();

                        objectcallback(labellist[j].m_ModelLabelID, chilObj);
                        // Labels go to the model target list, not to the UI target list used by
                        // the other nodes.
                        m_KnowledgeManager.m_KnowledgeModelManager.m_ModelTarget.Add(chilObj);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError(e.Message);
                    Singleton<EventMgr>.GetInst().EventTrigger(EventID.LOADING_ERROR);
                }

            });
        }
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// 解析模型Mesh高亮
    /// </summary>
    /// <param name="objectcallback"></param>
    /// <param name="callback"></param>
    public void ResolverModelMeshLight(JsonData data, Action<int, GameObject> objectcallback, Action callback = null)
    {
        int count = data.Count;
        // Each entry adds a CKModelMeshLight to a child of a knowledge target and registers its
        // mesh name for click events.
        for (int i = 0; i < count; i++)
        {
            JsonData modellabel = data[i];
            string meshname = modellabel["meshname"].ToString();
            //设置关键事件
            int eventid = int.Parse(modellabel["enventid"].ToString());
            // The first event ID seen for a mesh name wins. Because this runs before the target
            // lookup, the mapping is added even when the target or path is missing.
            if (!m_KnowledgeManager.m_KnowledgeModelClick.ContainsKey(meshname))
            {
                m_KnowledgeManager.m_KnowledgeModelClick.Add(meshname, eventid);
            }

            ModelMeshLightInfo mm = new ModelMeshLightInfo();
            mm.m_Path = modellabel["path"].ToString();
            mm.m_TargetID = int.Parse(modellabel["targetid"].ToString());
            mm.m_id = int.Parse(modellabel["id"].ToString());
            // A missing target is only logged, and nothing is attached for the entry.
            if (m_KnowledgeManager.GetKnowledgeTargrt(mm.m_TargetID) == null)
            {
                DebugHelper.Log("GetKnowledgeTargrt==>" + mm.m_TargetID + " is NULL");
            }
            else if (m_KnowledgeManager.GetKnowledgeTargrt(mm.m_TargetID) != null)
            {
                // transform.Find takes a slash-separated path relative to the target; for example,
                // "Body/Flask" finds Flask under the child Body. A path that is not found skips
                // the entry.
                if (m_KnowledgeManager.GetKnowledgeTargrt(mm.m_TargetID).transform.Find(mm.m_Path) == null)
                {
                    DebugHelper.LogError("Path==>" + mm.m_Path + " is NULL");
                    continue;
                }
                GameObject target = m_KnowledgeManager.GetKnowledgeTargrt(mm.m_TargetID).transform.Find(mm.m_Path).gameObject;
                if (target != null)
                {
                    // AddComponent runs once per matching entry, so two entries with the same
                    // target and path add two components.
                    target.AddComponent<CKModelMeshLight>();
                    // The highlighted part is reported under the entry id, not the target id.
                    objectcallback(mm.m_id, target);
                }

            }

        }
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// 解析实验面板
    /// </summary>
    /// <param name="data"></param>
    /// <param name="objectcallback"></param>
    /// <param name="callback"></param>
    public void ResolverExperimentPanel(JsonData data, Action<int, GameObject> objectcallback, Action callback = null)
    {
        // Values are read through CStringExt.ObjToString; id and enventid still go through
        // int.Parse and must be numeric.
        int count = data.Count;
        for (int i = 0; i < count; i++)
        {
            JsonData modellabel = data[i];

            ExpanelInfo exp = new ExpanelInfo();
            exp.m_id = int.Parse(CStringExt.ObjToString(modellabel["id"]));
            exp.path = CStringExt.ObjToString(modellabel["path"]);
            exp.m_EventID = int.Parse(CStringExt.ObjToString(modellabel["enventid"]));
            exp.m_sTitle = CStringExt.ObjToString(modellabel["title"]);
            exp.m_sIconPath = CStringExt.ObjToString(modellabel["iconpath"]);
            exp.m_sContentImageUrl = CStringExt.ObjToString(modellabel["imgURL"]);
            exp.m_sContentText = CStringExt.ObjToString(modellabel["content"]);

            // path selects a prefab under K/Experiment in Resources; for example, path "Titration"
            // loads K/Experiment/Titration.
            GameObject target = (GameObject)Resources.Load("K/Experiment/" + exp.path, typeof(GameObject));
            if (target == null)
            {
                // A missing prefab skips only this panel.
                continue;
            }
            GameObject chilObj = UIHelper.AddUIChild(target, m_KnowledgeManager.m_KUIManager.m_UIParent);
            chilObj.name += exp.m_id;
            // The panel gets its data while it is still active, and is deactivated right after.
            chilObj.GetComponent<ExperimentPanel>().InitExperimentPanel(exp);
            // Panels are hidden by deactivation rather than zero scale, so activating one shows it
            // at its prefab scale.
            chilObj.SetActive(false);
            // As with labels, the id is first appended to the clone name, and then the name
            // becomes the bare id.
            chilObj.name = exp.m_id.ToString();
            objectcallback(exp.m_id, chilObj);
            // Panels join the UI target list after the caller has received them.
            m_KnowledgeManager.m_KUIManager.m_UITargets.Add(chilObj);
        }

    }

    /// <summary>
    /// Builds one ExpItemList per entry from the K/Experiment/ExpItemList prefab. Each list holds
    /// image items with an id, url and name, in JSON order.
    /// </summary>
    public void ResolverExpItemList(JsonData data, Action<int, GameObject> objectcallback, Action callback = null)
    {
        int count = data.Count;
        for (int i = 0; i < count; i++)
        {
            JsonData modellabel = data[i];

            ExpItemListInfo eil = new ExpItemListInfo();
                eil.m_id = int.Parse(modellabel["id"].ToString());
                eil.m_sResName = modellabel["name"].ToString();
                eil.m_eventid = int.Parse(modellabel["enventid"].ToString());
                JsonData itemlist = modellabel["imageinfos"];
                int itemcount = itemlist.Count;
                Debug.LogError(itemcount);
                for (int j = 0; j < itemcount; j++)
                {
                    JsonData button = itemlist[j];
                    ListItemInfo li = new ListItemInfo();
                    li.m_ID = int.Parse(button["id"].ToString());
                    li.m_strImageURL = button["url"].ToString();
                    li.m_strItemName = button["name"].ToString();
                    eil.m_ListItemInfos.Add(li);
                }

                // The prefab is loaded per entry, and a missing prefab skips that entry after its
                // items were parsed.
                GameObject target = (GameObject)Resources.Load("K/Experiment/ExpItemList", typeof(GameObject));
                if (target == null)
                {
                    continue;
                }
                GameObject childObj = UIHelper.AddUIChild(target, m_KnowledgeManager.m_KUIManager.m_UIParent);
                ExpItemList tl = childObj.GetComponent<ExpItemList>();
                childObj.transform.localRotation = Quaternion.identity;
                childObj.transform.localScale = Vector3.zero;
            // Named "ExpItemList" plus the id; for example, id 2 gives ExpItemList2.
            childObj.gameObject.name = "ExpItemList" + eil.m_id;
                // objectcallback is handed to the list and then called for the list object itself.
                tl.InitExpItemList(eil, objectcallback);
                objectcallback(eil.m_id, childObj);
            m_KnowledgeManager.m_KUIManager.m_UITargets.Add(childObj);
        }
        if (callback != null)
        {
            callback();
        }
    }
    #endregion

    /// <summary>
    /// 解析选单
    /// </summary>
    /// <param name="data">ToggleList列表</param>
    /// <param name="objectcallback"></param>
    /// <param name="callback"></param>
    public void ResolverToggleList(JsonData data, Action<int, GameObject> objectcallback, Action callback = null)
    {
        // Each entry becomes a ToggleList from the K/ToggleList prefab. Its toggles carry an event
        // ID, id and content; their close event IDs stay at the default -1, since no key is read
        // for them.
        int buttonlist_count = data.Count;
        for (int i = 0; i < buttonlist_count; i++)
        {
            JsonData togglelist = data[i];

            CKListToggleInfo lbi = new CKListToggleInfo();
            lbi.m_id = int.Parse(togglelist["id"].ToString());
            JsonData toggles = togglelist["toggles"];
            int buttoncount = toggles.Count;
            for (int j = 0; j < buttoncount; j++)
            {
                JsonData button = toggles[j];
                ListToggleInfo button1 = new ListToggleInfo();
                button1.m_nEventID = int.Parse(button["enventid"].ToString());
                button1.m_ID = int.Parse(button["id"].ToString());
                button1.m_strContent = button["content"].ToString();
                lbi.m_ListToggleInfos.Add(button1);
            }

            // The prefab is loaded per entry, so a missing prefab skips every entry after its
            // toggles were parsed.
            GameObject target = (GameObject)Resources.Load("K/ToggleList", typeof(GameObject));
            if (target == null)
            {
                continue;
            }
            GameObject childObj = UIHelper.AddUIChild(target, m_KnowledgeManager.m_KUIManager.m_UIParent);
            ToggleList tl = childObj.GetComponent<ToggleList>();
            childObj.transform.localRotation = Quaternion.identity;
            childObj.transform.localScale = Vector3.zero;
            // InitToggleList gets the parsed entries and objectcallback before the list itself is
            // reported below.
            tl.InitToggleList(lbi, objectcallback);
            objectcallback(lbi.m_id, childObj);
            m_KnowledgeManager.m_KUIManager.m_UITargets.Add(childObj);
        }
        // Toggle lists come from Resources synchronously, so all of them exist by the time this
        // callback runs.
        if (callback != null)
        {
            callback();
        }
    }
}
