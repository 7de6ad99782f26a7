/*
 * Downloads by URL with UnityWebRequest, run as a coroutine on the shared coroutine host
 * (obterix.VCoroutineMgr). Get answers (true, text) or (false, error); GetSprite and GetAudioClip
 * answer (true, url, sprite or clip) or (false, error, null).
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using obterix;

public class NetworkMgr : Singleton<NetworkMgr>
{
    public void Get(string url, Action<bool, string> callback)
    {
        VCoroutineMgr.Instance.StartCoroutine(rGet(url, callback));
    }

    IEnumerator rGet(string url, Action<bool, string> callback)
    {
        UnityWebRequest uwr = UnityWebRequest.Get(url);
        yield return uwr.SendWebRequest();
        bool isSuccess = !(uwr.isHttpError || uwr.isNetworkError);
        string result = isSuccess ? uwr.downloadHandler.text : uwr.error;
        uwr.Dispose();
        if (callback != null)
        {
            callback(isSuccess, result);
        }
    }

    public void GetSprite(string url, Action<bool, string, Sprite> callback)
    {
        VCoroutineMgr.Instance.StartCoroutine(rGetAsset(UnityWebRequestTexture.GetTexture(url), uwr =>
        {
            Texture2D texture = ((DownloadHandlerTexture)uwr.downloadHandler).texture;
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }, callback));
    }

    public void GetAudioClip(string url, Action<bool, string, AudioClip> callback, AudioType audioType)
    {
        VCoroutineMgr.Instance.StartCoroutine(rGetAsset(UnityWebRequestMultimedia.GetAudioClip(url, audioType), DownloadHandlerAudioClip.GetContent, callback));
    }

    // Sends the request; answers (true, url, what read makes of the reply) or (false, error, null).
    IEnumerator rGetAsset<T>(UnityWebRequest uwr, Func<UnityWebRequest, T> read, Action<bool, string, T> callback) where T : class
    {
        string url = uwr.url;
        yield return uwr.SendWebRequest();
        if (uwr.isHttpError || uwr.isNetworkError)
        {
            string error = uwr.error;
            uwr.Dispose();
            callback(false, error, null);
            yield break;
        }
        T asset = read(uwr);
        uwr.Dispose();
        callback(true, url, asset);
    }
}
