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
            Tweener tweener = DOTween.To(() => { start = target.localScale; return 0f; },
                x => target.localScale = Vector3.LerpUnclamped(start, endValue, x), 1f, duration);
            tweener.target = target;
            return tweener;
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localPosition;
            // As DOScale: the position is taken when the tween starts.
            Tweener tweener = DOTween.To(() => { start = target.localPosition; return 0f; },
                x => target.localPosition = Vector3.LerpUnclamped(start, endValue, x), 1f, duration);
            tweener.target = target;
            return tweener;
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.position;
            Tweener tweener = DOTween.To(() => { start = target.position; return 0f; },
                x => target.position = Vector3.LerpUnclamped(start, endValue, x), 1f, duration);
            tweener.target = target;
            return tweener;
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            Quaternion start = target.rotation;
            Quaternion end = Quaternion.Euler(endValue);
            Tweener tweener = DOTween.To(() => { start = target.rotation; return 0f; },
                x => target.rotation = Quaternion.Slerp(start, end, x), 1f, duration);
            tweener.target = target;
            return tweener;
        }

        // Turns the transform until its forward axis points at towards (from where it is when the tween starts).
        public static Tweener DOLookAt(this Transform target, Vector3 towards, float duration)
        {
            Quaternion start = target.rotation;
            Quaternion end = start;
            Tweener tweener = DOTween.To(() => { start = target.rotation; end = Quaternion.LookRotation(towards - target.position); return 0f; },
                x => target.rotation = Quaternion.Slerp(start, end, x), 1f, duration);
            tweener.target = target;
            return tweener;
        }

        public static int DOPlayForward(this Component target)
        {
            return DOTween.Play(target, true);
        }

        public static int DOPlayBackwards(this Component target)
        {
            return DOTween.Play(target, false);
        }
    }
}
