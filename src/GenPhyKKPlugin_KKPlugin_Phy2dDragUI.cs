/*
 * Assembles the JSON setup for a 2D UI drag plugin from inspector lists and logs it. Awake records
 * the child Animation's name and its clip names. Gen combines the plugin path, the two tips and a
 * single models entry that holds sprite names, counts, the group number and per-entry animation
 * triples built by GetAnimaArrInfo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;
using LitJson;

public class GenPhyKKPlugin_KKPlugin_Phy2dDragUI : MonoBehaviour {
	private void Awake() 
	{
		GetAimaitonName();
	}
	public RuntimePlatform platform_ = RuntimePlatform.Android;
	public string AB
	{
		get { 
			return string.Format("all/{0}/kkplugin_phy2ddragui", LocalDBMgr.ToPlatformStr(platform_)); 
		}
	}

	public string Asset
	{
		get { 
			return "KKPlugin_Phy2dDragUI"; 
		}
	}
	[Header("开始提示和结束提示")]
	public List<string> m_TipsList = new List<string>(){"开始提示", "结束提示"};

	[Header("动画片段（仅查看）")]
	public List<string> m_AniamClipList = new List<string>();

	public int GroupNum;

	public List<string> m_DragSpriteName = new List<string>();
	public List<string> dragSpriteNum = new List<string>();

	public string animationName;
	public AniamtionInfos_[] m_AnimationInfo;

	[Serializable]
	public class AniamtionInfos_
	{
		[Header("填写动画片段")]
		public string animationClipNames_;
		[Header("填写音频")]
		public string animationAudios_;
	}
	public void GetAimaitonName()
	{
		// Includes inactive children; if nothing is found, animationName keeps whatever value it
		// already had.
		Animation ani = transform.GetComponentInChildren<Animation>(true);
		if (ani == null)
		{
			Debug.LogError("无法找到动画");
			return;
		}
		animationName = ani.name;
		m_AniamClipList.Clear();
		foreach (AnimationState a in ani)
		{
			m_AniamClipList.Add(a.name);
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

	private JsonData GetAnimaArrInfo()
    { 
		JsonData data = new JsonData();
        // Produces one [animationName, clip, audio] triple per m_AnimationInfo element; every
        // triple shares the single name captured by GetAimaitonName, and m_AnimationInfo must be
        // assigned because its Length is read directly.
        for (int i = 0; i < m_AnimationInfo.Length; i++)
        {
			JsonData tmpData = new JsonData();
			tmpData.Add(animationName);
			tmpData.Add(m_AnimationInfo[i].animationClipNames_);
			tmpData.Add(m_AnimationInfo[i].animationAudios_);
			data.Add(tmpData);
        }
		return data;
    }
	public void Gen()
    {
		JsonData data = new JsonData();
		data["plugin"] = Plugin;

		JsonData dataTipsArr = new JsonData();
		// At least two tips are required, or this indexing throws.
		dataTipsArr.Add(m_TipsList[0]);
		dataTipsArr.Add(m_TipsList[1]);

		data["startAndEndTips"] = dataTipsArr;

		JsonData arr = new JsonData();
		JsonData Attribute = new JsonData();
		JsonData objNameArr = new JsonData();
		JsonData num = new JsonData();

		JsonData animationDataArr = new JsonData();

        for (int i = 0; i < m_DragSpriteName.Count; i++)
        {
			objNameArr.Add(m_DragSpriteName[i]);
        }
		// Counts are copied as strings without parsing; m_DragSpriteName and dragSpriteNum are
		// copied separately, and their lengths are not checked against each other.
		for (int i = 0; i < dragSpriteNum.Count; i++)
		{
			num.Add(dragSpriteNum[i]);
		}

		animationDataArr.Add(GetAnimaArrInfo());
		Attribute["dragSpriteName"] = objNameArr;
		Attribute["dragSpriteNum"] = num;
		// GroupNum is also stored as text, e.g. 3 becomes "3".
		Attribute["GroupNum"] = GroupNum.ToString();
		Attribute["dragFinishAnimatin"] = GetAnimaArrInfo();
		// models is an array holding exactly one attribute object.
		arr.Add(Attribute);
		data["models"] = arr;
		Debug.LogError(Regex.Unescape(data.ToJson()));
    }
}
