/*
 * Plays one named clip on the assigned Animation component when the scene starts.
 */
using UnityEngine;
using DG.Tweening;

public class TestAnima : MonoBehaviour
{
    public Animation m_animation;

    private void Start()
    {
        m_animation.Play("HuaXue9X09_02_02_01");
    }


    // Update is called once per frame
    void Update()
    {
        

    }
}
