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

        // snapping: the position is rounded to whole units on every step.
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping)
        {
            if (!snapping) return target.DOMove(endValue, duration);
            Vector3 start = target.position;
            Tweener tweener = DOTween.To(() => { start = target.position; return 0f; },
                x => { Vector3 p = Vector3.LerpUnclamped(start, endValue, x); target.position = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z)); }, 1f, duration);
            tweener.target = target;
            return tweener;
        }

        // As DOLocalRotate: every mode turns the shortest way to the end angles.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            return target.DORotate(endValue, duration);
        }

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            Quaternion start = target.rotation;
            Tweener tweener = DOTween.To(() => { start = target.rotation; return 0f; },
                x => target.rotation = Quaternion.Slerp(start, endValue, x), 1f, duration);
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
            float start = target.localPosition.y;
            Tweener tweener = DOTween.To(() => { start = target.localPosition.y; return 0f; },
                x => { Vector3 p = target.localPosition; p.y = start + (endValue - start) * x; target.localPosition = p; }, 1f, duration);
            tweener.target = target;
            return tweener;
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            float start = target.localPosition.x;
            Tweener tweener = DOTween.To(() => { start = target.localPosition.x; return 0f; },
                x => { Vector3 p = target.localPosition; p.x = start + (endValue - start) * x; target.localPosition = p; }, 1f, duration);
            tweener.target = target;
            return tweener;
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            float start = target.position.x;
            Tweener tweener = DOTween.To(() => { start = target.position.x; return 0f; },
                x => { Vector3 p = target.position; p.x = start + (endValue - start) * x; target.position = p; }, 1f, duration);
            tweener.target = target;
            return tweener;
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float start = target.alpha;
            Tweener tweener = DOTween.To(() => { start = target.alpha; return 0f; },
                x => target.alpha = start + (endValue - start) * x, 1f, duration);
            tweener.target = target;
            return tweener;
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            Vector2 start = target.sizeDelta;
            Tweener tweener = DOTween.To(() => { start = target.sizeDelta; return 0f; },
                x => target.sizeDelta = Vector2.LerpUnclamped(start, endValue, x), 1f, duration);
            tweener.target = target;
            return tweener;
        }

        // RotateMode.Fast: the shortest way to the end angles.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return target.DOLocalRotateQuaternion(Quaternion.Euler(endValue), duration);
        }

        public static Tweener DOLocalRotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            Quaternion start = target.localRotation;
            Tweener tweener = DOTween.To(() => { start = target.localRotation; return 0f; },
                x => target.localRotation = Quaternion.Slerp(start, endValue, x), 1f, duration);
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
