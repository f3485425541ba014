using UnityEngine;

namespace lormelix
{
    /// <summary>
    /// The coin burst played when free coins are paid.
    /// </summary>
    public class CoinEffect : MonoBehaviour
    {
        public void PlayEffect()
        {
            foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>())
            {
                particle.Play();
            }
        }
    }
}
