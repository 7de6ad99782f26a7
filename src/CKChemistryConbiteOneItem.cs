/*
 * Connector item finished in two stages driven by targetTriigerIdx. At index 0 it waits to touch
 * another CKChemistryBaseItem of TargetTriggerType. It then advances to index 1 and takes the next
 * required type from TriggerItemList. At index 1 it finishes while it overlaps a
 * CKChemistryEmptyItem of that type. Activation shows the marker and hides m_HideGos, and reset
 * reverses both.
 */
using UnityEngine;
using DG.Tweening;

/*
 * @Date: 2017-12-28 17:36:42
 * @Desc: 器 - 连接件 1
 */

public class CKChemistryConbiteOneItem : CKChemistryBaseItem
{
    /// <summary>
    /// Must be non-null, since Length is read directly; DeActive leaves these objects as they are.
    /// </summary>
    public GameObject[] m_HideGos;
    public CKChemistryEmptyItem TargetItem;

    public override void OnActive()
    {
        base.OnActive();
        if(TargetItem)
        {
            TargetItem.gameObject.SetActive(true);
        }
        for (int i = 0; i < m_HideGos.Length; i++)
        {
            m_HideGos[i].SetActive(false);
        }
    }
    public override void OnReset()
    {
        base.OnReset();
        if (TargetItem)
        {
            TargetItem.gameObject.SetActive(false);
        }
        for (int i = 0; i < m_HideGos.Length; i++)
        {
            m_HideGos[i].SetActive(true);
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
        // Example with TriggerItemList {A, B}: touching apparatus A moves to index 1 with target
        // B, then overlapping marker B finishes. TriggerItemList needs at least two entries or the
        // advance throws.
        if (targetTriigerIdx == 0)
        {
            CKChemistryBaseItem findItem = other.gameObject.GetComponent<CKChemistryBaseItem>();
            if (findItem != null)
            {
                if (findItem.ItemType == TargetTriggerType)
                {
                    ++targetTriigerIdx;
                    TargetTriggerType = TriggerItemList[targetTriigerIdx];
                    // Returning keeps that same contact from also being tested against the new
                    // target.
                    return;
                }
            }
        }
        else {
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
        // Leaving the first-stage apparatus never undoes the advance; only leaving the stage-two
        // marker clears HasFinish.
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
