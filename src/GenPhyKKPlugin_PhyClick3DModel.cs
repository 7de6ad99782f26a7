/*
 * Builds and logs the JSON setup for a plugin in which a 3D model is clicked. Awake records the
 * first child Animation's name in m_AnimationInfo and lists its clips. Gen then writes the plugin
 * and tips, followed by a models array ordered as: clicked-model path, first collider path, one
 * entry per GenDynamicColliderConf, and the animation triple.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System;
using System.Text.RegularExpressions;

public class GenPhyKKPlugin_PhyClick3DModel : MonoBehaviour 
{
	/// <summary>
	/// Its path relative to this transform, from GenKKPlugin_Utils.GetRealModelPath, becomes the
	/// first models entry.
	/// </summary>
	[Header("点击的模型")]
	public Transform m_DragModel;
	
	private void Awake() 
	{
		GetAimaitonName();
	}

	public RuntimePlatform platform_ = RuntimePlatform.Android;
	public string AB
	{
		get { 
			return string.Format("all/{0}/kkplugin_phyclick3dmodel", LocalDBMgr.ToPlatformStr(platform_)); 
		}
	}

	public string Asset
	{
		get { 
			return "KKPlugin_PhyClick3DModel"; 
		}
	}

	[Header("开始提示和结束提示")]
	public List<string> m_TipsList = new List<string>(){"开始提示", "结束提示"};

	[Header("动画片段（仅查看）")]
	public List<string> m_AniamClipList = new List<string>();
	/// <summary>
	/// animationName is overwritten by GetAimaitonName in Awake; the clip and audio values come
	/// from the inspector.
	/// </summary>
	public AniamtionInfo m_AnimationInfo = new AniamtionInfo();
	[Serializable]
	public class AniamtionInfo
	{
        public string animationName;
		[Header("填写动画片段")]
		public string animationClipName = "填写动画片段";
		[Header("填写音频")]
		public string animationAudio = "填写音频";
	}
	
	public void GetAimaitonName()
    {
		Animation ani = transform.GetComponentInChildren<Animation>(true);
		if (ani == null)
        {
			Debug.LogError("无法找到动画");
			return;
        }
		m_AnimationInfo.animationName = ani.name;
		m_AniamClipList.Clear();
		foreach (AnimationState a in ani)
        {
			m_AniamClipList.Add(a.name);
        }
	}
	public string Name
	{
		get { 
			return "插件名字"; 
		}
	}
	public JsonData Plugin
	{
		get 
		{
			JsonData json = new JsonData();
			json.Add(AB);
			json.Add(Asset);
			return json;
		}
	}

	public void Gen()
    {
		JsonData data = new JsonData();
		data["plugin"] = Plugin;

		JsonData dataTipsArr = new JsonData();
		// m_TipsList must hold at least two entries.
		dataTipsArr.Add(m_TipsList[0]);
		dataTipsArr.Add(m_TipsList[1]);

		data["startAndEndTips"] = dataTipsArr;

		JsonData arr = new JsonData();

		// The search includes inactive children, and the order found fixes the order of the
		// collider entries.
		GenDynamicColliderConf[] HitConfList_ = transform.GetComponentsInChildren<GenDynamicColliderConf>(true);
		List<JsonData> models = new List<JsonData>();
        for (int j = 0, jMax = HitConfList_.Length; j < jMax; j++)
        {
			GenDynamicColliderConf hitConf_ = HitConfList_[j];
			models.Add(hitConf_.Gen());
        }
		JsonData model = new JsonData();
		model.Add( GenKKPlugin_Utils.GetRealModelPath(transform, m_DragModel));
        // If no GenDynamicColliderConf exists, HitConfList_[0] throws; the catch logs it and the
        // array goes straight from the model path to the animation triple.
        try
        {
			model.Add(GenKKPlugin_Utils.GetRealModelPath(transform, HitConfList_[0].transform));
		}
		catch (Exception ee)
        {
		    Debug.LogError("检查是否添加GenDynamicColliderConf---Exception:" + ee.Message);
        }

        for (int i = 0,count = models.Count; i < count; i++)
		{
			var item = models[i];
			GenDynamicColliderConf hitConf_ = HitConfList_[i];
			model.Add(item);
		}

		JsonData animationDataArr = new JsonData();
		animationDataArr.Add(m_AnimationInfo.animationName);
		animationDataArr.Add(m_AnimationInfo.animationClipName);
		animationDataArr.Add(m_AnimationInfo.animationAudio);
		// The animation triple is always the last element of models.
		model.Add(animationDataArr);
		data["models"] = model;
		// Logged unescaped so that non-ASCII names are readable.
		Debug.LogError(Regex.Unescape(data.ToJson())); 
	}
}
