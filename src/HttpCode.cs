/*
 * Addresses the app uses: the server base URL that the host activity hands over (getHttpBaseUrl;
 * PostMgr.GetPostUrl puts it in place of the built-in host) and the writable folder for the
 * app's XML files.
 */
using UnityEngine;

public class HttpCode
{
    public static string HttpBaseUrl = string.Empty;

    public static string writeableFilePath
    {
        get { return Application.persistentDataPath; }
    }

    public static string dataPath
    {
        get { return Application.dataPath; }
    }
}
