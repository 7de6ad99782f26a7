/*
 * A video of a knowledge point (on the video's UI object): PlayVideoForPhysics plays the video that
 * the point's content names under the key, with the object's VideoPlayer.
 */
using UnityEngine;
using UnityEngine.Video;

public class CKVideo : MonoBehaviour
{
    public CKVideoInfo m_VideoInfo;
    public VideoPlayer m_VideoPlayer;

    public void PlayVideoForPhysics(int key)
    {
        if (m_VideoPlayer == null)
        {
            m_VideoPlayer = gameObject.AddComponent<VideoPlayer>();
        }
        m_VideoPlayer.clip = Resources.Load<VideoClip>(m_VideoInfo.m_DicVideosMap[key]);
        m_VideoPlayer.Play();
    }
}
