/*
 * Connector that hides m_HideGos while active and shows them again on reset. It counts as finished
 * while it touches a CKChemistryBaseItem of TargetTriggerType, and leaving that item undoes the
 * finish.
 */
using UnityEngine;
using DG.Tweening;

/*
 * @Date: 2017-12-28 17:37:21
 * @Desc: 器 - 连接件 2
 */

public class CKChemistryConbiteTwoItem : CKChemistryBaseItem
{
    /// <summary>
    /// Must be non-null; an empty array is fine and the loops simply do nothing.
    /// </summary>
    public GameObject[] m_HideGos;

    public override void OnActive()
    {
        base.OnActive();
        for (int i = 0; i < m_HideGos.Length; i++)
        {
            m_HideGos[i].SetActive(false);
        }
    }
    public override void OnReset()
    {
        base.OnReset();
        // DeActive is not overridden, so these objects stay hidden until OnReset runs.
        for (int i = 0; i < m_HideGos.Length; i++)
        {
            m_HideGos[i].SetActive(true);
        }
    }
    public override void HandleFinish()
    {
        base.HandleFinish();
    }
    public override void OnTriggerEnter(Collider other)
    {
        base.OnTriggerEnter(other);
        CKChemistryBaseItem findItem = other.gameObject.GetComponent<CKChemistryBaseItem>();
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
        CKChemistryBaseItem findItem = other.gameObject.GetComponent<CKChemistryBaseItem>();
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
        // One-second tweens back to the stored origin pose.
        cachedTransform.DOMove(originPos, 1f);
        cachedTransform.DORotateQuaternion(originQua, 1f);
    }
}
