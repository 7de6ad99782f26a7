/*
 * Plays a VideoPlayer's clip whole or between two fractions of its length, first stopping any
 * other registered player with the same layer value. Enabled instances sit in a shared static
 * list, which the static pause and stop methods and the layer check walk. Playback starts only
 * once the player is prepared, either at once or from a one-shot prepareCompleted handler. A
 * coroutine then waits for the end frame or for playback to halt, pauses or stops according to
 * pauseInFinish, and passes this component to the callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;

public class VideoControlor : MonoBehaviour
{


    [SerializeField]
    int layer;
    /// <summary>
    /// Filled lazily from this GameObject by videoSource, unless SetAudioSource assigns a player
    /// first.
    /// </summary>
    VideoPlayer _videoSource;
    public VideoPlayer videoSource
    {
        get
        {
            if (_videoSource == null)
            {
                _videoSource = GetComponent<VideoPlayer>();
            }
            return _videoSource;
        }
    }

    [SerializeField]
    public bool pauseInFinish = true;

    /// <summary>
    /// Shared by every instance; OnEnable and OnDisable keep it to the enabled ones.
    /// </summary>
    static List<VideoControlor> allVideo = new List<VideoControlor>();


    /// <summary>
    /// Handles of started StopCallBack coroutines, so the local StopAllCoroutines cancels only
    /// these.
    /// </summary>
    List<Coroutine> coroutines = new List<Coroutine>();

    public static void SetAllVolume(float value)
    {
    }
    public static void AllPause(float value)
    {
        foreach (var item in allVideo)
        {
            if (item.videoSource.isPlaying)
            {
                item.videoSource.Pause();
            }
        }
    }
    public static void AllStop(float value)
    {
        foreach (var item in allVideo)
        {
            if (item.videoSource.isPlaying)
            {
                item.videoSource.Stop();
            }
        }
    }




    private void OnEnable()
    {
        allVideo.Add(this);
    }
    private void OnDisable()
    {
        allVideo.Remove(this);
    }

    public void SetAudioSource(VideoPlayer videoPlayer)
    {
        _videoSource = videoPlayer;
    }

    public void SetAudioClip(VideoClip videoClip)
    {
        videoSource.clip = videoClip;
    }

    public void Play(System.Action<VideoControlor> callback)
    {
        StopAllCoroutines();
        foreach (var item in allVideo)
        {
            // The player comparison keeps this instance's own player from being stopped.
            if (item.layer == layer && item.videoSource.isPlaying && item.videoSource != videoSource)
            {
                item.videoSource.Stop();
            }
        }
        VideoPlayer.EventHandler onPrepareCompleted = null;
        // Declared as null first so the lambda can refer to itself and unsubscribe; otherwise
        // every later Prepare would run it again.
        onPrepareCompleted = (videoPlayer) =>
        {
            videoSource.prepareCompleted -= onPrepareCompleted;
            videoSource.frame = 0;
            videoSource.Play();
            coroutines.Add(StartCoroutine(StopCallBack(videoSource, 0, (long)videoSource.frameCount, callback)));
        };
        if (videoSource.isPrepared)
        {
            onPrepareCompleted.Invoke(videoSource);
        }
        else
        {
            videoSource.prepareCompleted += onPrepareCompleted;
            videoSource.Prepare();
        }

    }
    IEnumerator StopCallBack(VideoPlayer videoPlayer, long begin, long end, System.Action<VideoControlor> callback)
    {
        // Waits until playback has really begun, since isPlaying can still be false right after
        // Play; otherwise the next loop would end at once.
        while (!videoPlayer.isPlaying)
        {
            yield return null;
        }
        while (videoPlayer.isPlaying && videoPlayer.frame < end)
        {
            yield return null;
        }
        yield return null;

        StopAllCoroutines();
        if (pauseInFinish)
        {
            videoPlayer.Pause();
        }
        else
        {
            videoPlayer.Stop();
        }
        callback?.Invoke(this);
    }
    public void Play(float begin, float end, System.Action<VideoControlor> callback)
    {
        if (begin < 0 || 1 < begin)
        {
            return;
        }
        if (end < 0 || 1 < end)
        {
            return;
        }
        if (end < begin)
        {
            return;
        }
        StopAllCoroutines();
        foreach (var item in allVideo)
        {
            if (item.layer == layer && item.videoSource.isPlaying && item.videoSource != videoSource)
            {
                item.videoSource.Stop();
            }
        }

        VideoPlayer.EventHandler onPrepareCompleted = null;
        onPrepareCompleted = (videoPlayer) =>
        {
            videoSource.prepareCompleted -= onPrepareCompleted;
            // With begin 0.25, end 0.5 and a frameCount of 200, this gives frames 50 to 100; the
            // cast truncates any fraction.
            long l_begin = (long)(begin * videoSource.frameCount);
            long l_end = (long)(end * videoSource.frameCount);
            videoSource.frame = l_begin;
            videoSource.Play();
            coroutines.Add(StartCoroutine(StopCallBack(videoSource, l_begin, l_end, callback)));
        };
        if (videoSource.isPrepared)
        {
            onPrepareCompleted.Invoke(videoSource);
        }
        else
        {
            videoSource.prepareCompleted += onPrepareCompleted;
            videoSource.Prepare();
        }

    }


    public void Stop()
    {
        if (videoSource.isPlaying)
        {
            videoSource.Stop();
        }
    }

    /// <summary>
    /// Hides the MonoBehaviour method and stops only the coroutines recorded in coroutines, then
    /// empties that list.
    /// </summary>
    new void StopAllCoroutines()
    {
        foreach (var item in coroutines)
        {
            StopCoroutine(item);
        }
        coroutines.Clear();
    }
}
