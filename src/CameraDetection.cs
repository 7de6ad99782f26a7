/*
 * Keeps the orbiting camera from passing through what stands between it and its target: GroundTest
 * casts a ray from the target towards the camera and, when something is hit within the distance,
 * puts the camera just in front of the hit.
 */
using UnityEngine;

public class CameraDetection : MonoBehaviour
{
    public float m_fSkin = 0.1f;

    private Transform m_Target;

    public void Init(Transform target)
    {
        m_Target = target;
    }

    public void GroundTest(float distance)
    {
        if (m_Target == null)
        {
            return;
        }
        Vector3 dir = (transform.position - m_Target.position).normalized;
        RaycastHit hit;
        if (Physics.Raycast(new Ray(m_Target.position, dir), out hit, distance) && hit.transform != transform)
        {
            transform.position = hit.point - dir * m_fSkin;
        }
    }
}
