/*
 * Wooden splint that snaps to a start pose at drag start. It finishes while it touches an
 * apparatus of TargetTriggerType, found through the base FindItem helper.
 * ActiveAlcoholLampCloseState raises the close-state event.
 */
using UnityEngine;
using DG.Tweening;

/*
 * @Date: 2017-12-28 11:10:51
 * @Desc: 器 - 木条
 */

public class CkChemistryWoodItem : CKChemistryBaseItem
{
    public Vector3 m_StartMovePos;
    public Vector3 m_StartQue;
    public string m_LabelStr = null;

    public override void OnActive()
    {
        base.OnActive();
    }
    public override void StartMove()
    {
        base.StartMove();
        // The snap runs after base.StartMove, so it overrides any pose set there.
        cachedTransform.position = m_StartMovePos;
        cachedTransform.rotation = Quaternion.Euler(m_StartQue.x, m_StartQue.y, m_StartQue.z);
    }
    public override void HandleFinish()
    {
        base.HandleFinish();
    }
    public override void OnTriggerEnter(Collider other)
    {
        base.OnTriggerEnter(other);
        // Enter and exit use the same helper, so HasFinish is set and cleared against the same
        // resolved item.
        CKChemistryBaseItem findItem = FindItem<CKChemistryBaseItem>(other.gameObject);
        if (findItem != null)
        {
            if (findItem.ItemType == TargetTriggerType)
            {
                HasFinish = true;
                CanHandler = false;
            }
        }
    }
    public override void OnTriggerExit(Collider other)
    {
        base.OnTriggerExit(other);
        CKChemistryBaseItem findItem =  FindItem<CKChemistryBaseItem>(other.gameObject);
        if (findItem != null)
        {
            if (findItem.ItemType == TargetTriggerType)
            {
                HasFinish = false;
                CanHandler = true;
            }
        }
    }

    public override void EndMove()
    {
        cachedTransform.DOMove(originPos, 1f);
        cachedTransform.DORotateQuaternion(originQua, 1f);
    }

    // 激活酒精灯关闭状态
    public void ActiveAlcoholLampCloseState()
    {
        // The argument is eChemistryItemType.None, the same as the other close-state triggers, so
        // listeners cannot tell which item raised it.
        Singleton<EventMgr>.GetInst().EventTrigger<eChemistryItemType>(EventID.OnClickItemIsActivateCloseState,
            eChemistryItemType.None
            );
    }
}
