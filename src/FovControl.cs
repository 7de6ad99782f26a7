/*
 * Zooms the camera on this object by changing its field of view with the mouse wheel or a
 * two-finger pinch, kept between rangeFovMin and rangeFovMax; Busy is true on a frame that zooms,
 * so the orbit and pan modules hold still meanwhile.
 */
using UnityEngine;

public class FovControl : MonoBehaviour
{
    public float rangeFovMin = 20f;
    public float rangeFovMax = 60f;
    public float wheelSpeed = 20f;
    public float pinchSpeed = 0.1f;

    public bool Busy { get; private set; }

    private Camera m_Camera;

    void Awake()
    {
        m_Camera = GetComponent<Camera>();
    }

    void Update()
    {
        Busy = false;
        if (m_Camera == null)
        {
            return;
        }
        float delta = 0;
        float wheel = Input.GetAxis("Mouse ScrollWheel");
        if (wheel != 0)
        {
            delta = -wheel * wheelSpeed;
        }
        else if (Input.touchCount == 2)
        {
            Touch t0 = Input.GetTouch(0);
            Touch t1 = Input.GetTouch(1);
            float now = Vector2.Distance(t0.position, t1.position);
            float before = Vector2.Distance(t0.position - t0.deltaPosition, t1.position - t1.deltaPosition);
            delta = (before - now) * pinchSpeed;
        }
        if (delta == 0)
        {
            return;
        }
        Busy = true;
        m_Camera.fieldOfView = Mathf.Clamp(m_Camera.fieldOfView + delta, rangeFovMin, rangeFovMax);
    }
}
