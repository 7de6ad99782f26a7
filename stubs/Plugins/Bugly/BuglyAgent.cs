// Stand-in for the Bugly plug-in's BuglyAgent (crash reporting; no Bugly service here: reports go to the log).
using System;
using UnityEngine;

public sealed class BuglyAgent
{
    static string s_AppId;
    static bool s_ExceptionHandlerEnabled;

    /// <summary>Registers the app id that reports are filed under.</summary>
    public static void InitWithAppId(string appId)
    {
        s_AppId = appId;
        Debug.Log("[Bugly] init app id " + appId);
    }

    /// <summary>Reports every unhandled exception (to the log) from now on.</summary>
    public static void EnableExceptionHandler()
    {
        if (s_ExceptionHandlerEnabled)
            return;
        s_ExceptionHandlerEnabled = true;
        AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
        {
            Debug.LogError("[Bugly] " + s_AppId + " unhandled exception: " + e.ExceptionObject);
        };
    }
}
