using UnityEngine;

namespace lormelix
{
    /// <summary>
    /// The skin trial offer shown on the Finish panel.
    /// </summary>
    public class TrySkin : MonoBehaviour
    {
        public void ShowTry()
        {
            gameObject.SetActive(true);
        }
    }
}
