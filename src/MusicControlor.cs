/*
 * Keeps a static registry of every enabled instance, so volume, pause and stop can be applied to
 * all sources at once, and so Play can silence the others in the same layer first.
 */
using System.Collections.Generic;
using UnityEngine;

public class MusicControlor : MonoBehaviour
{
    /// <summary>
    /// Filled by OnEnable and emptied by OnDisable, so a disabled instance is skipped by every
    /// static call.
    /// </summary>
    static List<MusicControlor> allAudio = new List<MusicControlor>();
    /// <summary>
    /// Group id; Play stops any playing source in the registry with the same value, so each layer
    /// sounds one clip at a time.
    /// </summary>
    [SerializeField]
    int layer;

    [SerializeField]
    AudioSource _audioSource;
    public static void SetAllVolume(float value)
    {
        foreach (var audio in allAudio)
        {
            audio.audioSource.volume = value;
        }
    }

    public static void AllPause(float value)
    {
        foreach (var audio in allAudio)
        {
            if (audio.audioSource.isPlaying)
            {
                audio.audioSource.Pause();
            }
        }
    }

    public static void AllStop(float value)
    {
        foreach (var audio in allAudio)
        {
            if (audio.audioSource.isPlaying)
            {
                audio.audioSource.Stop();
            }
        }
    }

    private void OnEnable()
    {
        allAudio.Add(this);
    }
    private void OnDisable()
    {
        allAudio.Remove(this);
    }

    public AudioSource audioSource
    {
        // Falls back to the AudioSource on this object when none was assigned or set.
        get
        {
            if (_audioSource == null)
            {
                _audioSource = GetComponent<AudioSource>();
            }
            return _audioSource;
        }
    }

    public void SetAudioSource(AudioSource audioSource)
    {
        _audioSource = audioSource;
    }

    public void SetAudioClip(AudioClip audioClip)
    {
        audioSource.clip = audioClip;
    }

    public void Play()
    {
        foreach (var audio in allAudio)
        {
            if (audio.layer == this.layer && audio.audioSource.isPlaying)
            {
                audio.audioSource.Stop();
            }
        }
        audioSource.Play();
    }
    public void Stop()
    {
        if (audioSource.isPlaying)
        {
            audioSource.Stop();
        }
    }
}
