/*
 * Downloads one asset bundle from a URI, then loads assets from it, reporting progress through
 * AbLoaderProgress callbacks. The bundle fetched by LoadFromUri is kept in a field that every
 * later load, Contains and ReleaseAssetBundle use, so LoadFromUri must finish first; before that,
 * loads report progress 1 with no object. The coroutines yield once per frame while a request
 * runs, and always end with a final callback at progress 1.
 */
using System.Collections;
using System.Net;
using UnityEngine;
using UnityEngine.Networking;

public class TestAbLoader : IAbLoader
{
    /// <summary>
    /// Set only when LoadFromUri completes; null until then.
    /// </summary>
    private AssetBundle bundle;
    IEnumerator IAbLoader.LoadFromUri(string uri, System.Action<AbLoaderProgress<AssetBundle>> callback)
    {
        AbLoaderProgress<AssetBundle> result = new AbLoaderProgress<AssetBundle>(this);
        UnityWebRequest request = UnityWebRequestAssetBundle.GetAssetBundle(uri);
        request.SendWebRequest();
        while (!request.isDone)
        {
            // Intermediate callbacks carry only values below 1, so progress 1 is reported once,
            // together with the result.
            if (request.downloadProgress != 1)
            {
                result.progress = request.downloadProgress;
                callback(result);
            }
            // Yielding a non-null value makes the coroutine resume on the next frame.
            yield return 1;
        }
        bundle = request.error == null ? DownloadHandlerAssetBundle.GetContent(request) : null;
        request.Dispose();
        result.progress = 1;
        result.obj = bundle;
        callback(result);
    }

    float IAbLoader.GetAssetBundleSize(string uri)
    {
        HttpWebRequest httpreq = HttpWebRequest.Create(uri) as HttpWebRequest;
        httpreq.Method = "HEAD";
        using (HttpWebResponse response = (HttpWebResponse)httpreq.GetResponse())
        {
            return response.ContentLength;
        }
    }

    IEnumerator IAbLoader.LoadAssetAsync<T>(string name, System.Action<AbLoaderProgress<Object>> callback)
    {
        AbLoaderProgress<Object> result = new AbLoaderProgress<Object>(this);
        // With no bundle loaded, the caller still gets one completion callback, with obj left
        // unset.
        if (bundle == null)
        {
            result.progress = 1;
            callback(result);
            yield break;
        }
        AssetBundleRequest abRequest = bundle.LoadAssetAsync<T>(name);
        while (!abRequest.isDone)
        {
            if (abRequest.progress != 1)
            {

                result.progress = abRequest.progress;
                callback(result);
            }
            yield return 1;
        }
        result.progress = 1;
        result.obj = abRequest.asset;
        callback(result);
    }

    IEnumerator IAbLoader.LoadAllAssetAsync<T>(string name, System.Action<AbLoaderProgress<Object[]>> callback)
    {
        AbLoaderProgress<Object[]> result = new AbLoaderProgress<Object[]>(this);
        if (bundle == null)
        {
            result.progress = 1;
            callback(result);
            yield break;
        }
        // Loads all assets of type T of the bundle and returns them as an array.
        AssetBundleRequest abRequest = bundle.LoadAllAssetsAsync<T>();
        while (!abRequest.isDone)
        {
            if (abRequest.progress != 1)
            {

                result.progress = abRequest.progress;
                callback(result);
            }
            yield return 1;
        }
        result.progress = 1;
        result.obj = abRequest.allAssets;
        callback(result);
    }

    void IAbLoader.ReleaseAssetBundle()
    {
        if (bundle)
        {
            // Passing true also unloads the assets already loaded from the bundle.
            bundle.Unload(true);
        }
    }

    bool IAbLoader.Contains(string name)
    {
        if (bundle)
        {
            return bundle.Contains(name);
        }
        return false;
    }
}
