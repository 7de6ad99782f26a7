/*
 * This part of VNetMgr carries server traffic to and from Lua with one callback shape,
 * Action<bool, object>: false with null on failure, true with a payload on success. Recv unpacks a
 * message from NetWorkManager into an array of the raw JSON, its queue data and a parsed
 * BaseResponse. SaveGameStatus and GetGameRanks send requests through NetServer.Instance, each
 * tagged with LauncherDataBridge.sectionId.
 */
using System;
using LitJson;
using NetSpace;
using UnityEngine;
using UnityEngine.Networking;
using XLua;
using garbeNix;
using Welralio.ApplicationServices.VGame;
using Welralio.ApplicationServices.LogHelper;
using Welralio.ApplicationServices.NetWork;
using Welralio.UserLocalSetting;
using Welralio;
using Welralio.DataBridge;

public partial class VNetMgr
{
    public void Recv(JsonData json, Action<bool, object> callBack)
    {
        // The NetWorkManager is looked up in the scene on every call. callBack is only checked
        // inside the reply handler, so a missing callback is logged when the reply arrives, not
        // when Recv is called.
        UnityEngine.Object.FindObjectOfType<NetWorkManager>().Recv(json, delegate (JsonData x, INetQueueData y)
        {
            if (callBack != null)
            {
                if (x == null)
                {
                    Log.Error("VNetMgr Recv x==null");
                    callBack(false, null);
                }
                else
                {
                    LitJson.JsonData serverData = x;
                    BaseResponse baseResponse = new BaseResponse();
                    baseResponse.fromJson(x);
                    // The content field holds JSON as text, so it is parsed a second time. When
                    // that parse yields a serverData member, that subtree replaces the full
                    // message as the serverData argument. LogGameAnalyticsUserData runs only for
                    // messages that have content.
                    if (x.Keys.Contains("content"))
                    {
                        LitJson.JsonData jsonData = JsonMapper.ToObject(x["content"].ToString());
                        if (jsonData != null && jsonData.Keys.Contains("serverData"))
                        {
                            serverData = jsonData["serverData"];
                        }
                        LogGameAnalyticsUserData(x, serverData, y);
                    }
                    if (UserLocalSetting.Instance.isDeveloperBuild)
                    {
                        // Only developer builds cache the raw message; other builds skip this
                        // step.
                        VLauncher.Data.ServerDebugDataHelp.CacheServerData(x);
                    }
                    // Lua receives a three-element array: element 0 is the raw message, 1 the
                    // queue data, and 2 the BaseResponse built from it.
                    callBack(true, new object[] { x, y, baseResponse });
                }
            }
            else
            {
                Log.Error("VNetMgr Recv callBack==null");
            }
        });
    }

    /// 保存游戏关卡信息
    public void SaveGameStatus(string gameStatus, int gameId, Action<bool, object> callBack)
    {
        NetServer.Instance.SendMsg(new SaveGameStatus_Request
        {
            game_status = gameStatus,
            game_id = gameId,
            sectionId = LauncherDataBridge.sectionId
        }, delegate (BaseResponse response, LitJson.JsonData responseContent)
        {
            if (callBack != null)
            {
                // A null response counts as failure even on the success path. The error delegate
                // below gives the same false, null result.
                if (response == null)
                {
                    callBack(false, null);
                }
                else
                {
                    callBack(true, response);
                }
            }
        }, delegate
        {
            if (callBack != null)
            {
                callBack(false, null);
            }
        }, false, true);
    }

    public void GetGameRanks(string gameId, int pageIndex, Action<bool, object> callBack)
    {
        string userID = BaseInfoHelp.GetUserID();
        NetServer.Instance.SendMsg(new GetDigitalGameRank_Request
        {
            studentId = userID,
            gameId = gameId,
            pageIndex = pageIndex,
            sectionId = LauncherDataBridge.sectionId
        }, delegate (BaseResponse response, LitJson.JsonData responseContent)
        {
            if (callBack != null)
            {
                if (response == null)
                {
                    callBack(false, null);
                }
                else
                {
                    // Only the ranks subtree is converted, after being serialized back to text.
                    // Without a ranks key, the converter receives null instead.
                    callBack(true, IOCModule.MyJson.ToObject<GetDigitalGameRank_Response_Root>(responseContent.Keys.Contains("ranks") ? responseContent["ranks"].ToJson() : null));
                }
            }
        }, delegate
        {
            if (callBack != null)
            {
                callBack(false, null);
            }
        }, false, true);
    }
}
