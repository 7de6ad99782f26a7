/*
 * Sets up the app at startup: it shows the loading view, forces landscape, and copies the token,
 * client id and platform type from the Android activity into the user and post managers. The host
 * then calls the public methods. OpenKPoint opens a knowledge point after a short delay, but only
 * while the network is up. GetCurrBookID records the chosen book. The user-info reply either
 * stores the user and raises events, or clears the saved token and falls back to the login panel.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class StartLoading : MonoSingleton<StartLoading>
{
    public string m_kid;
    public int m_bookid;
    //基点调整
    public GameObject m_Base;
    //永久存在
    public GameObject m_DontDestroy;
    //载入显示
    public GameObject m_Loading;

    private void Start()
    {
        m_Loading.SetActive(true);
        Screen.orientation = ScreenOrientation.Landscape;
        CGameManager.instance.isScreenOrientation = true;
        // Token and client are read from the host on every start, overwriting whatever the
        // managers held before.
        SetToken();
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        VLog.Log(CGameManager.VERSION_NUMBER);

        if (CGameManager.instance.isH5)
        {
            //如果是H5下，不显示物件
            m_Base.gameObject.SetActive(false);
            m_DontDestroy.gameObject.SetActive(false);
        }
    }

    public void SetToken()
    {
        string token = string.Empty;
        string client = string.Empty;
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        //通过currentactivity调用java函数得到java返回值传给这个变量  
        token =jo.Call<string>("GetToken");
        client = jo.Call<string>("GetClient");

        Singleton<PostMgr>.GetInst().GetPlatformType = jo.Call<string>("SetPlatformType");
        CUserInfoManager.instance.m_UserInfo.m_Token = token;
        Singleton<PostMgr>.GetInst().DeviceUniqueIdentifier = client;
        CheckUserInfo();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator CloseWInOpenKnowledge(string kid)
    {
        // After waiting at least 0.2 seconds, the event fires and the loading image closes; kid
        // must be a decimal integer or int.Parse throws.
        yield return new WaitForSeconds(0.2f);

        Singleton<EventMgr>.GetInst().EventTrigger(EventDefine.Event_OpenKnowledgePointWindow, int.Parse(kid));

        CUserInfoManager.instance.m_CurrKID = int.Parse(kid);
        MonoSingleton<UIMgr>.GetInst().CloseTopOrMidUI("LoadImag", UILAYER.TOP);
        Singleton<EventMgr>.GetInst().EventTrigger(EventDefine.APP_StartOnline);

        StopCoroutine(CloseWInOpenKnowledge(kid));
    }

    public void OpenKPoint(string kid)
    {
       if (Singleton<NetWorkStatus>.GetInst().GetNetStatus())
        {
            StartCoroutine(CloseWInOpenKnowledge(kid));
        }
       else
        {
            // When offline only a tip is shown, so the knowledge point is not opened and the
            // loading image is left as it was.
            MonoSingleton<CommonTips>.GetInst().ShowTips("请检查网络", true);
        }

        
    }

    public void GetCurrBookID(string bookid)
    {
        CUserInfoManager.instance.m_CurrBID = int.Parse(bookid);
    }

    #region 访问数据检查用户信息
    void CheckUserInfo()
    {
        Singleton<PostMgr>.GetInst().GetUserInfo(ResolverUserInfoData);
    }

    private void ResolverUserInfoData(JsonData json)
    {
        // Any nonzero code counts as failure: the saved token is cleared and, outside H5, the
        // login panel opens.
        if (int.Parse(CStringExt.TryParse(json, "code")) != 0)
        {
            CXMLInfoManager.instance.UpdateTokenXMLInfo("");
            if (!CGameManager.instance.isH5)
            {
                MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("LoginPlane", UILAYER.MID);
            }
            string message = CStringExt.TryParse(json, "message");
            Debug.Log("ResolverVersionInfoData Error!" + message);
            MonoSingleton<UIMgr>.GetInst().CloseTopOrMidUI("LoadImag", UILAYER.TOP);
        }
        else
        {
            CUserInfo info = json["data"].GetUserInfo();
            CUserInfoManager.instance.m_UserInfo = info;

            Singleton<EventMgr>.GetInst().EventTrigger(EventDefine.APP_StartOnline);
            Singleton<EventMgr>.GetInst().EventTrigger<bool>(EventDefine.StartPrepareFinish,true);
        }
    }

    #endregion
}
