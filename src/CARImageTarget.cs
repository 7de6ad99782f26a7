/*
 * Binds one EasyAR image target to a picture from the server list and handles its recognition.
 * InitARImageTargets sets the picture's path and name. Start hands CARTargetEvent a callback that
 * either opens the login panel or requests that picture's knowledge entry. ResolverJsonData stores
 * the returned ids on CUserInfoManager, raises events 3001 and 2002, and hides the target.
 */
using LitJson;
using UnityEngine;
using EasyAR;
using DG.Tweening;


public class CARImageTarget : MonoBehaviour
{

	public ImageTargetBehaviour m_ImageTargetBehaviour;

	public CARInfo m_ARInfo;

	public CARTargetEvent m_ARTargetEvent;

	void Start()
	{
		ARCallback();
	}

	/// <summary>
	/// ar图片被识别后回调
	/// </summary>
	private void ARCallback()
	{
		m_ARTargetEvent.InitARTargetEvent(() =>
		{
			if (!CUserInfoManager.instance.m_LoginStatus)
			{
				MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("loginpanel", UILAYER.MID);
				return;
			}

			Singleton<PostMgr>.GetInst().GetKnowledgeByImgName(m_ARInfo.m_strName, ResolverJsonData);
		});
	}

	private void ResolverJsonData(JsonData json)
	{
		// A non-zero code only logs the message and leaves the current knowledge, book and book
		// name unchanged.
		int code = int.Parse(json["code"].ToString());
		if (code != 0)
		{
			string message = json["msg"].ToString();
			Debug.Log("AR ResolverJsonData Error!" + message);
			return;
		}

		JsonData data = json["data"];

		int kid = int.Parse(data["Id"].ToString());
		int bookID = int.Parse(data["BookID"].ToString());
		string bookName = data["BookName"].ToString();

		CUserInfoManager.instance.m_CurrKID = kid;
		CUserInfoManager.instance.m_CurrBID = bookID;
		CUserInfoManager.instance.m_CurrBookName = bookName;


		Singleton<EventMgr>.GetInst().EventTrigger(EventDefine.Event_OpenKnowledgePointWindow, m_ARInfo.m_nARImageID);
		EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(2002);

		// A later reactivation runs CARTargetEvent's OnEnable again, so the request is sent on
		// each reactivation.
		gameObject.SetActive(false);
	}

	public void InitARImageTargets(CARInfo info)
	{
		m_ARInfo = info;
		m_ImageTargetBehaviour.Path = info.m_strPath;
		m_ImageTargetBehaviour.Name = info.m_strName;
	}

}
