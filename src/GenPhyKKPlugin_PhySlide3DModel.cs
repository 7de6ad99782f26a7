/*
 * Generates and logs the JSON setup for a plugin in which a 3D model is swiped in one direction.
 * Gen writes the plugin and tips, then a models array with up to four entries in order: the slid
 * model's path, collider info from the first GenDynamicColliderConf found, the direction label
 * from GetDir, and the animation triple whose name Awake filled in.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System;
using System.Text.RegularExpressions;

public class GenPhyKKPlugin_PhySlide3DModel : MonoBehaviour 
{
	[Header("滑动方向")]
	public eSlideDir m_eSlideDir;

	[Header("滑动的模型")]
	public Transform m_SlidModel;

	/// <summary>
	/// Unity stores the enum field by its numeric value, so reordering these members changes the
	/// meaning of saved components; GetDir maps each member to a one-character label.
	/// </summary>
	public enum eSlideDir
    {
		Up,
		Dowm,
		Left,
		Right
    }
	private void Awake() 
	{
		GetAimaitonName();
	}
	public RuntimePlatform platform_ = RuntimePlatform.Android;
	public string AB
	{
		get { 
			return string.Format("all/{0}/kkplugin_physlide3dmodel", LocalDBMgr.ToPlatformStr(platform_)); 
		}
	}

	public string Asset
	{
		get { 
			return "KKPlugin_PhySlide3DModel"; 
		}
	}

	[Header("开始提示和结束提示")]
	public List<string> m_TipsList = new List<string>(){"开始提示", "结束提示"};

	[Header("动画片段（仅查看）")]
	public List<string> m_AniamClipList = new List<string>();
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
		// Only the name is filled in here; the clip and audio fields keep their inspector values.
		m_AnimationInfo.animationName = ani.name;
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

	/// <summary>
	/// Values outside the four members, such as a cast integer, fall to the default and write the
	/// literal text "null", not a JSON null.
	/// </summary>
	private string GetDir(eSlideDir eSlide)
    {
        switch (eSlide)
        {
			case eSlideDir.Up:
				return "上";
			case eSlideDir.Dowm:
				return "下";
			case eSlideDir.Left:
				return "左";
			case eSlideDir.Right:
				return "右";
			default:
				return "null";
        }
    }
	public void Gen()
    {
		JsonData data = new JsonData();
		data["plugin"] = Plugin;

		JsonData dataTipsArr = new JsonData();
		// Both tips must exist, or this indexing throws.
		dataTipsArr.Add(m_TipsList[0]);
		dataTipsArr.Add(m_TipsList[1]);

		data["startAndEndTips"] = dataTipsArr;

		JsonData model = new JsonData();

		model.Add(GenKKPlugin_Utils.GetRealModelPath(transform, m_SlidModel));
        try
        {
		    // Only the first GenDynamicColliderConf under this object is used; if none exists,
		    // findC_ is null and the call throws, the catch logs it, and the collider entry is
		    // left out, which moves the direction up to the second position.
		    GenDynamicColliderConf findC_ = this.transform.GetComponentInChildren<GenDynamicColliderConf>(true);
            model.Add(findC_.GenOnlyColliderInfo());
		}
        catch (Exception e)
        {
		    Debug.LogError("添加GenDynamicColliderConf在要滑动的物体上" + e.Message);
        }

		model.Add(GetDir(m_eSlideDir));
		JsonData animationDataArr = new JsonData();
		animationDataArr.Add(m_AnimationInfo.animationName);
		animationDataArr.Add(m_AnimationInfo.animationClipName);
		animationDataArr.Add(m_AnimationInfo.animationAudio);
		model.Add(animationDataArr);
		data["models"] = model;
		// Unescaped so that the direction label and other non-ASCII text print as characters.
		Debug.LogError(Regex.Unescape(data.ToJson())); 
		
		
	}
	
}
