/*
 * Long-neck glass part that combines a start-pose snap, a placement marker and two-stage
 * completion. At targetTriigerIdx 0 it waits to touch a CKChemistryBaseItem of TargetTriggerType,
 * then advances to the next type in TriggerItemList. At index 1 it finishes while it overlaps a
 * CKChemistryEmptyItem of that type. Leaving that marker undoes the finish.
 */
using UnityEngine;
using DG.Tweening;

/*
 * @Date: 2017-12-29 11:35:25
 * @Desc: 器 - 长颈玻璃件
 */

public class CKChemistryLongGlassItem : CKChemistryBaseItem
{
    public Vector3 m_StartMovePos;
    public Vector3 m_StartQue;
    /// <summary>
    /// Required; the lifecycle overrides use it without a null check.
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
    public override void StartMove()
    {
        base.StartMove();
        // The snap runs after base.StartMove, so each drag begins from this fixed pose.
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
        // Example with {A, B}: touching apparatus A advances to index 1 and target B, then
        // overlapping marker B finishes. The list needs at least two entries.
        if (targetTriigerIdx == 0)
        {
            CKChemistryBaseItem findItem = other.gameObject.GetComponent<CKChemistryBaseItem>();
            if (findItem != null)
            {
                if (findItem.ItemType == TargetTriggerType)
                {
                    ++targetTriigerIdx;
                    TargetTriggerType = TriggerItemList[targetTriigerIdx];
                    return;
                }
            }
        }
        else
        {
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
    }
    public override void OnTriggerExit(Collider other)
    {
        base.OnTriggerExit(other);
        // Only stage two is reversible; leaving apparatus A never rolls the index back.
        if (targetTriigerIdx == 1)
        {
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
    }

    public override void EndMove()
    {
        cachedTransform.DOMove(originPos, 1f);
        cachedTransform.DORotateQuaternion(originQua, 1f);
    }
}
