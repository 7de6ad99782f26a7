/*
 * A 3D piece the learner drags with the mouse: pressing on its collider takes hold of it
 * (isAtGameOnMouse) and the piece follows the pointer at its own depth from the main camera until
 * the button is released; what a release does is left to the piece (DropModel).
 */
using UnityEngine;

public class CommonModelDrag : MonoBehaviour
{
    //是否按在物体上
    public bool isAtGameOnMouse;

    private Camera m_Camera;
    private float m_fScreenZ;
    private Vector3 m_Offset;

    protected virtual void Start()
    {
        m_Camera = Camera.main;
    }

    private void OnMouseDown()
    {
        isAtGameOnMouse = true;
        m_fScreenZ = m_Camera.WorldToScreenPoint(transform.position).z;
        m_Offset = transform.position - MouseWorldPoint();
    }

    private void OnMouseDrag()
    {
        if (isAtGameOnMouse)
        {
            transform.position = MouseWorldPoint() + m_Offset;
        }
    }

    private Vector3 MouseWorldPoint()
    {
        Vector3 mouse = Input.mousePosition;
        return m_Camera.ScreenToWorldPoint(new Vector3(mouse.x, mouse.y, m_fScreenZ));
    }
}
