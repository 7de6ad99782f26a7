// Stand-in for DOTween's Tween: a value changing over a duration, advanced every frame by DOTween's
// updater; it then runs onComplete and is dropped.
using System;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public object id;
        public TweenCallback onUpdate;
        public TweenCallback onComplete;
        public TweenCallback onRewind;

        internal object target;
        internal bool autoKill = true;
        internal bool playing = true;
        internal bool backwards;
        bool started;

        internal float duration;
        internal float elapsed;
        internal Ease easeType = Ease.OutQuad;
        internal bool isComplete;
        internal int loops = 1;
        internal LoopType loopType;
        // From(): the tween runs from its end value back to where the target was.
        internal bool isFrom;

        /// <summary>Starts the tween from its start value (called on its first update).</summary>
        internal abstract void Startup();

        /// <summary>Sets the value for the eased position 0..1.</summary>
        internal abstract void Apply(float easedPosition);

        /// <summary>Advances by deltaTime; true when the tween has finished.</summary>
        internal bool Advance(float deltaTime)
        {
            if (!playing)
                return false;
            if (!started)
            {
                started = true;
                Startup();
            }
            elapsed = Math.Max(0f, Math.Min(elapsed + (backwards ? -deltaTime : deltaTime), duration));
            float position = duration <= 0f ? (backwards ? 0f : 1f) : elapsed / duration;
            Apply(isFrom ? 1f - EaseManager.Evaluate(easeType, position) : EaseManager.Evaluate(easeType, position));
            if (onUpdate != null)
                onUpdate();
            if (backwards && position <= 0f)
            {
                playing = false;
                if (onRewind != null)
                    onRewind();
            }
            else if (!backwards && position >= 1f)
            {
                isComplete = true;
                playing = false;
                if (onComplete != null)
                    onComplete();
                return autoKill;
            }
            return false;
        }
    }
}
