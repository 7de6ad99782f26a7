/*
 * Bobs the object endlessly by 0.1 local units, one leg every 0.5 seconds. Each finished tween
 * starts the reverse leg, beginning from the object's height at Start.
 */
using UnityEngine;
using DG.Tweening;

public class Physics_ArrowBeat : MonoBehaviour {
    private Transform m_trans;//元件的Transform
    private float m_time = 0.5f;//元件移动速度
    // Use this for initialization
    void Start () {
        m_trans = transform;
        MyPingPong(m_trans.localPosition.y, m_trans.localPosition.y+0.1f);
    }
    /// <summary>
    /// PingPong方法
    /// </summary> 
    private void MyPingPong(float from, float to)
    {
        m_trans.DOLocalMoveY(to, m_time).OnComplete(delegate ()
        {
            MyPingPong(to, from);
        });
    }
}
