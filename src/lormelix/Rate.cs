using UnityEngine;

namespace lormelix
{
    /// <summary>
    /// The rating prompt shown on the Finish panel.
    /// </summary>
    public class Rate : MonoBehaviour
    {
        public void ShowRate()
        {
            gameObject.SetActive(true);
        }
    }
}
