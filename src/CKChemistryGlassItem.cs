/*
 * Glass part with a placement marker that is shown while the part is active. It finishes while it
 * overlaps a CKChemistryEmptyItem of TargetTriggerType. Markers are located through the base
 * class's FindItem helper instead of a direct GetComponent.
 */
using UnityEngine;
using DG.Tweening;

/*
 * @Date: 2017-12-28 19:07:07
 * @Desc: 器 - 玻璃件
 */

public class CKChemistryGlassItem : CKChemistryBaseItem
{
    /// <summary>
    /// Required; OnActive, OnReset and DeActive all dereference it without a null check.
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
        // Enter and exit use the same lookup, so a finish set here is cleared symmetrically on
        // exit.
        CKChemistryEmptyItem findItem = FindItem<CKChemistryEmptyItem>(other.gameObject);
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
        CKChemistryEmptyItem findItem = FindItem<CKChemistryEmptyItem>(other.gameObject);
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
        // One-second return tween used when the part is released.
        cachedTransform.DOMove(originPos, 1f);
        cachedTransform.DORotateQuaternion(originQua, 1f);
    }
}
