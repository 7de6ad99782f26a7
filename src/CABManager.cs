/*
 * Loads asset bundles by URL for callers. It keeps a per-URL cache of files on disk and a per-URL
 * table of bundles already in memory. LoadAssetBundle wraps the callbacks in an ABRequester, and
 * AssetBundle either answers at once from dictLoaded or queues the requester in dictLoading, where
 * only the first requester for a URL starts the DownloadAB coroutine. DownloadAB reuses the local
 * file when its recorded version matches; otherwise it downloads with UnityWebRequest, writes the
 * bytes to a new file, records it through SetLocalAbInfo and the XML info manager, and builds the
 * bundle. ABOnloadProgress and ABOnLoaded pass progress and the result to the requesters queued
 * for that URL.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Disk cache record for one bundle URL: where its file was saved, which version it holds and when
/// it was last used, which ClearTimeoutLocalAb compares with the current time.
/// </summary>
public class CABInfo
{
    /// <summary>
    /// DownloadAB reuses the cached file only when the requested version string equals this one
    /// exactly, using ordinal comparison.
    /// </summary>
    public string m_ABVersion = "-1";
    public string m_ABURL = string.Empty;
    public string m_ABPath = string.Empty;
    public DateTime m_LastUseTime;//上次使用时间
    /// <summary>
    /// Copies path, URL and version from this instance into the given target; m_LastUseTime is not
    /// copied, so the target keeps its own use time.
    /// </summary>
    public void Copy(CABInfo info)
    {
        info.m_ABPath = this.m_ABPath;
        info.m_ABURL = this.m_ABURL;
        info.m_ABVersion = this.m_ABVersion;
    }
}

public class CABManager : MonoBehaviour
{
    /// <summary>
    /// Bundles already in memory, keyed by URL; a hit here answers a request without touching disk
    /// or network.
    /// </summary>
    private Dictionary<string, AssetBundle> dictLoaded;//已经加载的AB文件
    /// <summary>
    /// An entry is added when the download coroutine for a URL starts and is removed in ABOnLoaded,
    /// so while it exists any further request for that URL joins the list instead of downloading
    /// again.
    /// </summary>
    private Dictionary<string, List<ABRequester>> dictLoading;//正在加载中的AB文件
    /// <summary>
    /// One caller's request: URL, requested version and callbacks; Dispose drops the callbacks
    /// after completion so the caller's delegates are no longer referenced.
    /// </summary>
    private class ABRequester
    {
        public string url;
        public string version;
        public Action<string, AssetBundle> completeCallback;
        public Action<string, float, float> progressCallback;
        public bool isLoading = true;

        public void OnComplete(AssetBundle ab)
        {
            if (completeCallback != null)
            {
                completeCallback(url, ab);
            }
        }

        public void OnProgress(float loadedBytes, float totalBytes)
        {
            if (progressCallback != null)
            {
                progressCallback(url, loadedBytes, totalBytes);
            }
        }

        public void Dispose()
        {
            completeCallback = null;
            progressCallback = null;
        }
    }
    private CXMLInfoManager m_XMLInfoManager;
    private Dictionary<string, CABInfo> dictLocalABInfo;

    public static CABManager instance;
    /// <summary>
    /// Only the first CABManager becomes the static instance; later ones still build their own
    /// tables but are not reachable through instance.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        dictLoaded = new Dictionary<string, AssetBundle>();
        dictLoading = new Dictionary<string, List<ABRequester>>();
        dictLocalABInfo = new Dictionary<string, CABInfo>();
    }
    private void Start()
    {
        // DownloadAB calls UpdateABXMLInfo on this manager, so it must be set before a cache hit
        // or download runs.
        m_XMLInfoManager = CXMLInfoManager.instance;
        m_XMLInfoManager.LoadABXML();
    }
    /// <summary>
    /// Records with an empty URL are ignored. If a different object is already stored for the URL,
    /// its path, URL and version are overwritten from the new one and the stored object stays in
    /// the table.
    /// </summary>
    public void SetLocalAbInfo(CABInfo info)
    {
        if (string.IsNullOrEmpty(info.m_ABURL))
        {
            return;
        }
        CABInfo temp = null;
        if (dictLocalABInfo.TryGetValue(info.m_ABURL, out temp))
        {
            if (info != temp)
            {
                info.Copy(temp);
            }
        }
        else
        {
            dictLocalABInfo.Add(info.m_ABURL, info);
        }
    }
    public CABInfo GetLocalAbInfo(string abUrl)
    {
        CABInfo info = null;
        dictLocalABInfo.TryGetValue(abUrl, out info);
        return info;
    }
    /// <summary>
    /// 清理不常使用的AB,6天没访问清理已经
    /// </summary>
    public void ClearTimeoutLocalAb()
    {
        // Deletes the files of records last used more than six whole days ago, while the records
        // stay in dictLocalABInfo. Example: last used 7 days 2 hours ago gives Days 7, which is
        // over 6, so the file goes; 6 days 23 hours gives Days 6 and the file is kept.
        if (dictLocalABInfo.Count > 0)
        {
            List<CABInfo> ls = new List<CABInfo>();
            DateTime now = DateTime.Now;
            int deleteDelayDays = 6;
            foreach (CABInfo i in dictLocalABInfo.Values)
            {
                if ((now - i.m_LastUseTime).Days > deleteDelayDays)
                {
                    ls.Add(i);
                }
            }
            if (ls.Count > 0)
            {
                //清理不常用的

                foreach (CABInfo i in ls)
                {
                    // Records without a path, or whose file is already gone, are skipped.
                    if (!string.IsNullOrEmpty(i.m_ABPath) && File.Exists(i.m_ABPath))
                    {
                        File.Delete(i.m_ABPath);

                        DebugHelper.Log("删除本地过期文件："+i.m_ABPath+","+i.m_ABURL+","+i.m_LastUseTime.ToString("s"));
                    }
                }
            }
        }
    }
    /// <summary>
    /// 下载文件
    /// </summary>
    /// <param name="url"></param>
    /// <param name="complete"></param>
    /// <param name="progress"></param>
    public void LoadAssetBundle(string url,string version, Action<string, AssetBundle> complete, Action<string, float, float> progress = null)
    {
        // An empty URL completes at once with a null bundle and starts nothing.
        if (string.IsNullOrEmpty(url))
        {
            DebugHelper.LogError("LoadAssetBundle Error-->url=null");
            complete(url, null);
            return;
        }
        // Exceptions thrown while queuing are only logged, and the complete callback is not
        // called.
        try
        {
            ABRequester abRequester = new ABRequester
            {
                url = url,
                version=version,
                completeCallback = complete,
                progressCallback = progress
            };

            AssetBundle(abRequester);
        }
        catch (Exception e)
        {
            DebugHelper.LogError("GetAssetBundle:" + e.Message);
        }
    }
    /// <summary>
    /// The URL leaves dictLoaded, so the next request reloads it from the disk cache or the
    /// network; the cache file and its record are kept.
    /// </summary>
    public void UnloadAssetBundle(string url, bool unloadAllLoadedObjects = false)
    {
        AssetBundle abObj = null;
        if (dictLoaded.TryGetValue(url, out abObj))
        {
            if (abObj != null)
            {
                abObj.Unload(unloadAllLoadedObjects);
            }
            dictLoaded.Remove(url);
        }
    }
    /// <summary>
    /// Unload(false) keeps objects already loaded from the bundles alive.
    /// </summary>
    public void UnloadAllAssetBundles()
    {
        foreach (AssetBundle ab in dictLoaded.Values)
        {
            ab.Unload(false);
        }
        dictLoaded.Clear();
    }
    /// <summary>
    /// Unload(true) also destroys objects loaded from the bundle. Removing the record and its file
    /// then makes the next request download again.
    /// </summary>
    public void DeleteAssetBundle(string url)
    {
        if (dictLoaded.ContainsKey(url))
        {
            AssetBundle ab = dictLoaded[url];
            if (ab != null)
            {
                ab.Unload(true);
            }
            dictLoaded.Remove(url);
        }

        CABInfo info = GetLocalAbInfo(url);
        if (info != null)
        {
            dictLocalABInfo.Remove(url);
            if (File.Exists(info.m_ABPath))
            {
                File.Delete(info.m_ABPath);
            }
        }
    }
    /// <summary>
    /// A non-null bundle is stored before the callbacks run, so a request made from inside a
    /// callback is answered from memory.
    /// </summary>
    private void ABOnLoaded(AssetBundle ab, string url)
    {
        if (ab != null)
        {
            dictLoaded.Add(url, ab);
        }
        List<ABRequester> temp = null;
        if (dictLoading.TryGetValue(url, out temp))
        {
            // The entry is removed before the callbacks run, so a request for the same URL made
            // inside a callback is not added to this list, which is cleared right after.
            dictLoading.Remove(url);
            if (temp != null && temp.Count > 0)
            {
                // Requesters are completed from the last queued to the first.
                for (int i = temp.Count - 1; i > -1; i--)
                {
                    if (temp[i].isLoading)
                    {
                        temp[i].OnComplete(ab);
                        temp[i].Dispose();
                    }
                }
                temp.Clear();
            }
        }
    }
    private void ABOnloadProgress(string url, float progressValue, float totalBytes)
    {
        List<ABRequester> temp = null;
        if (dictLoading.TryGetValue(url, out temp))
        {
            if (temp != null && temp.Count > 0)
            {
                for (int i = temp.Count - 1; i > -1; i--)
                {
                    if (temp[i].isLoading)
                    {
                        temp[i].OnProgress(progressValue, totalBytes);
                    }
                }
            }
        }
    }
    /// <summary>
    /// When the URL is already loaded, the requester is answered synchronously, with progress (0,
    /// 0) reported before completion.
    /// </summary>
    void AssetBundle(ABRequester requester)
    {
        if (dictLoaded.ContainsKey(requester.url))
        {
            AssetBundle ab = dictLoaded[requester.url];
            requester.OnProgress(0, 0);
            requester.OnComplete(ab);
            requester.Dispose();
            return;
        }
        List<ABRequester> temp = null;
        // Only the first requester for a URL starts DownloadAB. Later ones receive the same
        // result, so the version they asked for is not used.
        if (!dictLoading.TryGetValue(requester.url, out temp))
        {
            temp = new List<ABRequester>();
            temp.Add(requester);
            dictLoading.Add(requester.url, temp);
            StartCoroutine(DownloadAB(requester));
        }
        else
        {
            if (!temp.Contains(requester))
            {
                temp.Add(requester);
            }
        }
    }
    IEnumerator DownloadAB(ABRequester requester)
    {
        //检查是否有缓存
        CABInfo info = GetLocalAbInfo(requester.url);
        if (info != null && File.Exists(info.m_ABPath))
        {
            //检查是否为最新版本
            if (requester.version.Equals(info.m_ABVersion))
            {
                //使用本地缓存
                info.m_LastUseTime = System.DateTime.Now;
                // A cache hit refreshes the last-use time and writes it back through the XML
                // manager, which keeps the file away from ClearTimeoutLocalAb.
                m_XMLInfoManager.UpdateABXMLInfo(info);
                string ext = Path.GetExtension(requester.url);
                DebugHelper.Log("AssetBundle从本地加载-->" + requester.url+","+info.m_ABPath);
                // Only URLs ending in .unity3d are built into bundles; any other file completes
                // with a null bundle even when it exists locally.
                if (ext == ".unity3d")
                {
                    AssetBundle ab = UnityEngine.AssetBundle.LoadFromFile(info.m_ABPath);
                    if (ab == null)
                    {
                        // An unreadable cached file is deleted, and execution falls through to the
                        // network download below.
                        File.Delete(info.m_ABPath);
                    }
                    else
                    {
                        ABOnLoaded(ab, requester.url);
                        yield break;
                    }
                }
                else
                {
                    ABOnLoaded(null, requester.url);
                    yield break;
                }
            }
            else
            {
                //本地缓存过期，删除
                File.Delete(info.m_ABPath);
            }
        }




        DebugHelper.Log("开始准备加载：" + requester.url);
        //需要从网络加载
        float loadedBytes = 0f;
        using (UnityWebRequest webRequest = UnityWebRequest.Get(requester.url))
        {
            webRequest.timeout = 60;
            webRequest.SendWebRequest();
            while (!webRequest.isDone)
            {
                // The total size is estimated from the progress fraction: 500 bytes at progress
                // 0.25 gives 2000. Until progress is above zero the estimate stays 0, which avoids
                // dividing by zero.
                float proVal = webRequest.downloadProgress;
                loadedBytes = 0;
                if (proVal > 0f)
                {
                    loadedBytes = webRequest.downloadedBytes / proVal;
                }
                ABOnloadProgress(requester.url, proVal, loadedBytes);
                yield return new WaitForEndOfFrame();
            }
            //完成了AB下载
            DebugHelper.Log("AssetBundle从网络加载-->"+requester.url);

            byte[] temp = webRequest.downloadHandler.data;
            // On an error, all waiting requesters are completed with null and nothing is saved.
            if (!string.IsNullOrEmpty(webRequest.error) || temp == null)
            {
                DebugHelper.LogError("AssetBundle下载失败-->" + requester.url + "," + webRequest.error);
                ABOnLoaded(null, requester.url);
                yield break;
            }

            #region 保持到本地
            string localPath = HttpCode.writeableFilePath + "/knowledge/";
            if (!Directory.Exists(localPath))
            {
                Directory.CreateDirectory(localPath);
            }
            string ext = Path.GetExtension(requester.url);
            // Each download gets a fresh file name from a GUID in N format (32 hex digits, no
            // dashes) plus the URL's extension, so an older file is never overwritten in place.
            string savePath = localPath + Guid.NewGuid().ToString("N") + ext;

            DebugHelper.Log("AssetBundle保存到本地-->" + requester.url + "," + savePath);
            File.WriteAllBytes(savePath, temp);
            //保存后同步本地信息
            if (info == null)
            {
                // A record whose file was missing or outdated is reused with the new path and
                // version; a new one is created only when none existed.
                info = new CABInfo()
                {
                    m_ABURL = requester.url,
                    m_ABPath = savePath,
                    m_ABVersion = requester.version
                };
            }
            else
            {
                info.m_ABPath = savePath;
                info.m_ABVersion = requester.version;
            }
            info.m_LastUseTime = System.DateTime.Now;
            SetLocalAbInfo(info);
            m_XMLInfoManager.UpdateABXMLInfo(info);


            #endregion
            if (ext == ".unity3d")
            {
                AssetBundle ab = UnityEngine.AssetBundle.LoadFromMemory(temp);
                if (ab == null)
                {
                    // When the bytes do not form a bundle, the saved file is deleted but the
                    // record stays, and the requesters receive null.
                    File.Delete(info.m_ABPath);
                }

                ABOnLoaded(ab, requester.url);
            }
            else
            {
                ABOnLoaded(null, requester.url);
            }
        }
    }
}
