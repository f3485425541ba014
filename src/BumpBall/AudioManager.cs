/*
 * Keeps the sound on/off setting in PlayerPrefs, which reads as on when it was never saved, and
 * stops channels on the current instance's sources, where channel 0 is music.
 */
using UnityEngine;

namespace BumpBall
{
    /// <summary>
    /// 声音管理：声道 0 为背景音乐
    /// </summary>
    public class AudioManager : MonoSingleMode<AudioManager>
    {
        public AudioSource[] audioSources;     // 各声道

        /// <summary>
        /// 声音开关，保存在本地
        /// </summary>
        public static bool SoundSwitch
        {
            get => PlayerPrefs.GetInt("SoundSwitch", 1) == 1;
            set => PlayerPrefs.SetInt("SoundSwitch", value ? 1 : 0);
        }

        /// <summary>
        /// 停止某一声道
        /// </summary>
        public static void Stop(int channel)
        {
            // mInstance is the last AudioManager to wake, and an index outside audioSources
            // throws.
            mInstance.audioSources[channel].Stop();
        }
    }
}
