/*
 * Downloads used while a knowledge point starts (the hotfix configurations): rDownload is a
 * coroutine that gets the URL with UnityWebRequest and answers (true, bytes) or (false, null).
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace VCEnv
{
    public class Main
    {
        public static IEnumerator rDownload(string url, Action<bool, byte[]> callback)
        {
            UnityWebRequest uwr = UnityWebRequest.Get(url);
            yield return uwr.SendWebRequest();
            if (uwr.isHttpError || uwr.isNetworkError)
            {
                Debug.LogError("rDownload:" + url + " " + uwr.error);
                uwr.Dispose();
                callback(false, null);
                yield break;
            }
            byte[] data = uwr.downloadHandler.data;
            uwr.Dispose();
            callback(true, data);
        }
    }
}
