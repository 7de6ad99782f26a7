/*
 * Plays the guide clips in order, fading in the matching canvas group before each clip starts, and
 * grows m_gameObjects to scale 1 once the last clip's wait ends. The toggle mutes the audio source
 * while it is on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;

public class SpecialScienceGuideManager : MonoBehaviour
{
    public AudioClip[] audios;
    public Transform m_gameObjects;
    public CanvasGroup[] canvasGroup;
    public Toggle m_TogAudio;
    private AudioSource m_AudioSource;

    // Start is called before the first frame update
    private void Start()
    {
        StartCoroutine(Audio());
        m_AudioSource = GetComponent<AudioSource>();
        m_TogAudio.onValueChanged.AddListener(ison =>
        {
            if (m_TogAudio.isOn)
            {
                m_AudioSource.mute = true;
            }
            else
            {
                m_AudioSource.mute = false;
            }
        });
    }

    private IEnumerator Audio()
    {
        for (int i = 0; i < audios.Length; i++)
        {
            int index = i;
            // canvasGroup needs at least as many entries as audios.
            canvasGroup[i].alpha = 0;
            canvasGroup[i].blocksRaycasts = true;
            canvasGroup[i].DOFade(1, 1).OnComplete(() =>
            {
                GetComponent<AudioSource>().clip = audios[index];
                GetComponent<AudioSource>().Play();
            });
            // The wait starts together with the 1 s fade, but the clip starts only after it, so
            // the next fade ends as this clip finishes: a 5 s clip plays from 1 s to 6 s and the
            // next starts at 6 s.
            yield return new WaitForSeconds(audios[i].length);
            Debug.LogError($"第{i+1}段播放结束");
            //缩放UI动画呈现
            if (i >= audios.Length-1)
            {
                 m_gameObjects.DOScale(1, 0.5f);
            }
         }
    }
}
