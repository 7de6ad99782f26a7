using UnityEngine;

public class PlatformHelper
{
    /// <summary>
    /// 是否是Android平台
    /// </summary>
    public static bool IsAndroid
    {
#if UNITY_ANDROID
        get { return true; }
#else
        get { return false; }
#endif
    }

    /// <summary>
    /// 是否是编辑器运行时
    /// </summary>
    public static bool IsEditor
    {
#if UNITY_EDITOR
        get { return true; }
#else
        get { return false; }
#endif
    }

    /// <summary>
    /// 是否是苹果平台
    /// </summary>
    public static bool IsiOS
    {
#if UNITY_IOS
        get { return true; }
#else
        get { return false; }
#endif
    }

    /// <summary>
    /// 是否单机模式
    /// </summary>
    public static bool IsStandardAlone
    {
#if UNITY_STANDALONE
        get { return true; }
#else
        get { return false; }
#endif
    }


    /// <summary>
    /// 是否Windows
    /// </summary>
    public static bool IsWin
    {
#if UNITY_STANDALONE_WIN
        get { return true; }
#else
        get { return false; }
#endif
    }
}
