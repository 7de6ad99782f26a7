/*
 * Drag behaviour for a bottle cap. During a drag, leaving the collider named by m_strID swings the
 * cap to the open rotation, and re-entering it swings the cap closed, each over 0.5 s. Releasing
 * the cap while closed runs EndMoveCallback and eases it back to the local position recorded in
 * Start. Releasing it while open leaves it where it was dropped.
 */
using UnityEngine;
using DG.Tweening;

public class BottleCap : ChemistryItemCap
{
    private bool isOpen = false;
    private bool isMove = false;

    public Vector3 m_InitPos = Vector3.zero;

    Vector3 OpenRot = new Vector3(90, 0, 0);
    Vector3 CloseRot = new Vector3(-90, 0, 0);

    private Rigidbody m_Rig;

    void Start()
    {
        m_InitPos = transform.localPosition;
        if (gameObject.GetComponent<BoxCollider>() == null)
        {
            BoxCollider col = gameObject.AddComponent<BoxCollider>();
            col.isTrigger = true;
        }

        // Trigger events need a rigidbody, and a kinematic, gravity-free one keeps physics from
        // moving the cap.
        if (gameObject.GetComponent<Rigidbody>() == null)
        {
            m_Rig = gameObject.AddComponent<Rigidbody>();
            m_Rig.useGravity = false;
            m_Rig.isKinematic = true;
        }
    }

    public void SetCapColliderID(string id)
    {
        m_strID = id;
    }

    void BottleCapEnter()
    {
        isOpen = false;
        transform.DOLocalRotate(CloseRot, 0.5f);
    }

    void BottleCapEixt()
    {
        isOpen = true;
        transform.DOLocalRotate(OpenRot, 0.5f);
    }

    private void OnTriggerExit(Collider other)
    {
        if (isMove)
        {
            if (other.name == m_strID)
            {
                //瓶盖移除脱离状态
                BottleCapEixt();
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (isMove)
        {
            if (other.name == m_strID)
            {
                BottleCapEnter();
            }
        }
    }

    public override void StartMove()
    {
        isMove = true;
        if (StartMoveCallback != null)
        {
            StartMoveCallback();
        }
    }

    public override void EndMove()
    {
        isMove = false;
        // isOpen follows the last trigger event of the drag, so a cap dragged away and back counts
        // as closed.
        if (!isOpen)
        {
            if (EndMoveCallback != null)
            {
                EndMoveCallback();
            }
            transform.DOLocalMove(m_InitPos, 0.2f);
        }
    }

    public override void RestTarget()
    {
        EndMove();
    }

}
