/*
 * Tweezers item that finishes while it touches an apparatus of TargetTriggerType. The lookup
 * checks the collider's own object and then its parents, so a child collider of a compound
 * apparatus counts. ActiveMarbleCloseState raises the close-state event.
 */
using UnityEngine;
using DG.Tweening;

/*
 * @Date: 2017-12-28 17:41:57
 * @Desc: 器 - 镊子
 */

public class CKChemistryForepsItem : CKChemistryBaseItem
{
    public Vector3 m_StartMovePos;
    public Vector3 m_StartQue;

    public override void HandleFinish()
    {
        base.HandleFinish();
    }
    public override void OnTriggerEnter(Collider other)
    {
        base.OnTriggerEnter(other);
      
        CKChemistryBaseItem findItem = other.gameObject.GetComponent<CKChemistryBaseItem>();
        if(findItem == null)
        {
            // The fallback lets a hit on a child collider, such as part of a bottle model, resolve
            // to the owning item.
            findItem = other.gameObject.GetComponentInParent<CKChemistryBaseItem>();
        }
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
        // Exit uses the same two-step lookup, so entering and leaving resolve to the same item and
        // HasFinish toggles back consistently.
        CKChemistryBaseItem findItem = other.gameObject.GetComponent<CKChemistryBaseItem>();
        if (findItem == null)
        {
            findItem = other.gameObject.GetComponentInParent<CKChemistryBaseItem>();
        }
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
    // 激活大理石瓶塞状态
    public void ActiveMarbleCloseState()
    {
        // The event carries eChemistryItemType.None, so a listener cannot tell from the argument
        // which item raised it.
        Singleton<EventMgr>.GetInst().EventTrigger<eChemistryItemType>(EventID.OnClickItemIsActivateCloseState,
            eChemistryItemType.None
            );
    }
}
