/*
 * Caches the Animation component of the same object in Awake.
 */
using UnityEngine;

public class CKAnimController : MonoBehaviour
{
    [SerializeField]
    private Animation _animation;


    private void Awake()
    {
        _animation = this.GetComponent<Animation>();
    }

}
