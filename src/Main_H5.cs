/*
 * Lets the hosting page hand a token and a knowledge point id to Unity. Awake subscribes to two
 * EventMgr events that hide or show the LoadImag loading overlay. OpenKPoint waits in a coroutine
 * until Start has set hasInit_, then raises ENTER_KONW_LEDGE with the parsed id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// H5调用U3d接口
/// </summary>
public class Main_H5 : MonoBehaviour
{

    public int kid_ = -1;
    private GameObject blockUI_;
    private bool hasInit_ = false;
    void Awake()
    {
        DontDestroyOnLoad(gameObject);

        //设置Mask的void 回调
        Singleton<EventMgr>.GetInst().AddEventListener<int>((int)eEventID.ENTER_KONW_LEDGE, (int kid) =>
        {
            blockUI_.SetActive(false);
            CloseMainPageUI();
        });

        Singleton<EventMgr>.GetInst().AddEventListener((int)eEventID.START_LOAD_KP, () =>
        {
            CUserInfoManager.instance.m_RecordEnterKnowledgeType = eRecordEnterKnowledgeType.None;
            blockUI_.SetActive(true);
        });

        // The listeners above read blockUI_ only when an event fires, so assigning it after
        // subscribing works as long as neither event fires during Awake.
        blockUI_ = transform.Find("UIRoot/LoadImag").gameObject;
    }


    void Start()
    {
        StartCoroutine(rStart());
    }

    IEnumerator rStart()
    {
        hasInit_ = true;
        yield break;
    }
    void CloseMainPageUI()
    {
        MonoSingleton<UIMgr>.GetInst().CloseTopOrMidUI("LoginPlane", UILAYER.MID);
        MonoSingleton<UIMgr>.GetInst().CloseTopOrMidUI(PanelPlantformName.RegisterPanelStr, UILAYER.MID);
        MonoSingleton<UIMgr>.GetInst().CloseTopOrMidUI("ActivatePanel", UILAYER.MID);
    }
    /// <summary>
    /// 获取token
    /// </summary>
    /// <param name="token"></param>
    public void SetToken(string token)
    {
        CUserInfoManager.instance.m_UserInfo.m_Token = token;
    }


    /// <summary>
    /// 请求进入该知识点
    /// </summary>
    /// <param name="kid">知识点ID</param>
    public void OpenKPoint(string kid)
    {
        Debug.LogError("进入"+ kid);
        // int.Parse throws on a non-numeric id, before any coroutine starts.
        StartCoroutine(rOpenKPoint(int.Parse(kid)));
    }

    IEnumerator rOpenKPoint(int kid)
    {
        Debug.LogError("打开" + kid);
        // Holds the request until Start's coroutine has run, so an early call still triggers after
        // initialisation.
        while (!hasInit_)
        {
            yield return null;
        }
        Debug.LogError("打开2" + kid);
        kid_ = kid;
        Singleton<EventMgr>.GetInst().EventTrigger((int)eEventID.ENTER_KONW_LEDGE, kid_);
    }
}
