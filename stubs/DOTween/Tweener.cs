// Stand-in for DOTween: one tween, stepped by the driver each frame; not DOTween.
using System;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Unlike DOTween, where Tweener is abstract and derives from Tween, this is one concrete class
    /// that holds every setting and callback itself.
    /// </summary>
    public class Tweener
    {
        internal object target;
        internal float duration;
        internal float delay;
        internal Ease ease = Ease.OutQuad;
        internal bool unscaled;
        internal bool killed;
        internal Action onStart, onUpdate, onComplete;

        // begin reads the start value from the target and returns the setter of an eased fraction.
        private readonly Func<Action<float>> begin;
        private Action<float> apply;
        private float elapsed;

        internal Tweener(object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
        }

        internal void Step()
        {
            // A tween whose target was destroyed dies with it.
            if (target is UnityEngine.Object o && o == null)
            {
                killed = true;
                return;
            }
            elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            if (apply == null)
            {
                if (elapsed < delay)
                {
                    return;
                }
                elapsed -= delay;
                Begin();
            }
            if (elapsed >= duration)
            {
                Complete();
                return;
            }
            apply(Evaluate(ease, elapsed / duration));
            onUpdate?.Invoke();
        }

        /// <summary>Sets the end value exactly and runs OnComplete once.</summary>
        internal void Complete()
        {
            if (apply == null)
            {
                Begin();
            }
            killed = true;
            apply(1);
            onUpdate?.Invoke();
            onComplete?.Invoke();
        }

        private void Begin()
        {
            apply = begin();
            onStart?.Invoke();
        }

        internal static float Evaluate(Ease ease, float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return -t * (t - 2);
                case Ease.OutCubic: return (t - 1) * (t - 1) * (t - 1) + 1;
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuart: t -= 1; return 1 - t * t * t * t;
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                default: t -= 1; return t * t * ((s + 1) * t + s) + 1;
            }
        }
    }
}
