/*
 * Downloads an asset bundle from uri in Start, instantiates its prefab named GameObject as a child
 * at the origin, and unloads the bundle when destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class LoadABTest : MonoBehaviour
{
    public string uri;

    AssetBundle ab;

    IEnumerator Start()
    {
        UnityWebRequest request = UnityWebRequestAssetBundle.GetAssetBundle(uri);
        yield return request.SendWebRequest();

        ab = (request.downloadHandler as DownloadHandlerAssetBundle).assetBundle;
        request.Dispose();
        if (ab == null)
        {
            yield break;
        }
        yield return null;
        GameObject obj = ab.LoadAsset<GameObject>("GameObject");
        if (obj != null)
        {
            Instantiate(obj, Vector3.zero, Quaternion.identity, this.transform);
        }
    }

    void OnDestroy()
    {
        if (ab != null)
        {
            // Unload(false) releases the bundle but keeps assets already loaded from it, so the
            // instantiated object stays intact.
            ab.Unload(false);
            ab = null;
        }
    }
}
