/*
 * Draggable beaker that shows its placement marker while active and counts as finished while it
 * overlaps a marker of the expected type. Entering a CKChemistryEmptyItem whose ItemType equals
 * TargetTriggerType sets HasFinish and clears CanHandler. Leaving it restores both, so the result
 * depends on where the beaker rests when released.
 */
using UnityEngine;
using DG.Tweening;
/*
 * @Date: 2017-12-29 16:57:30
 * @Desc: 器 - 烧杯
 */

public class CKChemistryBeakerItem : CKChemistryBaseItem
{
    /// <summary>
    /// Optional marker; every use is null-checked, so the beaker also works with none assigned.
    /// </summary>
    public CKChemistryEmptyItem TargetItem;
    public string m_LabelStr = null;

    public override void OnActive()
    {
        base.OnActive();
        if (TargetItem)
        {
            TargetItem.gameObject.SetActive(true);
        }
    }
    public override void OnReset()
    {
        base.OnReset();
        if (TargetItem)
        {
            TargetItem.gameObject.SetActive(false);
        }
    }
    public override void DeActive()
    {
        base.DeActive();
        if (TargetItem)
        {
            TargetItem.gameObject.SetActive(false);
        }
    }
    public override void HandleFinish()
    {
        base.HandleFinish();
    }
    public override void OnTriggerEnter(Collider other)
    {
        base.OnTriggerEnter(other);
        // Only the collider's own GameObject is searched; a marker component on a parent is not
        // found.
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
        // Position and rotation tweens run together over one second; base.EndMove is not called.
        cachedTransform.DOMove(originPos, 1f);
        cachedTransform.DORotateQuaternion(originQua, 1f);
    }
    void ShowLabel()
    {
        if(string.IsNullOrEmpty(m_LabelStr))
        {
            return;
        }
    }
}
