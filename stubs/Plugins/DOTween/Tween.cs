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

        internal float duration;
        internal float elapsed;
        internal Ease easeType = Ease.OutQuad;
        internal bool isComplete;

        /// <summary>Starts the tween from its start value (called on its first update).</summary>
        internal abstract void Startup();

        /// <summary>Sets the value for the eased position 0..1.</summary>
        internal abstract void Apply(float easedPosition);

        /// <summary>Advances by deltaTime; true when the tween has finished.</summary>
        internal bool Advance(float deltaTime)
        {
            if (elapsed <= 0f)
                Startup();
            elapsed += deltaTime;
            float position = duration <= 0f ? 1f : Math.Min(elapsed / duration, 1f);
            Apply(EaseManager.Evaluate(easeType, position));
            if (onUpdate != null)
                onUpdate();
            if (position >= 1f)
            {
                isComplete = true;
                if (onComplete != null)
                    onComplete();
            }
            return isComplete;
        }
    }
}
