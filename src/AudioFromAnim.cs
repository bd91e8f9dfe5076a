using UnityEngine;

/// <summary>
/// Plays the object's sound effects (only while "SFX" is on) from animation events and scripts.
/// </summary>
public class AudioFromAnim : MonoBehaviour
{
    public AudioClip[] sound;

    public void PlayAudioSFX(int i, float volume = 1f)
    {
        if (PlayerPrefs.GetInt("SFX") == 1)
            GetComponents<AudioSource>()[0].PlayOneShot(sound[i], volume);
    }

    /// <summary>
    /// Uses the second AudioSource, so two effects can overlap.
    /// </summary>
    public void PlayAudioSFX2(int i, float volume = 1f)
    {
        if (PlayerPrefs.GetInt("SFX") == 1)
            GetComponents<AudioSource>()[1].PlayOneShot(sound[i], volume);
    }

    public void PlayAudioLoop(int i, float volume)
    {
        if (PlayerPrefs.GetInt("SFX") == 1)
        {
            AudioSource source = GetComponents<AudioSource>()[0];
            source.clip = sound[i];
            source.volume = volume;
            source.loop = true;
            source.Play();
        }
    }

    public void StopAudioLoop()
    {
        GetComponents<AudioSource>()[0].Stop();
    }

    /// <summary>
    /// Plays on the main camera's background source (its AudioSource 1).
    /// </summary>
    public void PlayAudioBackground1(int i, float volume)
    {
        if (PlayerPrefs.GetInt("SFX") == 1)
        {
            AudioSource background = Camera.main.GetComponents<AudioSource>()[1];
            background.clip = sound[i];
            background.volume = volume;
            background.Play();
        }
    }
}
