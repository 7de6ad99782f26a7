/*
 * Plays one narration clip at a time from a serialized array of audio sources and can run a
 * callback once a chosen clip stops.
 */
using System.Collections;
using UnityEngine;

public class CKSportAudioPlay : MonoBehaviour
{
    [SerializeField]
    private AudioSource[] _audioSources;

    public void Play(int index)
    {
        // Every source is stopped first, so at most one clip sounds; an index at or past the array
        // length only silences everything.
        StopAll();
        if (_audioSources != null && index < _audioSources.Length)
        {
            _audioSources[index].Play();
        }
    }


    public void StopAll()
    {
        if (_audioSources != null)
        {
            foreach (var item in _audioSources)
            {
                item.Stop();
            }
        }
    }

    private IEnumerator AudioCallBack(AudioSource AudioObject,System.Action action)
    {
        // The callback runs when the source stops for any reason, including a later Play or
        // StopAll cutting the clip short.
        while (AudioObject.isPlaying)
        {
            yield return new WaitForSecondsRealtime(0.001f);
        }
        action();
    }

    public void PlayEndCall(int index, System.Action action)
    {
        Play(index);
        StartCoroutine(AudioCallBack(_audioSources[index], action));
    }
}
