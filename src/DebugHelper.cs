/*
 * Static wrappers over Unity's Debug logging. Each one calls ToString on the message first, so a
 * null message throws before anything is logged.
 */
using UnityEngine;

public class DebugHelper : MonoBehaviour {
    /// <summary>
    /// 自定义的调试打印，可以用颜色进行标识
    /// </summary>
    /// <param name="message"></param>
    /// <param name="color"></param>
    public static void Log(object message, Color color)
    {
        color = color;
        // ToHtmlStringRGB drops alpha, so Color.red gives FF0000 and the console shows
        // "<color=#FF0000>text</color>" in red.
        string hexColor = ColorUtility.ToHtmlStringRGB(color);
        string strMessage = message.ToString();
        string startColor = "<color=#{0}>";
        string endColor = "</color>";
        strMessage = string.Format(startColor, hexColor) + strMessage + endColor;
        // Nothing appears once Config has set logEnabled to false, since every call here goes
        // through Debug.
        Debug.Log(strMessage);
    }

    /// <summary>
    /// 正常的打印信息
    /// </summary>
    /// <param name="message"></param>
    public static void Log(object message)
    {
        Debug.Log(message.ToString());
    }

    /// <summary>
    /// 错误信息显示
     /// </summary>
    /// <param name="message"></param>
    public static void LogError(object message)
    {
        Debug.LogError(message.ToString());
    }
    
    /// <summary>
    /// 打印警告信息
    /// </summary>
    /// <param name="message"></param>
    public static void LogWarning(object message)
    {
        Debug.LogWarning(message.ToString());
    }

}
