/*
 * Plays the VideoPlayer found on the RawImage, copies its frames to that image every frame, and
 * shows elapsed and total time as hh:mm:ss text plus a 0–1 seek slider. The start and pause
 * buttons swap visibility so only the useful one is shown. The clip length is split into parts
 * once in Start, and the current time every frame. ChangeVideoProcess maps the slider back to a
 * time and is called by VideoSlider while the bar is pressed or dragged.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class VideoPlayCtrl : MonoBehaviour
{
    public Button StartBtn;
    public Button PauseBtn;
    public Text videoTimeText;  //视频播放时间 
    public Slider sliderVideo;    //视频事件slider
    private VideoPlayer videoPlayer;
    public RawImage rawImage;
    private int currentHour;    //当前播放时 
    private int currentMinute;  //当前播放分 
    private int currentSecond;  //当前播放秒 

    private int clipHour;    //当前视频总时 
    private int clipMinute;  //当前视频的总分 
    private int clipSecond;  //当前视频的总秒 

    public void OnDestroy()
    {
        StartBtn.onClick.RemoveListener(ClickStartBtn);
        PauseBtn.onClick.RemoveListener(ClickPauseBtn);
    }
    void Start()
    {
        StartBtn.onClick.AddListener(ClickStartBtn);
        PauseBtn.onClick.AddListener(ClickPauseBtn);
        videoPlayer = rawImage.GetComponent<VideoPlayer>();

        //初始化视频时长 
        clipHour = (int)videoPlayer.clip.length / 3600;
        // Length is split into whole hours, minutes and seconds; e.g. 3725 s gives 1 h,
        // (3725−3600)/60 = 2 min and 5 s, shown as 01:02:05.
        clipMinute = ((int)videoPlayer.clip.length - clipHour * 3600) / 60;
        clipSecond = (int)(videoPlayer.clip.length - clipHour * 3600 - clipMinute * 60);

        //默认初始化播放暂停按钮不显示 
        PauseBtn.gameObject.SetActive(true);
        // Playback starts at once, so the pause button is shown and the start button hidden.
        StartBtn.gameObject.SetActive(false);

        //开始播放视频 
        videoPlayer.Play();
    }

    void Update()
    {
        // Until the player has produced a texture there is nothing to show, and the time text is
        // not updated.
        if (videoPlayer.texture == null)
        {
            return;
        }

        rawImage.texture = videoPlayer.texture;
        //显示播放时间 
        ShowVideoTime();
    }

    //开始 
    public void ClickStartBtn()
    {
        videoPlayer.Play();
        PauseBtn.gameObject.SetActive(true);
        StartBtn.gameObject.SetActive(false);
    }
    //暂停 
    public void ClickPauseBtn()
    {
        videoPlayer.Pause();
        PauseBtn.gameObject.SetActive(false);
        StartBtn.gameObject.SetActive(true);
    }

    //显示视频时间 
    void ShowVideoTime()
    {
        currentHour = (int)videoPlayer.time / 3600;
        currentMinute = ((int)videoPlayer.time - currentHour * 3600) / 60;
        currentSecond = (int)(videoPlayer.time - currentHour * 3600 - currentMinute * 60);
        videoTimeText.text = string.Format("{0:D2}:{1:D2}:{2:D2} / {3:D2}:{4:D2}:{5:D2}", currentHour, currentMinute, currentSecond, clipHour, clipMinute, clipSecond);
        // Slider value is the fraction played; e.g. 30 s of a 120 s clip gives 0.25.
        sliderVideo.value = (float)(videoPlayer.time / videoPlayer.clip.length);
    }


    //视频播放进度控制方法(需要监控Slider事件) 
    public void ChangeVideoProcess()
    {
        // This is the inverse of the slider mapping: 0.25 of a 120 s clip seeks to 30 s. Text and
        // slider are refreshed at once rather than waiting for Update.
        videoPlayer.time = sliderVideo.value * videoPlayer.clip.length;
        ShowVideoTime();
    }
}
