using LitJson;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class CKnowledgeABManager
{
    private static CKnowledgeABManager _instance;
    public static CKnowledgeABManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CKnowledgeABManager();
            }
            return _instance;
        }
    }

    public static bool HasInstance
    {
        get
        {
            return _instance != null;
        }
    }

    private CKnowledgeABManager()
    {
        dictABLoading = new Dictionary<string, float>();
        dictABTotal = new Dictionary<string, float>();
        lsAllRequestAB = new List<string>();
    }
    private bool isEntering;//下载AB动画开始，AB加载完成结束
    private float enteringTimeout = 10.0f;
    private float enteringTotalTime;

    private float onloadedDelayTime;//加载完成后的一段停留时间

    private int abTotalCount;
    private int abLoadedCount;

    private Dictionary<string, float> dictABLoading;//正在加载中ab文件类型
    private Dictionary<string, float> dictABTotal;//ab加载文件总量类型

    private List<string> lsAllRequestAB;



    public void OnEnterStart()
    {
        if (isEntering)
        {
            DebugHelper.Log("CKnowledgeABManager::OnEnterStart调用异常，强制重新初始化");
        }
        dictABLoading.Clear();
        dictABTotal.Clear();
        isEntering = true;
        enteringTotalTime = 0;
        abTotalCount = 0;
        abLoadedCount = 0;
        onloadedDelayTime = 0;
        lsAllRequestAB.Clear();
    }
    public void OnEnterComplete()
    {
        if (isEntering)
        {
            isEntering = false;
        }
        else
        {
            DebugHelper.Log("CKnowledgeABManager::OnEnterStart调用异常，不做处理");
        }
    }
    public void OnEnterFail()
    {
        isEntering = false;
    }
    public void OnUpdate(float timestamp)
    {
        if (isEntering)
        {
            enteringTotalTime += timestamp;
            if (enteringTotalTime >= enteringTimeout)
            {
                isEntering = false;
                //数据源加载失败
                Debug.LogError(enteringTotalTime);
                Singleton<EventMgr>.GetInst().EventTrigger(EventDefine.Event_Knowledge_GotoTimeout);//发出事件
                return;
            }
            if (onloadedDelayTime > 0)
            {
                onloadedDelayTime -= timestamp;
                if (onloadedDelayTime <= 0)
                {
                    Singleton<EventMgr>.GetInst().EventTrigger<int>(EventDefine.Event_LoadingKnowledgePoint, 1);
                }
            }
        }
    }
    /// <summary>
    /// 预估一共有多少ab加载
    /// </summary>
    /// <param name="count"></param>
    public void SetABTotalCount(int count)
    {
        abTotalCount += count;
    }
    /// <summary>
    /// 已加载的ab包数+1
    /// </summary>
    public void UpdateABOnLoaded()
    {
        abLoadedCount++;
        if (abTotalCount == 0)
        {
            abTotalCount = 1;
        }
        if (abLoadedCount >= abTotalCount)
        {
            abLoadedCount = abTotalCount;
        }
        //加载进度
        float proVal = abLoadedCount * 1000.0f / abTotalCount * 0.001f;
#if UNITY_ANDROID || UNITY_IOS
        Singleton<EventMgr>.GetInst().EventTrigger<float, bool>(6001, proVal, true);//发出事件
#else
        Singleton<EventMgr>.GetInst().EventTrigger<float, bool>(6001, proVal, false);//发出事件
#endif

        if (proVal >= 1)
        {
            onloadedDelayTime = 2;
        }
    }
    /// <summary>
    /// 已下载的文件大小
    /// </summary>
    public float ABLoadingBytes
    {
        get
        {
            if (dictABLoading.Count == 0)
            {
                return 0;
            }

            float bytes = 0;
            foreach(float f in dictABLoading.Values)
            {
                bytes += f;
            }
            return bytes;
        }
    }
    /// <summary>
    /// 总的文件大小
    /// </summary>
    public float ABTotalBytes
    {
        get
        {
            if (dictABTotal.Count == 0)
            {
                return 0;
            }
            float bytes = 0;
            foreach (float f in dictABTotal.Values)
            {
                bytes += f;
            }
            return bytes;
        }
    }
    /// <summary>
    /// 更新下载的大小
    /// </summary>
    /// <param name="url"></param>
    /// <param name="bytes"></param>
    private void UpdateLoadingBytes(string url, float bytes)
    {
        if (isEntering)
        {
            if (!dictABLoading.ContainsKey(url))
            {
                dictABLoading.Add(url, bytes);
            }
            else
            {
                dictABLoading[url] = bytes;
            }
            //发出更新事件
            string abInfo = (ABLoadingBytes / 1024.0f) + "|" + (ABTotalBytes / 1024.0f);
            Singleton<EventMgr>.GetInst().EventTrigger<string>(6002, abInfo);
        }
    }
    /// <summary>
    /// 更新下载文件总大小
    /// </summary>
    /// <param name="url"></param>
    /// <param name="bytes"></param>
    private void UpdateTotalBytes(string url, float bytes)
    {
        if (isEntering)
        {
            if (!dictABTotal.ContainsKey(url))
            {
                dictABTotal.Add(url, bytes);
            }
            else
            {
                dictABTotal[url] = bytes;
            }
        }
    }
    public List<string> AllRequestAB
    {
        get { return lsAllRequestAB; }
    }
    /// <summary>
    /// 释放ab
    /// </summary>
    /// <param name="unloadAllLoadedObjects"></param>
    public void UnloadAllAssetBundle(bool unloadAllLoadedObjects = false)
    {
        if (lsAllRequestAB != null && lsAllRequestAB.Count > 0)
        {
            string[] request = lsAllRequestAB.ToArray();
            for (int i = 0; i < request.Length; i++)
            {
                CABManager.instance.UnloadAssetBundle(request[i], unloadAllLoadedObjects);
            }
        }
    }


    private string mPlatform_
    {
        get
        {
#if UNITY_IOS
            return "IOS";
#else
            return "Android";
#endif
        }
    }
    public void GetAssetBundle(string modelUrl, string version, Action<AssetBundle> callback)
    {
        if (string.IsNullOrEmpty(modelUrl))
        {
            DebugHelper.LogError("GetAssetBundle-->提供的模型路径为空");
            if (callback!=null)
            {
                callback(null);
            }
            return;
        }




        string[] ss=Regex.Split(modelUrl,mPlatform_, RegexOptions.IgnoreCase);
        string jsonUrl = ss[0] + mPlatform_ + "/Hotfix/"+ ss[1].Replace("/","") .Split('.')[0]+ ".json";
        Debug.Log(jsonUrl);
        Singleton<NetworkMgr>.GetInst().Get(jsonUrl, delegate (bool isSuccess, string result)
        {
            if (isSuccess)
            {
                JsonData jsons = JsonMapper.ToObject(result);
                Debug.Log("jsons---" + result);
                version = jsons.TryParse("version");
            }
    

            lsAllRequestAB.Add(modelUrl);


            CABManager.instance.LoadAssetBundle(modelUrl, version, delegate (string url, AssetBundle ab)
            {
                if (callback != null)
                {
                    callback(ab);
                }
            }, delegate (string url, float proVal, float tb)
            {
                enteringTotalTime = 0f;
                UpdateTotalBytes(url, tb);
                float byteCountchange = proVal * tb;
                UpdateLoadingBytes(url, byteCountchange);
            });
        });
    }

    public void ResetLoadingTimeout()
    {
        enteringTotalTime = 0.0f;
    }
}
