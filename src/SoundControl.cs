using UnityEngine;

public class SoundControl : MonoBehaviour
{
    public static SoundControl Instance;

    public AudioSource audioSource;

    public AudioClip[] clips;

    // The small vibration is skipped within this many seconds of the last one.
    public float smallZhendongInterval = 0.5f;

    private float lastZhendongTime = -1000f;

    private void Awake()
    {
        Instance = this;
    }

    public void PlaySound(string name)
    {
        PlaySound(name, 1);
    }

    /// <summary>
    /// volume scales the clip's loudness (1 = full).
    /// </summary>
    public void PlaySound(string name, int volume)
    {
        for (int i = 0; i < clips.Length; i++)
        {
            if (clips[i].name == name)
            {
                audioSource.PlayOneShot(clips[i], volume);
                return;
            }
        }
    }

    public void PlaySoundUI(string name)
    {
        PlaySound(name, 1);
    }

    // Frequent light feedback (jumps, rings): vibrates only if the last vibration has ended.
    public void PlaySmallZhendong()
    {
        if (Time.unscaledTime - lastZhendongTime >= smallZhendongInterval)
        {
            PlayLargeZhendong();
        }
    }

    public void PlayLargeZhendong()
    {
        lastZhendongTime = Time.unscaledTime;
        Handheld.Vibrate();
    }
}
