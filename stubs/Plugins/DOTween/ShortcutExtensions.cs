// Stand-in for DOTween's ShortcutExtensions (the DOxxx methods on Unity components), as the code calls them:
// each is a tween of 0..1 over the duration that moves the value from where it is at the start to the end value.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // A 0..1 tween on target: from() is read again when the tween starts (the value the tween
        // moves from), and step(that value, x) sets the target's value at x.
        static Tweener Lerp<T>(object target, System.Func<T> from, System.Action<T, float> step, float duration)
        {
            T start = from();
            Tweener tweener = DOTween.To(() => { start = from(); return 0f; }, x => step(start, x), 1f, duration);
            tweener.target = target;
            return tweener;
        }
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            // The getter runs once, when the tween starts: the scale is taken from there.
            return Lerp(target, () => target.localScale, (s, x) => target.localScale = Vector3.LerpUnclamped(s, endValue, x), duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            // As DOScale: the position is taken when the tween starts.
            return Lerp(target, () => target.localPosition, (s, x) => target.localPosition = Vector3.LerpUnclamped(s, endValue, x), duration);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Lerp(target, () => target.position, (s, x) => target.position = Vector3.LerpUnclamped(s, endValue, x), duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return target.DORotateQuaternion(Quaternion.Euler(endValue), duration);
        }

        // snapping: the position is rounded to whole units on every step.
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping)
        {
            if (!snapping) return target.DOMove(endValue, duration);
            return Lerp(target, () => target.position, (s, x) => { Vector3 p = Vector3.LerpUnclamped(s, endValue, x); target.position = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z)); }, duration);
        }

        // As DOLocalRotate: every mode turns the shortest way to the end angles.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            return target.DORotate(endValue, duration);
        }

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return Lerp(target, () => target.rotation, (s, x) => target.rotation = Quaternion.Slerp(s, endValue, x), duration);
        }

        // Turns the transform until its forward axis points at towards (from where it is when the tween starts).
        public static Tweener DOLookAt(this Transform target, Vector3 towards, float duration)
        {
            return target.DOLookAt(towards, duration, AxisConstraint.None, null);
        }

        // As DOLookAt, turning about up (Vector3.up when null); AxisConstraint.None leaves every axis free.
        public static Tweener DOLookAt(this Transform target, Vector3 towards, float duration, AxisConstraint axisConstraint, Vector3? up)
        {
            Quaternion start = target.rotation;
            Quaternion end = start;
            Tweener tweener = DOTween.To(() => { start = target.rotation; end = Quaternion.LookRotation(towards - target.position, up ?? Vector3.up); return 0f; },
                x => target.rotation = Quaternion.Slerp(start, end, x), 1f, duration);
            tweener.target = target;
            return tweener;
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Lerp(target, () => target.localPosition.y, (s, x) => { Vector3 p = target.localPosition; p.y = s + (endValue - s) * x; target.localPosition = p; }, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return Lerp(target, () => target.localPosition.x, (s, x) => { Vector3 p = target.localPosition; p.x = s + (endValue - s) * x; target.localPosition = p; }, duration);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return Lerp(target, () => target.position.x, (s, x) => { Vector3 p = target.position; p.x = s + (endValue - s) * x; target.position = p; }, duration);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Lerp(target, () => target.alpha, (s, x) => target.alpha = s + (endValue - s) * x, duration);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return Lerp(target, () => target.sizeDelta, (s, x) => target.sizeDelta = Vector2.LerpUnclamped(s, endValue, x), duration);
        }

        // RotateMode.Fast: the shortest way to the end angles.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return target.DOLocalRotateQuaternion(Quaternion.Euler(endValue), duration);
        }

        public static Tweener DOLocalRotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return Lerp(target, () => target.localRotation, (s, x) => target.localRotation = Quaternion.Slerp(s, endValue, x), duration);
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
