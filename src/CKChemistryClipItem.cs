/*
 * Elastic clip item that enables its placement marker on activation and hides it on reset or
 * deactivation. It is finished only while it touches a CKChemistryEmptyItem of TargetTriggerType.
 * Leaving that marker clears HasFinish and lets it be handled again.
 */
using UnityEngine;
using DG.Tweening;

/*
 * @Date: 2018-01-01 11:15:43
 * @Desc: 器 - 弹性夹
 */

public class CKChemistryClipItem : CKChemistryBaseItem
{
    /// <summary>
    /// Must be assigned: unlike the beaker, these methods dereference it without a null check.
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
        // Without a matching marker the clip slides back to its start pose over one second.
        cachedTransform.DOMove(originPos, 1f);
        cachedTransform.DORotateQuaternion(originQua, 1f);
    }
}
