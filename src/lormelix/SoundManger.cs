using UnityEngine;

namespace lormelix
{
    public class SoundManger : MonoBehaviour
    {
        public static SoundManger Instance;
        public AudioSource audioSource;
        public AudioClip[] clips;

        /// <summary>
        /// 1 when sound is on, 0 when off; kept in PlayerPrefs across runs.
        /// </summary>
        public int volume;

        private void Awake()
        {
            Instance = this;
            volume = PlayerPrefs.GetInt("Volume", 1);
            AudioListener.volume = volume;
        }

        public void closeSound()
        {
            SetVolume(0);
        }

        public void openSound()
        {
            SetVolume(1);
        }

        private void SetVolume(int value)
        {
            volume = value;
            PlayerPrefs.SetInt("Volume", volume);
            AudioListener.volume = volume;
        }

        /// <summary>
        /// Plays the clip with the given name; AudioListener.volume mutes it when sound is off.
        /// </summary>
        public void PlaySound(string name)
        {
            for (int i = 0; i < clips.Length; i++)
            {
                if (clips[i].name == name)
                {
                    audioSource.PlayOneShot(clips[i]);
                    return;
                }
            }
        }
    }
}
