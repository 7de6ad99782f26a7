/*
 * Short glass part that snaps to a start pose when a drag begins. It finishes on its first touch
 * with an apparatus of TargetTriggerType. After finishing it animates into its final pose and then
 * reports that the action has ended.
 */
using UnityEngine;
using DG.Tweening;
/*
 * @Date: 2017-12-28 19:08:38
 * @Desc: 器 - 短玻璃件
 */

public class CKChemistryShortGlassItem : CKChemistryBaseItem
{
    public Vector3 m_StartMovePos;
    public Vector3 m_StartQue;
    public Vector3 m_TargetPos;
    public Vector3 m_TargetQue;

    public override void StartMove()
    {
        base.StartMove();
        cachedTransform.position = m_StartMovePos;
        cachedTransform.rotation = Quaternion.Euler(m_StartQue.x, m_StartQue.y, m_StartQue.z);
    }
    public override void HandleFinish()
    {
        base.HandleFinish();
        // RotateMode.Fast turns the shortest way to the target Euler angles, in step with the
        // 0.5-second move.
        cachedTransform.DORotate(m_TargetQue, 0.5f, RotateMode.Fast);
        // The end event fires only from the move tween's completion, so listeners run once the
        // part has settled.
        cachedTransform.DOMove(m_TargetPos, 0.5f).OnComplete(
            () =>
            {
                Singleton<EventMgr>.GetInst().EventTrigger<eChemistryItemType, eChemistryItemType>(EventID.TP_Chemistry_Item_Action_End,
                  eChemistryItemType.None, eChemistryItemType.None
                  );
            }
        );
    }
    /// <summary>
    /// There is no exit override here, so a finish is never cleared by moving away.
    /// </summary>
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

    public override void EndMove()
    {
        cachedTransform.DOMove(originPos, 0.5f);
        cachedTransform.DORotateQuaternion(originQua, 0.5f);
    }
}
