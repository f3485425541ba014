/*
 * Shows one randomly chosen background, at Awake and again on each SetRandomBackground call, so
 * that only the chosen one is active.
 */
using UnityEngine;

namespace lormelix
{
    public class BackgroundManager : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] backgrounds;

        [SerializeField]
        private GameObject preGameObject;

        private void Awake()
        {
            SetRandomBackground();
        }

        public void SetRandomBackground()
        {
            preGameObject.SetActive(false);
            // preGameObject must be assigned before the first call because it is deactivated
            // first; the integer Random.Range excludes its upper bound, so the index stays inside
            // the array, and the same background can be drawn again.
            preGameObject = backgrounds[Random.Range(0, backgrounds.Length)];
            preGameObject.SetActive(true);
        }
    }
}
