/*
 * Starts Bugly crash reporting with the given app id, then turns on exception capture.
 */
using UnityEngine;

public class BuglyMain {
    /// <summary>
    /// 第一个调用初始化
    /// </summary>
	public static void Init(string appid)
	{
        VLog.LogError("BuglyMain");
		BuglyAgent.InitWithAppId(appid);
        BuglyAgent.EnableExceptionHandler();
	}
}
