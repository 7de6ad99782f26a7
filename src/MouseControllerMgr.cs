/*
 * Tilts this object up and down with vertical mouse movement, within a pitch range.
 */
using UnityEngine;

public class MouseControllerMgr : MonoBehaviour
{
    public float m_SensitivityX = 10F;

    public float m_SensitivityY = 2F;
    //垂直最大的边界值
    public float m_VMaxValueAngle = 45f;
    //垂直最低的边界值
    public float m_VMinValueAngle = -45f;

    //水平最高边界值
    public float m_HMaxValue = -15f;

    //水平最低边界值
    public float m_HMinValue = 30f;

    //主角
    public Transform m_TranPlayer;

    public float m_RotationX = 0F;

    public float m_RotationY = 0F;

    public Vector3 m_Value;

    // Use this for initialization
    void Start()
    {
        //获取自身刚体
        Rigidbody rigidbody = this.GetComponent<Rigidbody>();

        m_Value = transform.localEulerAngles;
    }

    // Update is called once per frame
    void Update()
    {
        m_RotationY += Input.GetAxis("Mouse Y") * m_SensitivityY;
        // The accumulated pitch is clamped to [m_VMinValueAngle, m_VMaxValueAngle] (by default
        // -45..45) before use. It is negated because a positive x Euler angle pitches down, so
        // moving the mouse up tilts up.
        m_RotationY = Mathf.Clamp(m_RotationY, m_VMinValueAngle, m_VMaxValueAngle);
        transform.localEulerAngles = new Vector3(-m_RotationY, 0, 0);
    }
}
