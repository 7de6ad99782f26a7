/*
 * Plays the VideoPlayer found on the RawImage's object and drives play/pause buttons, a time label
 * and a progress slider. Start splits the clip length once; Update copies the video texture and
 * refreshes the time and slider every frame once a texture exists.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class AnimPlayCtrl : MonoBehaviour
{
    public Button StartBtn;
    public Button PauseBtn;
    public Text videoTimeText;
    public Slider sliderVideo;
    private VideoPlayer videoPlayer;
    public RawImage rawImage;
    private int currentHour;
    private int currentMinute;
    private int currentSecond;
    private int clipHour;
    private int clipMinute;
    private int clipSecond;

    /// <summary>
    /// Removes the listeners that Start added.
    /// </summary>
    public void OnDestroy()
    {
        StartBtn.onClick.RemoveListener(ClickStartBtn);
        PauseBtn.onClick.RemoveListener(ClickPauseBtn);
    }

    private void Start()
    {
        StartBtn.onClick.AddListener(ClickStartBtn);
        PauseBtn.onClick.AddListener(ClickPauseBtn);
        videoPlayer = rawImage.GetComponent<VideoPlayer>();
        // Splits the clip length into hours, minutes and seconds; e.g. 3725 s gives 1, 2 and 5.
        clipHour = (int)videoPlayer.clip.length / 3600;
        clipMinute = (int)(videoPlayer.clip.length - clipHour * 3600) / 60;
        clipSecond = (int)(videoPlayer.clip.length - clipHour * 3600 - clipMinute * 60);
        PauseBtn.gameObject.SetActive(true);
        StartBtn.gameObject.SetActive(false);
        videoPlayer.Play();
    }

    private void Update()
    {
        // Skips frames until the player has produced a texture.
        if (videoPlayer.texture == null)
        {
            return;
        }
        rawImage.texture = videoPlayer.texture;
        ShowVideoTime();
    }

    public void ClickStartBtn()
    {
        videoPlayer.Play();
        PauseBtn.gameObject.SetActive(true);
        StartBtn.gameObject.SetActive(false);
    }

    public void ClickPauseBtn()
    {
        videoPlayer.Pause();
        PauseBtn.gameObject.SetActive(false);
        StartBtn.gameObject.SetActive(true);
    }

    private void ShowVideoTime()
    {
        currentHour = (int)videoPlayer.time / 3600;
        currentMinute = (int)(videoPlayer.time - currentHour * 3600) / 60;
        currentSecond = (int)(videoPlayer.time - currentHour * 3600 - currentMinute * 60);
        videoTimeText.text = string.Format("{0:D2}:{1:D2}:{2:D2} / {3:D2}:{4:D2}:{5:D2}", currentHour, currentMinute, currentSecond, clipHour, clipMinute, clipSecond);
        // The slider runs from 0 to 1 as the fraction of the clip played.
        sliderVideo.value = (float)(videoPlayer.time / videoPlayer.clip.length);
    }

    /// <summary>
    /// Seeks to the slider's fraction of the clip, e.g. 0.5 of a 120 s clip jumps to 60 s.
    /// </summary>
    public void ChangeVideoProcess()
    {
        videoPlayer.time = sliderVideo.value * videoPlayer.clip.length;
        ShowVideoTime();
    }
}
