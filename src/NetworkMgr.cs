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
        VCoroutineMgr.Instance.StartCoroutine(rGetSprite(url, callback));
    }

    IEnumerator rGetSprite(string url, Action<bool, string, Sprite> callback)
    {
        UnityWebRequest uwr = UnityWebRequestTexture.GetTexture(url);
        yield return uwr.SendWebRequest();
        if (uwr.isHttpError || uwr.isNetworkError)
        {
            string error = uwr.error;
            uwr.Dispose();
            callback(false, error, null);
            yield break;
        }
        Texture2D texture = ((DownloadHandlerTexture)uwr.downloadHandler).texture;
        uwr.Dispose();
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        callback(true, url, sprite);
    }

    public void GetAudioClip(string url, Action<bool, string, AudioClip> callback, AudioType audioType)
    {
        VCoroutineMgr.Instance.StartCoroutine(rGetAudioClip(url, callback, audioType));
    }

    IEnumerator rGetAudioClip(string url, Action<bool, string, AudioClip> callback, AudioType audioType)
    {
        UnityWebRequest uwr = UnityWebRequestMultimedia.GetAudioClip(url, audioType);
        yield return uwr.SendWebRequest();
        if (uwr.isHttpError || uwr.isNetworkError)
        {
            string error = uwr.error;
            uwr.Dispose();
            callback(false, error, null);
            yield break;
        }
        AudioClip clip = DownloadHandlerAudioClip.GetContent(uwr);
        uwr.Dispose();
        callback(true, url, clip);
    }
}
