/*
 * Couples a burner with its cap. While the cap is dragged it is reparented to the burner's parent,
 * and when dropped it goes back under the burner. The cap's extinguish callback toggles the flame.
 * The cap collider is renamed to this burner's ID so that the cap's name checks in its trigger
 * events match it.
 */
using UnityEngine;

public class AlcoholBurner : MonoBehaviour,ITargetMove
{
    public AlcoholBurnerCap m_AlcoholBurnerCap;
    public BoxCollider m_AlcoholBurnerCapBoxCollider;
    public GameObject AlcoholBurnerFire;
    bool isBurning = false;

    void Start()
    {
        m_AlcoholBurnerCap.StartMoveCallback = () => {
            m_AlcoholBurnerCap.transform.parent = transform.parent;
        };
        m_AlcoholBurnerCap.EndMoveCallback = () => {
            m_AlcoholBurnerCap.transform.parent = transform;
        };

        m_AlcoholBurnerCap.OutFireCallback = () => {
            SetFire();
        };

        if (m_AlcoholBurnerCapBoxCollider != null)
        {
            m_AlcoholBurnerCapBoxCollider.name = m_strID;
            m_AlcoholBurnerCap.SetCapColliderID(m_strID);
        }
        // isBurning starts false, so this first toggle lights the flame.
        SetFire();
    }

    public void SetFire()
    {
        isBurning = !isBurning;
        AlcoholBurnerFire.gameObject.SetActive(isBurning);
        m_AlcoholBurnerCap.isBurning = isBurning;
    }

    public void EndMove()
    {
    }

    public string GetName()
    {
        return m_strName;
    }

    public void InitTarget()
    {
    }

    public void RestTarget()
    {
    }

    public void StartMove()
    {
    }

    public GameObject Target()
    {
        return gameObject;
    }

    public string m_strName = "";
    public string m_strID = "";

}
