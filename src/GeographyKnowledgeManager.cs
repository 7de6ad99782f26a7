/*
 * Turns the geography sections of a knowledge JSON into UI objects: playback progress bars, UI
 * event lists, button lists and model labels, plus mesh-click bindings and image animations
 * through separate resolvers. Each resolver parses an item into an info object from CBase.cs and
 * instantiates a prefab, either from Resources or from an asset bundle loaded by CABManager. The
 * prefab is parented under m_KnowledgeManager's UI parent and starts at scale zero. Every created
 * object is reported as (id, GameObject) through objectcallback and added to a target list of the
 * knowledge manager. m_KnowledgeManager must be assigned before any resolver runs, because all of
 * them use it.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GeographyKnowledgeManager : MonoBehaviour
{
    public static GeographyKnowledgeManager instance;
    public CKnowledgeManager m_KnowledgeManager;

    /// <summary>
    /// The first instance to wake becomes instance; later ones leave it unchanged.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// Runs four resolvers in order, on the keys progressinfo, eventlits, buttonlist and
    /// modellabel, sharing one objectcallback. ResolverModelMeshLight and ResolveImageAnimation are
    /// not called here.
    /// </summary>
    public void LoadGeographyKnowledgeJson(JsonData json, Action<int, GameObject> objectcallback, Action callback = null)
    {

        ResolverGeographyPlayerProgress(json["progressinfo"], objectcallback);
        ResolverGeographyUIEventList(json["eventlits"], objectcallback);
        ResolverButtonList(json["buttonlist"], objectcallback);
        ResolverModellabel(json["modellabel"], objectcallback);

        // Runs right after the four resolvers return. Objects created inside LoadAssetBundle
        // callbacks reach objectcallback whenever those callbacks run, which this call does not
        // wait for.
        if (callback!=null)
        {
            callback();
        }
    }

   

    //解析在UI上添加播放进度条数据
    public void ResolverGeographyPlayerProgress(JsonData data, Action<int, GameObject> objectcallback, Action callback = null)
    {
        for (int i = 0, i_max = data.Count; i < i_max; i++)
        {
            JsonData itemData = data[i];
            string url = Singleton<PostMgr>.GetInst().GetPlatformModelUrl(itemData, "url");
            CKPlayerProgressInfo m_CKPlayerProgressInfo = new CKPlayerProgressInfo();
            // Items whose id is an empty string are skipped entirely: no info, no bundle load, no
            // object.
            if (itemData["id"].ToString().Length > 0)
            {
                m_CKPlayerProgressInfo.m_id = int.Parse(itemData["id"].ToString());
                m_CKPlayerProgressInfo.m_ResName = itemData["name"].ToString();
                m_CKPlayerProgressInfo.path = url;
                m_CKPlayerProgressInfo.m_UIPos = m_KnowledgeManager.JsonToVector2(itemData["pos"]);
                m_CKPlayerProgressInfo.m_UIsizeDelta = m_KnowledgeManager.JsonToVector2(itemData["size"]);
           
                // Each entry in buttonlits becomes one slider segment: a start event, an end event
                // and the slider value where the segment ends, kept in JSON order.
                JsonData events = itemData["buttonlits"];
                int count = events.Count;
                for (int progressEvents = 0; progressEvents < count; progressEvents++)
                {
                    JsonData progressEvent = events[progressEvents];
                    CSliderEventInfo m_CSliderEventInfo = new CSliderEventInfo();
                    m_CSliderEventInfo.m_EventID = int.Parse(progressEvent["enventid"].ToString());
                    m_CSliderEventInfo.m_EndEventID = int.Parse(progressEvent["endenventid"].ToString());
                    m_CSliderEventInfo.m_fMaxValue = float.Parse(progressEvent["maxvalue"].ToString());
                    m_CKPlayerProgressInfo.m_SliderEventInfo.Add(m_CSliderEventInfo);

                }

                string version = CUserInfoManager.instance.m_CurrKnowledgeVersion;
                // m_CKPlayerProgressInfo is declared inside the loop, so each callback captures
                // its own item. The object is built from the Resources prefab
                // K/ChemistryPlayerProgress only when this callback runs.
                CABManager.instance.LoadAssetBundle(url, version, (bundleUrl, ab) =>
                {
                    GameObject PlayerProgress =(GameObject)Resources.Load("K/ChemistryPlayerProgress", typeof(GameObject));
                    if (PlayerProgress == null)
                    {
                        DebugHelper.Log("LoadAsset=====>" + m_CKPlayerProgressInfo.m_ResName + " ERROR!!!");
                        return;
                    }
                    GameObject playerProgressObject = UIHelper.AddUIChild(PlayerProgress, m_KnowledgeManager.m_KUIManager.m_UIParent);
                    CKPlayerProgress pp = playerProgressObject.GetComponent<CKPlayerProgress>();
              
                    playerProgressObject.name = "PlayerProgress" + m_CKPlayerProgressInfo.m_id.ToString();
                    pp.InitPlayerProgress(m_CKPlayerProgressInfo);
                   
                    playerProgressObject.GetComponent<RectTransform>().anchoredPosition = m_CKPlayerProgressInfo.m_UIPos;
                    playerProgressObject.GetComponent<RectTransform>().sizeDelta = m_CKPlayerProgressInfo.m_UIsizeDelta;
                    // The object starts at scale zero, so it stays invisible until other code
                    // scales it up.
                    playerProgressObject.transform.localScale = Vector3.zero;
                   
                    objectcallback(m_CKPlayerProgressInfo.m_id, playerProgressObject);
                    m_KnowledgeManager.m_KUIManager.m_UITargets.Add(playerProgressObject);

                }, null);

            }
        }

        if (callback != null)
        {
            callback();
        }
    }


 

    //解析在3d模型点击后在UI上添加图片数据
    public void ResolverGeographyUIEventList(JsonData data, Action<int, GameObject> objectcallback, Action callback = null)
    {
        for (int i = 0, i_max = data.Count; i < i_max; i++)
        {
            JsonData itemData = data[i];
            string path = Singleton<PostMgr>.GetInst().GetPlatformModelUrl(itemData, "url");
            // id is parsed with int.Parse, so an empty or non-numeric id throws. Unlike the
            // progress parser, which skips empty ids, this stops the rest of the list.
            int id = int.Parse(itemData["id"].ToString());
            string resName = itemData["name"].ToString();
            CUIEventListInfo m_CUIEventListInfo = new CUIEventListInfo();
            m_CUIEventListInfo.m_id = id;
            m_CUIEventListInfo.m_ResName = resName;
            m_CUIEventListInfo.path = path;
            m_CUIEventListInfo.m_UIPos = m_KnowledgeManager.JsonToVector2(itemData["pos"]);
            m_CUIEventListInfo.m_UIsizeDelta = m_KnowledgeManager.JsonToVector2(itemData["size"]);
         
            JsonData events = itemData["lits"];
        
            int count = events.Count;
            for (int progressEvents = 0; progressEvents < count; progressEvents++)
            {
                JsonData progressEvent = events[progressEvents];
                int endevent = int.Parse(progressEvent["enventid"].ToString());
                JsonData cons = progressEvent["events"];
                int conscount = cons.Count;
                List<int> conslist = new List<int>();
                for (int constraint = 0; constraint < conscount; constraint++)
                {
                    int dis = int.Parse(cons[constraint].ToString());
                    conslist.Add(dis);
                }

                // A repeated enventid keeps the first events list; later ones are dropped.
                if (!m_CUIEventListInfo.m_EventIDMap.ContainsKey(endevent))
                {
                    m_CUIEventListInfo.m_EventIDMap.Add(endevent, conslist);
                }
            }

            // Without a URL the event list is parsed but no object is made; only a log line
            // records it.
            if (!string.IsNullOrEmpty(path))
            {
                string version = CUserInfoManager.instance.m_CurrKnowledgeVersion;
                CABManager.instance.LoadAssetBundle(path, version, (url, ab) =>
                {
                    
                    if(ab == null)
                    {
                        Debug.LogError("ab==null-->"+path+","+ version);
                        return;
                    }
                    // The asset is looked up by the item's name. A missing asset returns without a
                    // log, unlike a missing bundle.
                    GameObject eventListObject = (GameObject)ab.LoadAsset(m_CUIEventListInfo.m_ResName);
                 
                    if (eventListObject == null)
                    {
                        return;
                    }
                    GameObject uiEventObject = UIHelper.AddUIChild(eventListObject, m_KnowledgeManager.m_KUIManager.m_UIParent);
                    CUIEventList m_CUIEventList = uiEventObject.GetComponent<CUIEventList>();
                    uiEventObject.name = "UIEventList" + m_CUIEventListInfo.m_id.ToString();
                    m_CUIEventList.CreatEventMap(m_CUIEventListInfo);
                    uiEventObject.GetComponent<RectTransform>().anchoredPosition = m_CUIEventListInfo.m_UIPos;
                    uiEventObject.GetComponent<RectTransform>().sizeDelta = m_CUIEventListInfo.m_UIsizeDelta;
                    uiEventObject.transform.localScale = Vector3.zero;
                    objectcallback(m_CUIEventListInfo.m_id, uiEventObject);
                    m_KnowledgeManager.m_KUIManager.m_UITargets.Add(uiEventObject);
                }, null);
            }
            else
            {
                DebugHelper.Log("UIEventList path=null;id="+ m_CUIEventListInfo.m_id+",resName="+m_CUIEventListInfo.m_ResName);
            }
        }

        if (callback != null)
        {
            callback();
        }
    }


  

    /// <summary>
    /// Builds button lists at once from the Resources prefab K/ButtonList, with no bundle load.
    /// Each entry of an item's buttons array becomes one ListButtonInfo, kept in order. Position is
    /// read but size is not. objectcallback is also handed to InitButtonList, so the list can
    /// report objects of its own through it.
    /// </summary>
    public void ResolverButtonList(JsonData data, Action<int, GameObject> objectcallback, Action callback = null)
    {
        for (int i = 0, i_max = data.Count; i < i_max; i++)
        {
            JsonData itemData = data[i];


            CKListButtonInfo m_CKListButtonInfo = new CKListButtonInfo();
            m_CKListButtonInfo.m_id = int.Parse(itemData["id"].ToString());
            m_CKListButtonInfo.m_strName = itemData["name"].ToString();
            m_CKListButtonInfo.path = Singleton<PostMgr>.GetInst().GetPlatformModelUrl(itemData, "url");
            m_CKListButtonInfo.m_UIPos = m_KnowledgeManager.JsonToVector2(itemData["pos"]);

           JsonData events = itemData["buttons"];
            int count = events.Count;
            for (int progressEvents = 0; progressEvents < count; progressEvents++)
            {
                JsonData progressEvent = events[progressEvents];
                ListButtonInfo m_CListButtonInfo = new ListButtonInfo();
                m_CListButtonInfo.m_nEventID = int.Parse(progressEvent["enventid"].ToString());
                m_CListButtonInfo.m_ID= int.Parse(progressEvent["id"].ToString());
                m_CListButtonInfo.m_strImageName = progressEvent["bgname"].ToString();
                m_CListButtonInfo.m_strIconName = progressEvent["iconname"].ToString();
                m_CKListButtonInfo.m_ListButtonInfos.Add(m_CListButtonInfo);

            }
            
            // If the prefab is missing, this item is skipped, but later items are still tried.
            GameObject ButtonList = (GameObject)Resources.Load("K/ButtonList", typeof(GameObject));
            if (ButtonList == null)
            {
                continue;
            }

            GameObject buttonListObject = UIHelper.AddUIChild(ButtonList, m_KnowledgeManager.m_KUIManager.m_UIParent);
            CButtonList m_ButtonList = buttonListObject.GetComponent<CButtonList>();
            buttonListObject.transform.localRotation = Quaternion.identity;
            buttonListObject.transform.localScale = Vector3.zero;
            m_ButtonList.InitButtonList(m_CKListButtonInfo, objectcallback);
            buttonListObject.name = m_CKListButtonInfo.m_strName;
            objectcallback(m_CKListButtonInfo.m_id, buttonListObject);
            m_KnowledgeManager.m_KUIManager.m_UITargets.Add(buttonListObject);
        }

        if (callback != null)
        {
            callback();
        }
    }


    /// <summary>
    /// Makes model parts clickable. Each item binds a mesh name to an event id in
    /// m_KnowledgeModelClick, which CKModelMeshLight.OnMouseDown reads by object name. It then
    /// finds the child at path under knowledge target targetid and adds a CKModelMeshLight there.
    /// </summary>
    public void ResolverModelMeshLight(JsonData data, Action<int, GameObject> objectcallback, Action callback = null)
    {
        for (int i = 0, i_max = data.Count; i < i_max; i++)
        {
            JsonData itemData = data[i];
            string ModelMeshName = itemData["meshname"].ToString();
            int TargetClickBind = int.Parse(itemData["enventid"].ToString());
            // The first binding for a mesh name wins. The click table is filled even when the
            // target or path lookup below fails.
            if (!m_KnowledgeManager.m_KnowledgeModelClick.ContainsKey(ModelMeshName))
            {
                m_KnowledgeManager.m_KnowledgeModelClick.Add(ModelMeshName, TargetClickBind);
            }


            ModelMeshLightInfo m_ModelMeshLightInfo = new ModelMeshLightInfo();
            m_ModelMeshLightInfo.m_Path = itemData["path"].ToString();
            m_ModelMeshLightInfo.m_TargetID = int.Parse(itemData["targetid"].ToString());
            m_ModelMeshLightInfo.m_id= int.Parse(itemData["id"].ToString());
            // A missing target only logs, and a missing path logs an error. In both cases no
            // component is added and objectcallback is not called for this id.
            if (m_KnowledgeManager.GetKnowledgeTargrt(m_ModelMeshLightInfo.m_TargetID) == null)
            {
                DebugHelper.Log("GetKnowledgeTargrt==>" + m_ModelMeshLightInfo.m_TargetID + " is NULL");
            }
            else if (m_KnowledgeManager.GetKnowledgeTargrt(m_ModelMeshLightInfo.m_TargetID) != null)
            {
                if (m_KnowledgeManager.GetKnowledgeTargrt(m_ModelMeshLightInfo.m_TargetID).transform.Find(m_ModelMeshLightInfo.m_Path) == null)
                {
                    DebugHelper.LogError("Path==>" + m_ModelMeshLightInfo.m_Path + " is NULL");
                }
                else
                {
                    GameObject ModelMeshtarget = m_KnowledgeManager.GetKnowledgeTargrt(m_ModelMeshLightInfo.m_TargetID).transform.Find(m_ModelMeshLightInfo.m_Path).gameObject;
                    if (ModelMeshtarget != null)
                    {
                        ModelMeshtarget.AddComponent<CKModelMeshLight>();

                        objectcallback(m_ModelMeshLightInfo.m_id, ModelMeshtarget);
                    }
                }
            }
        }

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Each item names one bundle (its path URL) and one asset (name) and lists labels. Each label
    /// becomes a CKModelLabelInfo whose map holds, per enventid, the text, size, rotations,
    /// lengths, camera id and target part to follow. After the bundle loads, one copy of the asset
    /// is made per label.
    /// </summary>
    public void ResolverModellabel(JsonData data, Action<int, GameObject> objectcallback, Action callback = null)
    {

        for (int i = 0, i_max = data.Count; i < i_max; i++)
        {
            JsonData itemData = data[i];
                    string url= Singleton<PostMgr>.GetInst().GetPlatformModelUrl(itemData, "path");
                    string res = itemData["name"].ToString();
                 


                    JsonData labelData = itemData["label"];
                    int countLabels = labelData.Count;
                    // labelList is declared per item, so each bundle callback works on its own
                    // item's labels.
                    List<CKModelLabelInfo> labelList = new List<CKModelLabelInfo>();
                    for (int labelIndex = 0; labelIndex < countLabels; labelIndex++)
                    {
                        JsonData labelValue = labelData[labelIndex];
                        CKModelLabelInfo m_CKModelLabelInfo = new CKModelLabelInfo();
                        m_CKModelLabelInfo.m_ModelLabelID = int.Parse(labelValue["id"].ToString());
                        JsonData labelInfo = labelValue["info"];
                        for (int labelInfoIndex = 0, labelInfoCount = labelInfo.Count; labelInfoIndex < labelInfoCount;
                            labelInfoIndex++)
                        {
                            JsonData labelInfoValue = labelInfo[labelInfoIndex];
                            ModelLabelInfo m_ModelLabelInfo = new ModelLabelInfo();
                            m_ModelLabelInfo.m_EventID = int.Parse(labelInfoValue["enventid"].ToString());
                            m_ModelLabelInfo.m_LabelSize = m_KnowledgeManager.JsonToVector2(labelInfoValue["size"]);
                            m_ModelLabelInfo.m_HeightRot = m_KnowledgeManager.JsonToVector3(labelInfoValue["heightrot"]);
                            m_ModelLabelInfo.m_LengthRot = m_KnowledgeManager.JsonToVector3(labelInfoValue["lengthrot"]);
                            m_ModelLabelInfo.m_LabelRot = m_KnowledgeManager.JsonToVector3(labelInfoValue["labelrot"]);
                            m_ModelLabelInfo.m_fLength = float.Parse(labelInfoValue["length"].ToString());
                            m_ModelLabelInfo.m_fHeigh = float.Parse(labelInfoValue["height"].ToString());
                            m_ModelLabelInfo.m_nCameraID = int.Parse(labelInfoValue["cameraid"].ToString());
                            m_ModelLabelInfo.m_TargetID = int.Parse(labelInfoValue["targetid"].ToString());
                            m_ModelLabelInfo.m_TargetPath = labelInfoValue["targetparth"].ToString();
                            m_ModelLabelInfo.m_strLabel = labelInfoValue["labelname"].ToString();
                            // A repeated enventid within one label keeps its first settings.
                            if (!m_CKModelLabelInfo.m_ModelLabelsMap.ContainsKey(m_ModelLabelInfo.m_EventID))
                            {
                                m_CKModelLabelInfo.m_ModelLabelsMap.Add(m_ModelLabelInfo.m_EventID, m_ModelLabelInfo);
                            }
                        }


                        labelList.Add(m_CKModelLabelInfo);

                    }

                   string version = CUserInfoManager.instance.m_CurrKnowledgeVersion;
                    CABManager.instance.LoadAssetBundle(url, version, (bundleUrl, ab) =>
                   {
                       if (ab == null)
                       {
                           Debug.LogError("ab==null-->" + url + "," + version);
                           return;
                       }
                       for (int index = 0; index < labelList.Count; index++)
                       {
                           GameObject labelObject = (GameObject)ab.LoadAsset(res);
                           if (labelObject == null)
                           {
                               // A missing asset ends the whole callback, so no label of this item
                               // is created.
                               return;
                           }
                           GameObject modelLabel = UIHelper.AddUIChild(labelObject, m_KnowledgeManager.m_KUIManager.m_UIParent);
                           modelLabel.name = modelLabel.name + labelList[index].m_ModelLabelID;
                           // InitModelLabel registers the label's event listener, so the label
                           // reacts only to events raised after this point.
                           modelLabel.GetComponent<CKModelLabel>().InitModelLabel(labelList[index]);
                           modelLabel.transform.localScale = Vector3.zero;
                           // This rename replaces the one above, so the final name is just the
                           // label id.
                           modelLabel.name = labelList[index].m_ModelLabelID.ToString();
                           objectcallback(labelList[index].m_ModelLabelID, modelLabel);
                           // Labels go to the model manager's m_ModelTarget, not to m_UITargets
                           // like the other UI objects here.
                           m_KnowledgeManager.m_KnowledgeModelManager.m_ModelTarget.Add(modelLabel);
                       }

                   }, null);
        }

        if (callback != null)
        {
            callback();
        }
    }


    /// <summary>
    /// Creates one CImageAnimation per item from the Resources prefab K/CImageAnimation before
    /// reading the item. It then adds one info per entry of dic to that component's map, keyed by
    /// enventid; a repeated enventid within an item makes Add throw.
    /// </summary>
    private void ResolveImageAnimation(JsonData data, Action<int, GameObject> objectcallback, Action callback = null)
    {
        for (int i = 0, i_max = data.Count; i < i_max; i++)
        {
            GameObject modelObj = (GameObject)Resources.Load("K/CImageAnimation", typeof(GameObject));
            CImageAnimation m_CKImageAnimation = UIHelper.AddUIChild(modelObj, m_KnowledgeManager.m_KUIManager.m_UIParent).GetComponent<CImageAnimation>();
            JsonData itemData = data[i];
            int id = int.Parse(itemData["id"].ToString());
            string resName = itemData["name"].ToString();
           
            JsonData dic = itemData["dic"];
            for (int index = 0, indexMaxCount = dic.Count; index < indexMaxCount; index++)
            {
                JsonData itemDataIn = dic[index];
                CKImageAnimationInfo m_CKImageAnimationInfo = new CKImageAnimationInfo();
                m_CKImageAnimationInfo.m_EnventId = int.Parse(itemDataIn["enventid"].ToString());
                m_CKImageAnimationInfo.SetSprite();
                m_CKImageAnimation.m_KImageAnimationInfo.Add(m_CKImageAnimationInfo.m_EnventId, m_CKImageAnimationInfo);
            }
        }
    }
}
