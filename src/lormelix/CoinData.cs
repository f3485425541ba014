/*
 * Shows the stored coin count in a text field, refreshed on enable and every frame, and exposes
 * the most recently awakened instance through a static field.
 */
using UnityEngine;
using UnityEngine.UI;

namespace lormelix
{
    public class CoinData : MonoBehaviour
    {
        public static CoinData instance;
        public Text coinText;
        private void Awake()
        {
            instance = this;
        }

        private void OnEnable()
        {
            coinText.text = GameController.Coins.ToString();
        }

        void Update()
        {
            coinText.text = GameController.Coins.ToString();
        }
    }
}
