/*
 * Turns off Unity logging, caps the frame rate at 60, then loads one prefab from an asset bundle
 * under StreamingAssets and instantiates it under listTrans[0]. The bundle stays loaded until
 * OnDestroy unloads every bundle.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class Config : MonoBehaviour {
    public List<Transform> listTrans;
    // Use this for initialization
    void Awake()
    {
        Debug.unityLogger.logEnabled = false;
        Application.targetFrameRate = 60;
        
        GameObject obj = LoadAB(Application.streamingAssetsPath + "/AB/huaxue9s01_01.unity3d", "huaxue9s01_01");
        GameObject.Instantiate(obj, listTrans[0]);
    }

    /// <summary>
    /// 加载AB包中的资源
    /// </summary>
    /// <param name="path">AB包路径</param>
    /// <param name="resName">资源名称</param>
    /// <returns></returns>
    private GameObject LoadAB(string path, string resName)
    {
        //加载AB包
        AssetBundle ab = AssetBundle.LoadFromFile(path);
        //主动加载资源
        GameObject obj = ab.LoadAsset<GameObject>(resName);
        return obj;
    }

    private void OnDestroy()
    {
        // Passing true also unloads the assets already loaded from those bundles.
        AssetBundle.UnloadAllAssetBundles(true);
    }
}
