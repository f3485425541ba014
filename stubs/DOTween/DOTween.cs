// Stand-in for DOTween: generic tweens and the tween list behind the shortcuts; not DOTween.
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static DOTweenComponent driver;

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(null, duration, () =>
            {
                float a = getter();
                return f => setter(Lerp(a, endValue, f));
            });
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Add(null, duration, () =>
            {
                int a = getter();
                return f => setter((int)Math.Round(a + (endValue - a) * f));
            });
        }

        /// <summary>
        /// Queues a tween on the driver, made on first use and again once the host has destroyed it;
        /// tweens of a destroyed driver die with it.
        /// </summary>
        internal static Tweener Add(object target, float duration, Func<Action<float>> begin)
        {
            if (driver == null)
            {
                driver = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            }
            Tweener t = new Tweener(target, duration, begin);
            driver.tweens.Add(t);
            return t;
        }

        // Value at eased fraction f (may pass 1 with Back eases); f == 1 gives the end value exactly.
        internal static float Lerp(float a, float b, float f) { return f == 1 ? b : a + (b - a) * f; }
        internal static Vector3 Lerp(Vector3 a, Vector3 b, float f) { return f == 1 ? b : a + (b - a) * f; }
        internal static Color Lerp(Color a, Color b, float f) { return f == 1 ? b : a + (b - a) * f; }

        /// <summary>Kills the target's tweens, completing them first if asked.</summary>
        internal static int Kill(object target, bool complete)
        {
            if (driver == null)
            {
                return 0;
            }
            int count = 0;
            foreach (Tweener t in driver.tweens.ToArray())
            {
                if (t.target == target && !t.killed)
                {
                    if (complete)
                    {
                        t.Complete();
                    }
                    t.killed = true;
                    count++;
                }
            }
            return count;
        }
    }
}
