/*
 * Generates and logs the JSON setup for a plugin in which clicking 2D images plays animations.
 * Awake stores the child Animation's name and clip list. Gen writes the plugin path, the tips, a
 * fixed opening-audio value and one models object. That object's image names, sizes, positions and
 * click animations come from four independent inspector lists, by way of the Get helpers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;
using LitJson;

public class GenPhyKKPlugin_PhyClick2dPalyAniam : MonoBehaviour {
	private void Awake() 
	{
		GetAimaitonName();
	}
	public RuntimePlatform platform_ = RuntimePlatform.Android;
	public string AB
	{
		get { 
			return string.Format("all/{0}/kkplugin_phyclick2dplayanima", LocalDBMgr.ToPlatformStr(platform_)); 
		}
	}

	public string Asset
	{
		get { 
			return "KKPlugin_PhyClick2DPlayAnima"; 
		}
	}
	[Header("开始提示和结束提示")]
	public List<string> m_TipsList = new List<string>(){"开始提示", "结束提示"};

	[Header("动画片段（仅查看）")]
	public List<string> m_AniamClipList = new List<string>();

	[Header("图片名称(仅使用按钮功能：按钮/按钮名称)")]
	public List<string> m_ImgName = new List<string>();

	/// <summary>
	/// Sizes are written as two values and positions as three; neither list's count is tied to
	/// m_ImgName or to the other.
	/// </summary>
	public List<Vector2> m_ImgSize = new List<Vector2>();
	public List<Vector3> m_ImgPos = new List<Vector3>();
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
		// Searches inactive children as well and uses the first Animation found.
		Animation ani = transform.GetComponentInChildren<Animation>(true);
		if (ani == null)
		{
			Debug.LogError("无法找到动画");
			return;
		}
		animationName = ani.name;
		m_AniamClipList.Clear();
		// Enumerating an Animation yields one AnimationState per clip it holds, so the list
		// mirrors those clips.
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
        // One [animationName, clip, audio] triple per element, all sharing the name captured in
        // Awake.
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
	private JsonData GetImgSize()
	{
		JsonData arr = new JsonData();
		// An empty size list gives an array with one blank entry; otherwise each Vector2 becomes
		// [x, y] rounded to three decimals, e.g. (100, 50.2546) gives [100.0, 50.255].
		if (m_ImgSize.Count > 0)
		{
			for (int i = 0; i < m_ImgSize.Count; i++)
			{
				JsonData tmpdata = new JsonData();
				Vector2 pos = m_ImgSize[i];
				tmpdata.Add(double.Parse(pos.x.ToString("F3")));
				tmpdata.Add(double.Parse(pos.y.ToString("F3")));
				arr.Add(tmpdata);
			}
		}
		else
		{
			arr.Add(new JsonData());
		}
		return arr;
	}

	private JsonData GetImgPos()
	{
		JsonData arr = new JsonData();
		// Same pattern as GetImgSize but with three coordinates, e.g. (1, 2.5, 0.0004) gives [1.0,
		// 2.5, 0.0].
		if (m_ImgPos.Count > 0)
		{
			for (int i = 0; i < m_ImgPos.Count; i++)
			{
				JsonData tmpdata = new JsonData();
				Vector3 pos = m_ImgPos[i];
				tmpdata.Add(double.Parse(pos.x.ToString("F3")));
				tmpdata.Add(double.Parse(pos.y.ToString("F3")));
				tmpdata.Add(double.Parse(pos.z.ToString("F3")));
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
		// Requires at least two tips, or indexing throws before anything is logged.
		dataTipsArr.Add(m_TipsList[0]);
		dataTipsArr.Add(m_TipsList[1]);

		data["startAndEndTips"] = dataTipsArr;

		data["startPlayAudio"] = "填写开始播放的音频";
		JsonData arr = new JsonData();
		JsonData Attribute = new JsonData();
		JsonData objNameArr = new JsonData();

		// An empty m_ImgName leaves spriteName with no entries; no placeholder is added here.
		for (int i = 0; i < m_ImgName.Count; i++)
        {
			objNameArr.Add(m_ImgName[i]);
        }
		Attribute["spriteName"] = objNameArr;
		Attribute["imgSize"] = GetImgSize();
		Attribute["imgPos"] = GetImgPos();
		Attribute["clickAnimatin"] = GetAnimaArrInfo();
		arr.Add(Attribute);
		data["models"] = arr;
		// Regex.Unescape restores non-ASCII characters that the JSON writer escaped.
		Debug.LogError(Regex.Unescape(data.ToJson()));

		
	}
}
