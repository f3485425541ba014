// Stand-in for DOTween: the driver on "[DOTween]" that steps the tweens each frame; not DOTween.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public class DOTweenComponent : MonoBehaviour
    {
        internal readonly List<Tweener> tweens = new List<Tweener>();

        private void Update()
        {
            // Callbacks may add or kill tweens; new ones start stepping next frame.
            foreach (Tweener t in tweens.ToArray())
            {
                if (!t.killed)
                {
                    t.Step();
                }
            }
            tweens.RemoveAll(t => t.killed);
        }
    }
}
