/*
 * An asset bundle loader that LuaAdapter's factory creates: fetches one bundle from a URI, then
 * loads assets from it, reporting progress through AbLoaderProgress callbacks.
 */
using System;
using System.Collections;
using UnityEngine;

public interface IAbLoader
{
    IEnumerator LoadFromUri(string uri, Action<AbLoaderProgress<AssetBundle>> callback);
    float GetAssetBundleSize(string uri);
    IEnumerator LoadAssetAsync<T>(string name, Action<AbLoaderProgress<UnityEngine.Object>> callback) where T : UnityEngine.Object;
    IEnumerator LoadAllAssetAsync<T>(string name, Action<AbLoaderProgress<UnityEngine.Object[]>> callback) where T : UnityEngine.Object;
    void ReleaseAssetBundle();
    bool Contains(string name);
}
