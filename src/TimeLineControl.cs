/*
 * Plays and stops the sibling PlayableDirector. Stop rewinds to zero and holds back the director's
 * own Stop until its time has moved off zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

public class TimeLineControl : MonoBehaviour
{
    private PlayableDirector _playableDirector;
    PlayState state;

    /// <summary>
    /// Looked up once on first access, then cached.
    /// </summary>
    public PlayableDirector playableDirector
    {
        get
        {
            if(_playableDirector == null)
            {
                _playableDirector = GetComponent<PlayableDirector>();
            }
            return _playableDirector;
        }
    }
    public void Play()
    {
        state = PlayState.Playing;
        playableDirector.Play();
    }

    public void Stop()
    {
        playableDirector.time = 0;
        state = PlayState.Paused;
        StartCoroutine(Stop(playableDirector));
        
    }

    IEnumerator Stop(PlayableDirector playableDirector)
    {
        while (playableDirector.time == 0)
        {
            yield return null;
        }
        // A Play call made while waiting sets state back to Playing, which cancels this deferred
        // stop.
        if (state != PlayState.Paused)
        {
            yield break;
        }
        playableDirector.Stop();

    }

}
