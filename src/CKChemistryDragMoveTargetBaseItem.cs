/*
 * Drives a draggable chemistry item that has to be dropped onto a target. While the item is
 * active, the target's colliders are enabled triggers. Overlapping an item whose type is
 * TargetTriggerType flips HasFinish and CanHandler, and on finish the item tweens to a fixed pose
 * and sends follow-up events. Init records the starting pose that EndMove tweens back to, so Init
 * must run before any drag ends. OnActive shows the target and enables its colliders, OnReset
 * hides it and disables them, and DeActive only hides it.
 */
using Assets.Scripts.Framework;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 拖动道具移动到目的地
/// </summary>
public class CKChemistryDragMoveTargetBaseItem : CKChemistryBaseItem
{
    /// <summary>
    /// 道具模型
    /// </summary>
    [Header("道具模型 ---（必填）")]
    public GameObject m_ItemModel;

    /// <summary>
    /// 目标道具
    /// </summary>
    [Header("目标道具 ---（必填）")]
    public CKChemistryBaseItem m_TargetItem;

    /// <summary>
    /// World-space end position of the finish tween. m_MoveToQue below is passed to DORotate as
    /// Euler angles in degrees.
    /// </summary>
    [Header("移动到目的地的位置 ---（必填）")]
    public Vector3 m_MoveToPos;

    [Header("移动到目的地的旋转 ---（必填）")]
    public Vector3 m_MoveToQue;

    /// <summary>
    /// When true, StartMove snaps the item to m_StartMovePos as the drag begins; otherwise the drag
    /// starts from wherever the item is.
    /// </summary>
    [Header("是否调整开始拖动位置")]
    [Header("-----开始拖动的调整设置-----")]
    public bool m_IsAdjustStartPos = false;

    [Header("调整开始拖动位置")]
    public Vector3 m_StartMovePos;

    [Header("是否调整开始拖动旋转")]
    public bool m_IsAdjustStartRot = false;

    [Header("调整开始拖动旋转")]
    public Vector3 m_StartQue;

    /// <summary>
    /// At -1 or any negative value, HandleFinish switches no camera. Zero or above is sent as a
    /// string, so 3 becomes "3".
    /// </summary>
    [Header("特写镜头的ID")]
    [Header("-----特写镜头的设置-----")]
    public int m_FeatureCameraID = -1;

    protected override void Init()
    {
        base.Init();

        // Every collider under the target, inactive ones included because of the true argument,
        // becomes a trigger, so overlaps raise OnTriggerEnter and OnTriggerExit instead of
        // physical collisions.
        if(m_TargetItem != null)
        {
            //四个圆点碰撞设置为true
            Collider[] colliders = m_TargetItem.GetComponentsInChildren<Collider>(true);

            for (int i = 0; i < colliders.Length; i++)
            {
                colliders[i].isTrigger = true;
            }
        }
        else
        {
            DebugHelper.LogWarning("没有目标道具: " + gameObject.name);
        }

        if(m_ItemModel != null)
        {
            // The pose is read after SetModelParent, and only when a model is assigned. Without a
            // model, originPos and originQua keep their earlier values, and EndMove tweens to
            // those.
            SetModelParent(m_ItemModel.transform, transform);

            originPos = transform.position;
            originQua = transform.rotation;
        }
        else
        {
            DebugHelper.LogWarning("没有道具模型: " + gameObject.name);
        }
    }

    public override void OnActive()
    {
        base.OnActive();

        if(m_TargetItem != null)
        {
            m_TargetItem.gameObject.SetActive(true);

            // Colliders are re-enabled on each activation because OnReset disables them. The true
            // argument reaches colliders on inactive children too.
            Collider[] colliders = m_TargetItem.GetComponentsInChildren<Collider>(true);

            for (int i = 0; i < colliders.Length; i++)
            {
                colliders[i].enabled = true;
            }
        }

        if (m_ItemModel != null)
        {
            m_ItemModel.SetActive(true);
        }
    }

    public override void StartMove()
    {
        base.StartMove();

        //开始拖动，调整位置和旋转
        if(m_IsAdjustStartPos)
        {
            // The pose is set directly, with no tween, so the jump happens at once when the drag
            // starts.
            cachedTransform.position = m_StartMovePos;
        }

        if (m_IsAdjustStartRot)
        {
            cachedTransform.rotation = Quaternion.Euler(m_StartQue.x, m_StartQue.y, m_StartQue.z);
        }
    }

    public override void OnReset()
    {
        base.OnReset();

        if (m_TargetItem != null)
        {
            m_TargetItem.gameObject.SetActive(false);

            Collider[] colliders = m_TargetItem.GetComponentsInChildren<Collider>(true);

            for (int i = 0; i < colliders.Length; i++)
            {
                colliders[i].enabled = false;
            }
        }
    }

    public override void DeActive()
    {
        base.DeActive();

        if (m_TargetItem != null)
        {
            m_TargetItem.gameObject.SetActive(false);
        }
    }

    public override void HandleFinish()
    {
        base.HandleFinish(); 

        //若有特写镜头，切换相机
        if(m_FeatureCameraID > -1 )
        {
            Singleton<EventMgr>.GetInst().EventTrigger(GameEventList.ChangeVirtualCameraActive_Chemistry_Level2, m_FeatureCameraID.ToString());
        }

        //移动到目的地
        cachedTransform.DORotate(m_MoveToQue, 0.5f);
        // Rotation and position tween side by side over the same 0.5 s, so the move's OnComplete
        // fires once the item has reached the end pose. The finish toggles and the subtitle event
        // wait until then.
        cachedTransform.DOMove(m_MoveToPos, 0.5f).OnComplete(() =>
        {
            //完成移动到目的地后的事件
            if (m_AnimationFinshControlHide.Length > 0 || m_AnimationFinshControlActivate.Length > 0)
            {
                // The inherited finish lists are applied only when at least one of them has
                // entries.
                ActivateGameObject();
            }

            Singleton<EventMgr>.GetInst().EventTrigger(GameEventList.ChemistrySecLevel2ChangeSubTitleActive, 0f);

        });
    }

    /// <summary>
    /// 进入触发
    /// </summary>
    /// <param name="other"></param>
    public override void OnTriggerEnter(Collider other)
    {
        base.OnTriggerEnter(other);

        CKChemistryBaseItem baseItem = CKChemistryBaseItem.FindItem<CKChemistryBaseItem>(other.gameObject);
        // Only an item whose ItemType equals TargetTriggerType counts; other colliders are
        // ignored. OnTriggerExit reverses both flags, so the flags follow whether the item is
        // still over the target.
        if (baseItem != null && baseItem.ItemType == TargetTriggerType)
        {
            HasFinish = true;
            CanHandler = false;
        }
    }

    /// <summary>
    /// 离开触发
    /// </summary>
    /// <param name="other"></param>
    public override void OnTriggerExit(Collider other)
    {
        base.OnTriggerExit(other);

        CKChemistryBaseItem baseItem = CKChemistryBaseItem.FindItem<CKChemistryBaseItem>(other.gameObject);
        if (baseItem != null && baseItem.ItemType == TargetTriggerType)
        {
            HasFinish = false;
            CanHandler = true;
        }
    }

    public override void EndMove()
    {
        //回到原位置
        cachedTransform.DOMove(originPos, 0.5f);
        // Tweens back over 0.5 s to the pose recorded in Init.
        cachedTransform.DORotateQuaternion(originQua, 0.5f);
    }
}
