/*
 * The asset bundle loader of hot-update knowledge points: the bundle comes through
 * CKnowledgeABManager (its version from the server's Hotfix json, else the one LuaManager prepared
 * in ResDownLoad; downloaded, cached and reused with that version by CABManager), then assets load
 * from it with progress callbacks.
 */
using System.Collections;
using UnityEngine;

public class HotAbLoader : IAbLoader
{
    /// <summary>
    /// Set only by LoadFromUri; while it is null the two asset loads below report failure or an
    /// empty result instead of touching a bundle.
    /// </summary>
    private AssetBundle m_Bundle;

    public IEnumerator LoadFromUri(string uri, System.Action<AbLoaderProgress<AssetBundle>> callback)
    {
        AbLoaderProgress<AssetBundle> result = new AbLoaderProgress<AssetBundle>(this);
        // Only the version of the prepared entry is read here; it goes with the uri to
        // CKnowledgeABManager.
        string version = ResDownLoad.instance.Prepare<AssetBundle>(uri, "0").version;
        bool done = false;
        // If this callback runs at once, done is already true and the wait loop below is skipped;
        // otherwise the loop ends on the first frame after it runs.
        CKnowledgeABManager.instance.GetAssetBundle(uri, version, (AssetBundle ab) =>
        {
            m_Bundle = ab;
            done = true;
        });
        // Every waiting frame reports progress 0, so the caller hears once per frame until the
        // bundle arrives.
        while (!done)
        {
            result.progress = 0;
            callback(result);
            yield return null;
        }
        // A null bundle is the failure case: progress -1 is reported and result.obj stays unset.
        if (m_Bundle == null)
        {
            Debug.LogError("HotAbLoader: " + uri + " not loaded");
            result.progress = -1;
            callback(result);
            yield break;
        }
        result.progress = 1;
        result.obj = m_Bundle;
        callback(result);
    }

    /// <summary>
    /// The request is synchronous, so the calling thread waits for the response; the answer is the
    /// Content-Length header, -1 when the server sends none.
    /// </summary>
    public float GetAssetBundleSize(string uri)
    {
        System.Net.WebRequest req = System.Net.WebRequest.Create(uri);
        using (System.Net.WebResponse response = req.GetResponse())
        {
            return response.ContentLength;
        }
    }

    public IEnumerator LoadAssetAsync<T>(string name, System.Action<AbLoaderProgress<Object>> callback) where T : Object
    {
        AbLoaderProgress<Object> result = new AbLoaderProgress<Object>(this);
        if (m_Bundle == null)
        {
            result.progress = -1;
            callback(result);
            yield break;
        }
        // Progress is reported once per frame while the request runs, then a final 1 with the
        // asset, null when nothing of type T has that name.
        AssetBundleRequest request = m_Bundle.LoadAssetAsync<T>(name);
        while (!request.isDone)
        {
            result.progress = request.progress;
            callback(result);
            yield return null;
        }
        result.progress = 1;
        result.obj = request.asset;
        callback(result);
    }

    public IEnumerator LoadAllAssetAsync<T>(string name, System.Action<AbLoaderProgress<Object[]>> callback) where T : Object
    {
        AbLoaderProgress<Object[]> result = new AbLoaderProgress<Object[]>(this);
        // With no bundle this reports progress 1 with an empty array, where LoadAssetAsync reports
        // -1.
        if (m_Bundle == null)
        {
            result.progress = 1;
            result.obj = new Object[0];
            callback(result);
            yield break;
        }
        // Every asset of type T in the bundle is loaded.
        AssetBundleRequest request = m_Bundle.LoadAllAssetsAsync<T>();
        while (!request.isDone)
        {
            result.progress = request.progress;
            callback(result);
            yield return null;
        }
        result.progress = 1;
        result.obj = request.allAssets;
        callback(result);
    }

    public void ReleaseAssetBundle()
    {
        if (m_Bundle)
        {
            // Unload(true) also destroys the assets already loaded from this bundle, so anything
            // still using them loses them.
            m_Bundle.Unload(true);
        }
    }

    public bool Contains(string name)
    {
        // The bool test is Unity's object check, so a never-set or destroyed bundle answers false.
        if (m_Bundle)
        {
            return m_Bundle.Contains(name);
        }
        return false;
    }
}
