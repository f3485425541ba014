// Stand-in for DOTween: tween shortcuts on UI components; not DOTween.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions46
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                float a = target.alpha;
                return f => target.alpha = DOTween.Lerp(a, endValue, f);
            });
        }

        public static Tweener DOColor(this Text target, Color endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                Color a = target.color;
                return f => target.color = DOTween.Lerp(a, endValue, f);
            });
        }

        /// <summary>Sets the slider's value, so its onValueChanged fires at each step.</summary>
        public static Tweener DOValue(this Slider target, float endValue, float duration)
        {
            // Unlike DOTween, this DOValue has no snapping argument, so the value is never rounded
            // to whole numbers.
            return DOTween.Add(target, duration, () =>
            {
                float a = target.value;
                return f => target.value = DOTween.Lerp(a, endValue, f);
            });
        }
    }
}
