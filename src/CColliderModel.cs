using UnityEngine;

public class CColliderModel : MonoBehaviour
{
    public int m_ObjectID = 0;

    BoxCollider m_Collider;

    // Start is called before the first frame update
    void Start()
    {
        // m_Collider is never assigned before this, so a new trigger BoxCollider is always added.
        if (m_Collider == null)
        {
            m_Collider = gameObject.AddComponent<BoxCollider>();
        }
        m_Collider.isTrigger = true;
    }
}
