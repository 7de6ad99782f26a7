/*
 * Drag behaviour for the burner cap. Trigger events during a drag track whether the cap is still
 * over the collider named by m_strID, and releasing it there puts it back in place. If the flame
 * is lit when the cap is put back, a dip animation plays and OutFireCallback has the burner put
 * the flame out.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class AlcoholBurnerCap : ChemistryItemCap
{
    private bool isOpen = false;
    private bool isMove = false;
    public bool isBurning = false;
    public Vector3 m_InitPos = Vector3.zero;
    private Rigidbody m_Rig;

    public Action OutFireCallback;

    void Start()
    {
        m_InitPos = transform.localPosition;
        if (gameObject.GetComponent<BoxCollider>() == null)
        {
            BoxCollider col = gameObject.AddComponent<BoxCollider>();
            col.isTrigger = true;
        }

        // Trigger callbacks need a rigidbody, and a kinematic one without gravity keeps physics
        // from moving the cap.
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
        if (!isBurning)
        {
            // Unlit burner: the cap starts 0.1 above its rest position and eases down over 0.2 s.
            transform.localPosition = new Vector3(m_InitPos.x, m_InitPos.y + 0.1f, m_InitPos.z);
            transform.DOLocalMove(m_InitPos, 0.2f);
        }
        else
        {
            Vector3 burner = new Vector3(m_InitPos.x, m_InitPos.y + 0.08f, m_InitPos.z);
            transform.localPosition = m_InitPos;

            // Lit burner: the cap rises 0.08 and returns, 0.4 s each way, as two yoyo loops.
            transform.DOLocalMove(burner, 0.4f).SetLoops(2,LoopType.Yoyo);
            if (OutFireCallback != null)
            {
                OutFireCallback();
            }

            isBurning = false;
        }
    }

    void BottleCapEixt()
    {
        isOpen = true;
    }

    private void OnTriggerExit(Collider other)
    {
        if (isMove)
        {
            if (other.name == m_strID)
            {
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
                isOpen = false;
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
        if (!isOpen)
        {
            if (EndMoveCallback != null)
            {
                EndMoveCallback();
            }

            BottleCapEnter();
        }
    }

    public override void RestTarget()
    {
        EndMove();
    }

}
