/*
 * Produces and logs the JSON setup for dragging 2D sprites to slot screen positions. Awake caches
 * the child Animation's name and clips. Gen writes the plugin, the tips, an opening-audio field
 * and one models object that combines sprite names, slot positions from GetImgPos and animation
 * triples from GetAnimaArrInfo. An empty name or position list is replaced by a single placeholder
 * entry instead of being written empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;
using LitJson;

public class GenPhyKKPlugin_Phy2DDragScreenPos : MonoBehaviour {
	private void Awake() 
	{
		GetAimaitonName();
	}
	public RuntimePlatform platform_ = RuntimePlatform.Android;
	public string AB
	{
		get { 
			return string.Format("all/{0}/kkplugin_phy2ddrag3dscreenpos", LocalDBMgr.ToPlatformStr(platform_)); 
		}
	}

	public string Asset
	{
		get { 
			return "KKPlugin_Phy2dDrag3dScreenPos"; 
		}
	}
	[Header("开始提示和结束提示")]
	public List<string> m_TipsList = new List<string>(){"开始提示", "结束提示"};

	[Header("动画片段（仅查看）")]
	public List<string> m_AniamClipList = new List<string>();

	public List<string> m_DragSpriteName = new List<string>();

	public string animationName;
	public List<Vector3> m_SlotSpacePos = new List<Vector3>();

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
		// Inactive children are searched too; with no Animation, animationName and the clip list
		// stay as they were.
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
        // Each element becomes [animationName, clip, audio]; m_AnimationInfo must be assigned,
        // since its Length is read directly.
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

	private JsonData GetImgPos()
	{
		JsonData arr = new JsonData();
		// An empty list yields an array holding one blank JsonData instead of an empty array.
		if (m_SlotSpacePos.Count > 0)
        {
			for (int i = 0; i < m_SlotSpacePos.Count; i++)
			{
				JsonData tmpdata = new JsonData();
				Vector3 size = m_SlotSpacePos[i];
				// Each coordinate is rounded to three decimals by way of text, e.g. 1.23456
				// becomes "1.235" and then 1.235.
				tmpdata.Add(double.Parse(size.x.ToString("F3")));
				tmpdata.Add(double.Parse(size.y.ToString("F3")));
				tmpdata.Add(double.Parse(size.z.ToString("F3")));
				arr.Add(tmpdata);
			}
		}
        else
        {
			arr.Add(new JsonData());
        }
		return arr;
	}
	public void Gen()
    {
		JsonData data = new JsonData();
		data["plugin"] = Plugin;

		JsonData dataTipsArr = new JsonData();
		dataTipsArr.Add(m_TipsList[0]);
		// m_TipsList needs two entries or this throws.
		dataTipsArr.Add(m_TipsList[1]);

		data["startAndEndTips"] = dataTipsArr;

		// This key is always written with the same fixed text; no field here supplies it.
		data["startPlayAudio"] = "填写开始播放的音频";

        JsonData arr = new JsonData();
		JsonData Attribute = new JsonData();
		JsonData objNameArr = new JsonData();
		JsonData slotSpacePosArr = new JsonData();
		JsonData animationDataArr = new JsonData();

        // With no sprite names, one empty string is written so that dragSpriteName still holds one
        // entry.
        if (m_DragSpriteName.Count > 0)
        {
			for (int i = 0; i < m_DragSpriteName.Count; i++)
			{
				objNameArr.Add(m_DragSpriteName[i]);
			}
		}
        else
        {
			objNameArr.Add("");
        }
		animationDataArr.Add(GetAnimaArrInfo());
		Attribute["dragSpriteName"] = objNameArr;
		// Names, slot positions and animation triples are placed side by side in one object; their
		// counts are not compared.
		Attribute["slotSpacePos"] = GetImgPos();
		Attribute["dragFinishAnimatin"] = GetAnimaArrInfo();
		arr.Add(Attribute);
		data["models"] = arr;
		// Unescaped so that non-ASCII text shows as readable characters in the log.
		Debug.LogError(Regex.Unescape(data.ToJson()));

		
	}
}
