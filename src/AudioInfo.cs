/*
 * Registers one effect source in AudioManager.audioDic under its audioID and plays its clip on
 * demand, scaled by AudioManager's effect volume. The source stays disabled except while a sound
 * plays.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioInfo : MonoBehaviour
{
    public AudioIDType audioID = AudioIDType.None;
    private AudioSource audioSource;

    public void InitAudioInfo()
    {
        audioSource = GetComponent<AudioSource>();
        audioSource.enabled = false;
        // A later object with the same id replaces this one.
        AudioManager.audioDic[audioID] = this;
    }

    public void Play()
    {
        audioSource.enabled = true;
        audioSource.PlayOneShot(audioSource.clip, audioSource.volume * AudioManager.Instance.effectVolume);
    }

    private void Update()
    {
        if (audioSource.enabled && !audioSource.isPlaying)
        {
            audioSource.enabled = false;
        }
    }
}
