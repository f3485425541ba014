// Stand-in for DOTween: settings and callbacks of a tween; not DOTween.
using System;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tweener
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tweener
        {
            t.delay = delay;
            return t;
        }

        /// <summary>true: the tween runs on unscaled time, so it goes on while Time.timeScale is 0.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tweener
        {
            t.unscaled = isIndependentUpdate;
            return t;
        }

        public static T OnStart<T>(this T t, Action action) where T : Tweener
        {
            t.onStart = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, Action action) where T : Tweener
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, Action action) where T : Tweener
        {
            t.onComplete = action;
            return t;
        }
    }
}
