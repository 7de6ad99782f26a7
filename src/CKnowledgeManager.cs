/*
 * Root of the knowledge-point runtime, on the "GameManager/CKnowledgeManager" object. CGameManager
 * hands it the open knowledge point's content (the U3DJson of Book/GetBookKnowledge) by kind:
 * the common kind, chemistry, sports, physics, science, mid-school sports, geography 8-1 and the
 * special science with their hotfix configurations. It keeps the content and its kind, and the
 * point's objects by id (GetKnowledgeTargetDic) with the ids each event opens and closes, until
 * ClearKnowledgeTarget. Its parts that make the objects (UI, cameras, sounds, models) are on it or
 * its children. Building the point from the content is the knowledge-point viewer's part and is not
 * here.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class CKnowledgeManager : MonoBehaviour
{
    public static CKnowledgeManager instance;

    //相机操作方式(旋转/移动)
    public int ckCameraActionType;

    public CKUIManager m_KUIManager;
    public CKCameraManager m_CKCameraManager;
    public CKAudioManager m_CKAudioManager;
    public CKnowledgeModelManager m_KnowledgeModelManager;
    public UnityEngine.UI.CanvasScaler m_CKUICanvasScaler;

    //知识点物体(按ID)
    private Dictionary<int, GameObject> m_KnowledgeTargets = new Dictionary<int, GameObject>();
    //事件ID -> 该事件打开/关闭的物体ID
    public Dictionary<int, List<int>> OpenTargets = new Dictionary<int, List<int>>();
    public Dictionary<int, List<int>> CloseTargets = new Dictionary<int, List<int>>();

    //当前知识点的内容和类型
    public JsonData m_KnowledgeJson;
    public string m_KnowledgeKind = string.Empty;
    public JsonData m_VHotfixAll;
    public JsonData m_VHotfix;
    public string m_BookAssetBundleURL = string.Empty;
    public string m_BookAssetBundleHotfixURL = string.Empty;

    void Awake()
    {
        instance = this;
        m_KUIManager = GetPart(m_KUIManager);
        m_CKCameraManager = GetPart(m_CKCameraManager);
        m_CKAudioManager = GetPart(m_CKAudioManager);
        m_KnowledgeModelManager = GetPart(m_KnowledgeModelManager);
        if (m_CKUICanvasScaler == null)
            m_CKUICanvasScaler = m_KUIManager.GetComponentInChildren<UnityEngine.UI.CanvasScaler>(true);
    }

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
        foreach (GameObject target in m_KnowledgeTargets.Values)
        {
            if (target != null)
            {
                Destroy(target);
            }
        }
        m_KnowledgeTargets.Clear();
        OpenTargets.Clear();
        CloseTargets.Clear();
        m_KnowledgeKind = string.Empty;
        m_KnowledgeJson = null;
        m_VHotfixAll = null;
        m_VHotfix = null;
        m_BookAssetBundleURL = string.Empty;
        m_BookAssetBundleHotfixURL = string.Empty;
    }

    public void InitKnowledgeManager(JsonData json)
    {
        SetKnowledge("Common", json);
    }

    public void LoadChemistryJson(JsonData json)
    {
        SetKnowledge("Chemistry", json);
    }

    public void InitKnowledgeManagerForSports(JsonData json)
    {
        SetKnowledge("Sports", json);
    }

    public void InitKnowledgeManagerForPhysics(JsonData json)
    {
        SetKnowledge("Physics", json);
    }

    public void LoadScienceJson(JsonData json)
    {
        SetKnowledge("Science", json);
    }

    public void LoadMidSportJson(JsonData json)
    {
        SetKnowledge("MidSport", json);
    }

    public void LoadGeographyJson_8_1(JsonData json, JsonData vhotfixAll, JsonData vhotfix, string bookAssetBundleURL, string bookAssetBundleHotfixURL, Action onLoaded, bool isHotfix)
    {
        SetKnowledge("Geography_8_1", json);
        SetHotfix(vhotfixAll, vhotfix, bookAssetBundleURL, bookAssetBundleHotfixURL);
    }

    public void LoadSpecialScienceJson(JsonData json, JsonData vhotfixAll, JsonData vhotfix, string bookAssetBundleURL, string bookAssetBundleHotfixURL)
    {
        SetKnowledge("SpecialScience", json);
        SetHotfix(vhotfixAll, vhotfix, bookAssetBundleURL, bookAssetBundleHotfixURL);
    }

    private void SetHotfix(JsonData vhotfixAll, JsonData vhotfix, string bookAssetBundleURL, string bookAssetBundleHotfixURL)
    {
        m_VHotfixAll = vhotfixAll;
        m_VHotfix = vhotfix;
        m_BookAssetBundleURL = bookAssetBundleURL;
        m_BookAssetBundleHotfixURL = bookAssetBundleHotfixURL;
    }

    /// <summary>
    /// 知识点加载完成后恢复默认操作:相机回到默认操作方式
    /// </summary>
    public void ChangeDefaultEvent()
    {
        ckCameraActionType = 0;
    }
}
