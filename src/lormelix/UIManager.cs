using UnityEngine;

namespace lormelix
{
    public class UIManager : MonoBehaviour
    {
        public static UIManager instance;

        public Title title;
        public Game game;
        public Finish finish;
        public Lose lose;

        private void Awake()
        {
            instance = this;
            // Panels start hidden and run their own Awake only when first shown, so their
            // instances are set here.
            UISingleton<Title>.instance = title;
            UISingleton<Game>.instance = game;
            UISingleton<Finish>.instance = finish;
            UISingleton<Lose>.instance = lose;
        }

        public void Open<T>() where T : UISingleton<T>
        {
            UISingleton<T>.instance.gameObject.SetActive(true);
        }

        public void Close<T>() where T : UISingleton<T>
        {
            UISingleton<T>.instance.gameObject.SetActive(false);
        }
    }
}
