/*
 * Builds a JSON configuration for a plugin that drags a model into a 3D area, using the components
 * under this object, and prints it to the Unity console. Awake fills the animation name and the
 * clip list from the first Animation found among the children. Gen then reads those fields, the
 * inspector fields and every GenDynamicColliderConf under this transform, and assembles the
 * plugin, tips and models sections in a fixed order.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System;
using System.Text.RegularExpressions;

public class GenPhyKKPlugin_Drag3DTo3DModel : MonoBehaviour 
{
	[Header("拖拽的模型")]
	public Transform m_DragModel;
	
	[Header("模型碰撞体的大小(长细物体填)，不填则为原模型的1.2倍")]
	public Vector3 modelScale;
	private void Awake() 
	{
		GetAimaitonName();
	}

	public RuntimePlatform platform_ = RuntimePlatform.Android;
	public string AB
	{
		get { 
			// Bundle path built from the platform string LocalDBMgr returns for platform_, so
			// changing platform_ in the inspector changes the path Gen writes.
			return string.Format("all/{0}/kkplugin_phydragmodelto3darea", LocalDBMgr.ToPlatformStr(platform_)); 
		}
	}

	public string Asset
	{
		get { 
			return "KKPlugin_PhyDragModelTo3DArea"; 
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
		// Passing true also finds Animation components on inactive children; the first match,
		// which can be on this object itself, is used.
		Animation ani = transform.GetComponentInChildren<Animation>(true);
		if (ani == null)
        {
			Debug.LogError("无法找到动画");
			return;
        }
		m_AnimationInfo.animationName = ani.name;
		// Clearing first stops repeated calls from appending duplicate clip names.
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
			// Serialized as a two-element array: bundle path, then asset name.
			JsonData json = new JsonData();
			json.Add(AB);
			json.Add(Asset);
			return json;
		}
	}

	private JsonData GetModelAndScale()
    {
		JsonData mod = new JsonData();
		mod.Add(GenKKPlugin_Utils.GetRealModelPath(transform, m_DragModel));
        // An all-zero modelScale leaves out the scale array, so the entry is just [path]; any
        // nonzero axis adds three values rounded to three decimals, e.g. (0.5, 2, 0.123456) gives
        // [0.5, 2.0, 0.123].
        if (modelScale.x != 0 || modelScale.y != 0 || modelScale.z != 0)
        {
			JsonData scale = new JsonData();
			scale.Add(double.Parse(modelScale.x.ToString("F3")));
			scale.Add(double.Parse(modelScale.y.ToString("F3")));
			scale.Add(double.Parse(modelScale.z.ToString("F3")));
			mod.Add(scale);
        }
		return mod;
    }
	public void Gen()
    {
		JsonData data = new JsonData();
		data["plugin"] = Plugin;

		JsonData dataTipsArr = new JsonData();
		// m_TipsList needs at least two entries; indexing a shorter list throws and Gen stops
		// before printing anything.
		dataTipsArr.Add(m_TipsList[0]);
		dataTipsArr.Add(m_TipsList[1]);

        data["startAndEndTips"] = dataTipsArr;

		GenDynamicColliderConf[] HitConfList_ = transform.GetComponentsInChildren<GenDynamicColliderConf>(true);
		List<JsonData> models = new List<JsonData>();
        for (int j = 0, jMax = HitConfList_.Length; j < jMax; j++)
        {
			GenDynamicColliderConf hitConf_ = HitConfList_[j];
			models.Add(hitConf_.Gen());
        }
		JsonData model = new JsonData();
		model.Add( GetModelAndScale());
        // With no GenDynamicColliderConf under this object, indexing the empty array throws; the
        // catch logs it, and the models array then holds only the model entry and the animation
        // triple.
        try
        {
			model.Add(GenKKPlugin_Utils.GetRealModelPath(transform, HitConfList_[0].transform));
		}
		catch (Exception ee)
        {
		    Debug.LogError("检查是否添加GenDynamicColliderConf---Exception:" + ee.Message);
        }

        // Collider entries follow the first collider's path, in the order GetComponentsInChildren
        // returned them.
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
		model.Add(animationDataArr);
		data["models"] = model;
		Debug.LogError(Regex.Unescape(data.ToJson())); 
	}
}
