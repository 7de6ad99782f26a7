/*
 * Sped-up clock shown as MM:SS on every Text in timerText. Update adds frame time × beiSu until
 * remainTime reaches maxTime. The first Update calls StartTimer, which goes through ContinueTimer
 * to set Time.timeScale to 1 and start counting. PauseTimer sets timeScale to 0, which makes
 * Time.deltaTime zero for every script, not just this one.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 计时器
/// </summary>
public class Physics_Timer : MonoBehaviour
{
    public float remainTime;
    public float maxTime = 360;
    /// <summary>
    /// With 3, one real second adds three timer seconds, so the default 360 limit is reached after
    /// 120 s.
    /// </summary>
    public float beiSu = 3;
    private bool isPauseTime;
    private bool isStartTime;
    /// <summary>
    /// 页面表
    /// </summary>
    public Text[] timerText;

    // Start is called before the first frame update
    void Start()
    {
        ShowTimerStr(remainTime);
    }

    private void Update()
    {
        // The limit is checked before adding, so remainTime can pass maxTime by one frame's step.
        if (isPauseTime == false && isStartTime && remainTime < maxTime)
        {
            remainTime += Time.deltaTime * beiSu;
            ShowTimerStr(remainTime);
        }
        //开始计时
        if (!isStartTime)
        {
            // Runs only until isStartTime is set, so counting begins on the first frame with no
            // outside call.
            StartTimer();
        }
    }

    /// <summary>
    /// 开始计时
    /// </summary>
    public void StartTimer()
    {
        ContinueTimer();
    }

    //暂停计时
    public void PauseTimer()
    {
        isPauseTime = true;
        Time.timeScale = 0;
    }

    //继续计时
    public void ContinueTimer()
    {
        isPauseTime = false;
        Time.timeScale = 1;
        isStartTime = true;
    }

    //获取小时
    string GetHour(float time)
    {
        int m_hour = (int)(time / 60 / 60);
        string hour;
        if (m_hour < 10)
        {
            hour = "0" + m_hour + ":";
        }
        else
        {
            hour = m_hour + ":";
        }
        return hour;
    }
    //获取分钟
    string GetMinute(float time)
    {
        // For example, 3725 s: 3725 % 3600 = 125, and 125 / 60 gives 2 minutes.
        int m_minute = (int)(time % (60 * 60) / 60);
        string minute;
        if (m_minute < 10)
        {
            minute = "0" + m_minute + ":";
        }
        else
        {
            minute = m_minute + ":";
        }
        return minute;
    }
    //获取秒
    string GetSceond(float time)
    {
        // Same 3725 s: 125 % 60 gives 5, so the text shows "02:05".
        int m_sceond = (int)(time % (60 * 60) % 60);
        string sceond;
        if (m_sceond < 10)
        {
            sceond = "0" + m_sceond;
        }
        else
        {
            sceond = m_sceond + "";
        }
        return sceond;
    }

    //显示计时器字符串
    void ShowTimerStr(float time)
    {
        for (int i = 0; i < timerText.Length; ++i)
        {
            // Only minutes and seconds are written, so the display wraps every hour.
            timerText[i].text = GetMinute(time) + GetSceond(time);
        }
    }
}
