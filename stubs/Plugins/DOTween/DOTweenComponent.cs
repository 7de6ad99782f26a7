// Stand-in for DOTween's DOTweenComponent: the hidden object whose Update advances every tween.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }
}
