// Stand-in for DOTween: tween shortcuts on Transform and DOKill; not DOTween.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                Vector3 a = target.localScale;
                return f => target.localScale = DOTween.Lerp(a, endValue, f);
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                Vector3 a = target.position;
                return f => target.position = DOTween.Lerp(a, endValue, f);
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                Vector3 a = target.localPosition;
                return f => target.localPosition = DOTween.Lerp(a, endValue, f);
            });
        }

        /// <summary>Moves only the local y; x and z stay as they are at each step.</summary>
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                float a = target.localPosition.y;
                return f =>
                {
                    Vector3 p = target.localPosition;
                    p.y = DOTween.Lerp(a, endValue, f);
                    target.localPosition = p;
                };
            });
        }

        /// <summary>
        /// Moves from the current position through the points, by fraction of the path's length.
        /// Only straight (Linear) paths; resolution matters only to curved paths.
        /// </summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution)
        {
            // Unlike DOTween, which gives the path type, path mode and resolution default values
            // and takes a further gizmo colour argument, this DOPath has no defaults and no colour
            // argument, so each caller must pass all three.
            return DOTween.Add(target, duration, () =>
            {
                Vector3[] p = new Vector3[path.Length + 1];
                p[0] = target.position;
                path.CopyTo(p, 1);
                float length = 0;
                for (int i = 1; i < p.Length; i++)
                {
                    length += Vector3.Distance(p[i - 1], p[i]);
                }
                return f =>
                {
                    float d = Mathf.Clamp01(f) * length;
                    int i = 1;
                    for (; i < p.Length - 1; i++)
                    {
                        float seg = Vector3.Distance(p[i - 1], p[i]);
                        if (d <= seg)
                        {
                            break;
                        }
                        d -= seg;
                    }
                    float s = Vector3.Distance(p[i - 1], p[i]);
                    target.position = f >= 1 ? p[p.Length - 1] : Vector3.Lerp(p[i - 1], p[i], s > 0 ? d / s : 1);
                };
            });
        }

        /// <summary>Kills the tweens of this target (a transform or any tweened component).</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }
}
