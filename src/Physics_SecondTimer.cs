/*
 * Stopwatch shown on the attached Text: while isPlay is set it adds frame time and prints minutes,
 * seconds and milliseconds. A nonzero maxTime starts it once and stops it when maxTime is reached.
 * Setting maxTime to 0 stops it and allows the next start.
 */
using UnityEngine;

public class Physics_SecondTimer : MonoBehaviour
{
    private int hour;
    private int minute;
    private int second;
    private int millisecond;
    public bool isPlay;
    public float maxTime;
    private float timeSpend;
    private UnityEngine.UI.Text text_timeSpend;
    private bool condition;
    // Start is called before the first frame update
    void Start()
    {
        text_timeSpend = GetComponent<UnityEngine.UI.Text>();
    }

    // Update is called once per frame
    void Update()
    {
        if(isPlay)
        {
            timeSpend += Time.deltaTime;
            hour = (int)timeSpend / 3600;
            // For example, 125.4 s gives hour 0, minute 2, second 5 and millisecond about 400.
            minute = ((int)timeSpend - hour*3600) / 60;
            second = (int)timeSpend - hour*3600 - minute * 60;
            millisecond = (int)((timeSpend - (int)timeSpend) * 1000);
            // Only arguments 1 to 3 appear in the format, so that example reads "02:05.400".
            text_timeSpend.text = string.Format("{1:D2}:{2:D2}.{3:D3}", hour, minute, second, millisecond);
        }
        else
        {
            // Stopped time resets to zero, so each start counts from 0.
            timeSpend = 0;
        }
        if(maxTime != 0)
        {
            // condition starts the timer only once per nonzero maxTime; after reaching maxTime it
            // stays stopped until maxTime goes back to 0.
            if(!condition)
            {
                isPlay = true;
                condition = true;
            }
            if (timeSpend >= maxTime)
            {
                timeSpend = 0;
                isPlay = false;
            }
        }
        else
        {
            isPlay = false;
            condition = false;
        }
    }
}
