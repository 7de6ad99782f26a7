/*
 * Connector placed by snapping to a fixed start pose when a move begins. It counts as finished
 * while it touches another apparatus (a CKChemistryBaseItem) of TargetTriggerType. Otherwise it
 * tweens back to its origin.
 */
using UnityEngine;
using DG.Tweening;

/*
 * @Date: 2017-12-28 19:06:15
 * @Desc: 器 - 连接件 3
 */

public class CKChemistryConbiteThreeItem : CKChemistryBaseItem
{
    public Vector3 m_StartMovePos;
    public Vector3 m_StartQue;

    public override void StartMove()
    {
        base.StartMove();
        // The snap happens after base.StartMove, so these values override anything the base sets
        // on the transform.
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
        // Matches another apparatus, not an empty marker, so no TargetItem is used.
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
        cachedTransform.DOMove(originPos, 1f);
        cachedTransform.DORotateQuaternion(originQua, 1f);
    }
}
