/*
 * Small time helpers: a Unix time stamp from the UTC clock, and the local weekday as a short
 * Chinese name.
 */
using UnityEngine;
using System;

public class TimeHelper : MonoBehaviour
{

    /// <summary>
    /// 获取当前格林威治时间（10位秒,13为毫秒）
    /// true  10位,10位为秒
    /// flase 13位,13位为毫秒
    /// 格林威治时间（Unix）的时间戳是格林威治时间1970年01月01日00时00分00秒起至现在的总秒数
    /// </summary>
    /// <returns></returns>
    public static long GetTimeStamp(bool tenBits = true)
    {
        // The span runs from the Unix epoch in UTC to now. Convert.ToInt64 rounds to the nearest
        // whole unit, with halves going to the even number.
        TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
        long result;
        if (tenBits)
            result = Convert.ToInt64(ts.TotalSeconds);
        else
            result = Convert.ToInt64(ts.TotalMilliseconds);
        
        return result;
    }

        /// <summary>
        /// 获取当天是周几
        /// </summary>
        /// <returns></returns>
    public static string GetWeek()
    {
        // This uses the device's local time, so near midnight the result can differ from the UTC
        // day used by GetTimeStamp.
        DateTime t = System.DateTime.Now;
        switch (t.DayOfWeek)
        {
            case DayOfWeek.Monday:
                return "周一";
            case DayOfWeek.Tuesday:
                return "周二";
            case DayOfWeek.Wednesday:
                return "周三";
            case DayOfWeek.Thursday:
                return "周四";
            case DayOfWeek.Friday:
                return "周五";
            case DayOfWeek.Saturday:
                return "周六";
            case DayOfWeek.Sunday:
                return "周日";
            default:
                return "周日";
        }
    }
}
