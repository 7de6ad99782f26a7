/*
 * Hydrochloric acid bottle that enables its placement marker on activation and hides it on reset
 * or deactivation. It is finished only while it overlaps a CKChemistryEmptyItem of
 * TargetTriggerType. ActiveHclCloseState lets the bottle's closed state be requested through the
 * global event manager.
 */
using UnityEngine;
using DG.Tweening;

/*
 * @Date: 2017-12-29 11:29:13
 * @Desc: 器 - 盐酸瓶
 */

public class CKChemistryHclBottleItem : CKChemistryBaseItem
{
    /// <summary>
    /// Must be assigned; none of the lifecycle overrides check it for null.
    /// </summary>
    public CKChemistryEmptyItem TargetItem;
    public override void OnActive()
    {
        base.OnActive();
        TargetItem.gameObject.SetActive(true);
    }
    public override void OnReset()
    {
        base.OnReset();
        TargetItem.gameObject.SetActive(false);
    }
    public override void DeActive()
    {
        base.DeActive();
        TargetItem.gameObject.SetActive(false);
    }
    public override void HandleFinish()
    {
        base.HandleFinish();
    }
    public override void OnTriggerEnter(Collider other)
    {
        base.OnTriggerEnter(other);
        // A direct GetComponent only, so the marker component has to sit on the object that owns
        // the collider.
        CKChemistryEmptyItem findItem = other.gameObject.GetComponent<CKChemistryEmptyItem>();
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
        CKChemistryEmptyItem findItem = other.gameObject.GetComponent<CKChemistryEmptyItem>();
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
    // 激活盐酸瓶盖状态
    public void ActiveHclCloseState()
    {
        // Raises OnClickItemIsActivateCloseState with None as its argument; any listener decides
        // what to close.
        Singleton<EventMgr>.GetInst().EventTrigger<eChemistryItemType>(EventID.OnClickItemIsActivateCloseState,
            eChemistryItemType.None
            );
    }
}
