// Stand-in for DOTween's ShortcutExtensions (the DOxxx methods on Unity components), as the code calls them:
// each is a tween of 0..1 over the duration that moves the value from where it is at the start to the end value.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localScale;
            // The getter runs once, when the tween starts: the scale is taken from there.
            return DOTween.To(() => { start = target.localScale; return 0f; },
                x => target.localScale = Vector3.LerpUnclamped(start, endValue, x), 1f, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localPosition;
            // As DOScale: the position is taken when the tween starts.
            return DOTween.To(() => { start = target.localPosition; return 0f; },
                x => target.localPosition = Vector3.LerpUnclamped(start, endValue, x), 1f, duration);
        }
    }
}
