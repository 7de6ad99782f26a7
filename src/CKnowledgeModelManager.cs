/*
 * The models of a knowledge point: CreateModelForPhysics gets the model's asset bundle through
 * CKnowledgeABManager (cached with its version by CABManager), makes the model from it under this
 * manager (a plain object when the bundle has no such asset), places it, marks it with CKModel and
 * counts it as loaded (EventDefine.Event_Knowledge_ChangeSingleProgress).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CKnowledgeModelManager : MonoBehaviour
{
    //已创建的模型(拖拽容器在其中找自己的模型)
    public List<GameObject> m_ModelTarget = new List<GameObject>();

    public void CreateModelForPhysics(CKModelInfo info, Action<GameObject> callback)
    {
        CKnowledgeABManager.instance.GetAssetBundle(info.m_ModelUrl, info.m_strVersion, (AssetBundle ab) =>
        {
            GameObject prefab = ab != null ? ab.LoadAsset<GameObject>(info.m_ABName) : null;
            GameObject go = prefab != null ? Instantiate(prefab) : new GameObject(info.m_ABName);
            go.name = info.path;
            go.transform.SetParent(transform, false);
            go.transform.localPosition = info.m_DefaultPosition;
            go.transform.localEulerAngles = info.m_DefaultRotation;
            go.transform.localScale = info.m_DefaultScale;
            CKModel model = go.AddComponent<CKModel>();
            model.ModelGameObject = go;
            model.m_Animation = go.GetComponentInChildren<Animation>();
            model.ModelInfo = info;
            m_ModelTarget.Add(go);
            Singleton<EventMgr>.GetInst().EventTrigger(EventDefine.Event_Knowledge_ChangeSingleProgress);
            callback(go);
        });
    }
}
