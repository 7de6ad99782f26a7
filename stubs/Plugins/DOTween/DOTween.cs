// Stand-in for DOTween's DOTween class: makes tweens and runs them, every frame, from a hidden
// updater object (like DOTween's own [DOTween] object).
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> s_Tweens = new List<Tween>();
        static DOTweenComponent s_Updater;

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            FloatTweener tweener = new FloatTweener(getter, setter, endValue, duration);
            Add(tweener);
            return tweener;
        }

        static void Add(Tween tween)
        {
            if (s_Updater == null)
            {
                GameObject go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                s_Updater = go.AddComponent<DOTweenComponent>();
            }
            s_Tweens.Add(tween);
        }

        /// <summary>Plays the tweens of this target forward (true) or backward; returns how many.</summary>
        internal static int Play(object target, bool forward)
        {
            int count = 0;
            foreach (Tween tween in s_Tweens)
            {
                if (tween.target != target)
                    continue;
                tween.backwards = !forward;
                tween.playing = true;
                count++;
            }
            return count;
        }

        /// <summary>Drops the tween where it is, without completing it.</summary>
        internal static void Kill(Tween tween)
        {
            s_Tweens.Remove(tween);
        }

        internal static void Update(float deltaTime)
        {
            Tween[] running = s_Tweens.ToArray();
            foreach (Tween tween in running)
            {
                if (tween.Advance(deltaTime))
                    s_Tweens.Remove(tween);
            }
        }
    }
}
