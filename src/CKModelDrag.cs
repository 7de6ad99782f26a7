/*
 * Makes one model draggable onto a target area. Init stores the model's info and home position,
 * and SetDefualt attaches a CKModelTrigger to the named mesh child and re-arms it. The trigger
 * reports overlap through OnTrigger into isTrigger. When a drag ends, EndMove reads that flag: a
 * hit broadcasts CKDragSuccess with the model id, hides the trigger box and fires the model's
 * interaction event, while a miss snaps the model back to its stored local position.
 */
using UnityEngine;

public class CKModelDrag : MonoBehaviour, ITargetMove
{
    public GameObject cachedGameObject
    {
        get; private set;
    }

    public eModelDragMoveType MoveType
    {
        get; set;
    }

    private bool isTrigger;

    private Vector3 originPos;

    private CKModelInfo modelInfo;

    private CKModelTrigger modelTrigger;

    /// <summary>
    /// Returns -1 until Init has supplied model info.
    /// </summary>
    public int GetId
    {
        get
        {
            if (modelInfo != null)
            {
                return modelInfo.m_id;
            }
            else
            {
                return -1;
            }
        }
    }

    private void Awake()
    {
        cachedGameObject = gameObject;
    }

    public void Init(CKModelInfo info, eModelDragMoveType moveTpye)
    {
        modelInfo = info;
        MoveType = moveTpye;
        isTrigger = false;
        // Home position for RestTarget, taken from the configured default rather than from
        // wherever the model currently is.
        originPos = modelInfo.m_DefaultPosition;
    }

    public void SetDefualt()
    {
        // The trigger component is created on the first call that finds the mesh and is then
        // reused; later calls only re-enable its box and clear the overlap flag.
        if (modelTrigger == null)
        {
            if (!string.IsNullOrEmpty(modelInfo.m_MeshName))
            {
                Transform mesh = FindHelper.FindChild(transform, modelInfo.m_MeshName);

                if (mesh != null)
                {
                    SetBoxCollider(mesh.gameObject);
                }
                else
                {
                    DebugHelper.LogWarning(modelInfo.m_id + " has no find mesh , meshname : " + modelInfo.m_MeshName);
                }
            }
            else
            {
                DebugHelper.LogWarning(modelInfo.m_id + " meshname is null , can not drag model : " + modelInfo.m_MeshName);
            }
        }

        if (modelTrigger != null)
        {
            modelTrigger.SetBoxActive(true);
            isTrigger = false;
        }
    }

    private void SetBoxCollider(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        if (go.GetComponent<CKModelTrigger>() == null)
        {
            modelTrigger = go.AddComponent<CKModelTrigger>();
            // OnTrigger is passed as the callback, so isTrigger follows the overlap state the
            // trigger reports between resets.
            modelTrigger.Init(modelInfo, OnTrigger);
        }
    }

    private void OnTrigger(bool isTrrigger_)
    {
        isTrigger = isTrrigger_;
    }

    public void InitTarget()
    {
       
    }

    public void StartMove()
    {
        
    }

    public void EndMove()
    {
        if (isTrigger)
        {
            // CKModelTartgetSquare listens for this event and hides the square whose id matches
            // this model's id.
            Singleton<EventMgr>.GetInst().EventTrigger(EventDefine.CKDragSuccess, modelInfo.m_id);
            //设置目标投影区不可见
            modelTrigger.SetBoxActive(false);
            //拖拽完成 触发交互
            EventTrigger(modelInfo.m_EventId);
            isTrigger = false;
        }
        else
        {
            //设置模型位置归位
            RestTarget();
        }
    }

    public string GetName()
    {
        return cachedGameObject.name;
    }

    public void RestTarget()
    {
        isTrigger = false;
        // Moves the object returned by Target, which belongs to the sibling CKModel, not this
        // component's own transform.
        Target().transform.localPosition = originPos;
    }

    public GameObject Target()
    {
        return cachedGameObject.GetComponent<CKModel>().ModelGameObject;
    }

    private void OnDestroy()
    {
        modelInfo = null;
        modelTrigger = null;
    }

    public void EventTrigger(int eventId)
    {
        // Any negative id, such as -1, returns without notifying listeners.
        if (eventId < 0)
        {
            return;
        }
        CKEventManager.instance.NotifyKListener(eventId);
    }
}
