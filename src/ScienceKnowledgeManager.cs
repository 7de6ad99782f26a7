/*
 * Turns knowledge JSON into scene objects. Model labels become label UI objects, image entries
 * become images through the UI manager, and drop entries become items in the drop column. Each
 * object is passed to objectcallback with its id. ResolverImageSciene records image ids in
 * imgInfoId. ResolverDeopImageSciene uses those ids for drop entries that have no id, then clears
 * them, so image parsing must come first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class ScienceKnowledgeManager : MonoBehaviour
{
	public static ScienceKnowledgeManager instance;

	public CKnowledgeManager m_KnowledgeManager;

	public Dictionary<string, string> dropImageEventID = new Dictionary<string, string>();

	private List<int> imgInfoId = new List<int>();

	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	public void LoadScienceKnowledgeJson(JsonData json, Action<int, GameObject> objectcallback, Action callback = null)
	{
		// The completion callback runs whether or not the label key is present.
		if (((IDictionary)json).Contains("science_model_lable"))
		{
			ResolverModellabel(json["science_model_lable"], objectcallback);
		}
		callback?.Invoke();
	}

	public void ResolverModellabel(JsonData data, Action<int, GameObject> objectcallback, Action callback = null)
	{
		int count = data.Count;
		for (int i = 0; i < count; i++)
		{
			JsonData jsonData = data[i];
			Singleton<PostMgr>.GetInst().GetPlatformModelUrl(jsonData, "path");
			_ = jsonData.TryParse("name");
			// Each entry produces its own label info, holding one ModelLabelInfo keyed by its
			// event id.
			CKModelLabelInfo cKModelLabelInfo = new CKModelLabelInfo();
			cKModelLabelInfo.m_ModelLabelID = int.Parse(jsonData["id"].ToString());
			ModelLabelInfo modelLabelInfo = new ModelLabelInfo();
			modelLabelInfo.m_EventID = int.Parse(jsonData["enventid"].ToString());
			modelLabelInfo.m_LabelSize = jsonData["size"].JsonToVector2();
			modelLabelInfo.m_HeightRot = jsonData["heightrot"].JsonToVector3();
			modelLabelInfo.m_LengthRot = jsonData["lengthrot"].JsonToVector3();
			modelLabelInfo.m_LabelRot = jsonData["labelrot"].JsonToVector3();
			modelLabelInfo.m_fLength = float.Parse(jsonData["length"].ToString());
			modelLabelInfo.m_fHeigh = float.Parse(jsonData["height"].ToString());
			modelLabelInfo.m_nCameraID = int.Parse(jsonData["cameraid"].ToString());
			modelLabelInfo.m_TargetID = int.Parse(jsonData["targetid"].ToString());
			modelLabelInfo.m_TargetPath = jsonData["targetparth"].ToString();
			modelLabelInfo.m_strLabel = jsonData["labelname"].ToString();
			modelLabelInfo.m_strLabelContent = jsonData.TryParse("labelcontent");
			// If labeleventid is missing or not a number, m_EventTriggerID ends up as 0.
			int.TryParse(jsonData.TryParse("labeleventid"), out modelLabelInfo.m_EventTriggerID);
			if (((IDictionary)jsonData).Contains("hidewhenback"))
			{
				// Only the exact string "true" turns this flag on.
				modelLabelInfo.m_IsHideWhenBack = jsonData.TryParse("hidewhenback").CompareTo("true") == 0;
			}
			if (!cKModelLabelInfo.m_ModelLabelsMap.ContainsKey(modelLabelInfo.m_EventID))
			{
				cKModelLabelInfo.m_ModelLabelsMap.Add(modelLabelInfo.m_EventID, modelLabelInfo);
			}
			GameObject gameObject = Resources.Load("K/ModelLabelScience") as GameObject;
			if (gameObject == null)
			{
				// A missing prefab ends the whole method, so later entries and the completion
				// callback are skipped.
				return;
			}
			GameObject gameObject2 = UIHelper.AddUIChild(gameObject, CKnowledgeManager.instance.m_KUIManager.m_UIParent);
			gameObject2.name += cKModelLabelInfo.m_ModelLabelID;
			gameObject2.GetComponent<CKModelLabel>().InitModelLabel(cKModelLabelInfo);
			// The label starts at zero scale, so it is not visible when created.
			gameObject2.transform.localScale = Vector3.zero;
			// This replaces the name built two lines above; the final name is just the label id.
			gameObject2.name = cKModelLabelInfo.m_ModelLabelID.ToString();
			objectcallback.Invoke(cKModelLabelInfo.m_ModelLabelID, gameObject2);
			CKnowledgeManager.instance.m_KnowledgeModelManager.m_ModelTarget.Add(gameObject2);
		}
		callback?.Invoke();
	}

	public void ResolverImageSciene(JsonData Info, Action<int, GameObject> objectcallback, Action callback = null)
	{
		int count = Info.Count;
		for (int i = 0; i < count; i++)
		{
			JsonData jsonData = Info[i];
			string text = jsonData["path"].ToString();
			// Entries with an empty path are skipped, so they add no id to imgInfoId.
			if (text.Length <= 0)
			{
				DebugHelper.LogError("ResolverImage Path is Null!");
				continue;
			}
			CKImageInfo cKImageInfo = new CKImageInfo();
			cKImageInfo.m_id = int.Parse(jsonData["id"].ToString());
			// The id is stored in order so that drop entries at the same position can borrow it.
			imgInfoId.Add(cKImageInfo.m_id);
			cKImageInfo.m_UISpacePos = jsonData["spacepos"].JsonToVector3();
			// The camera id is optional, and m_Camrea is left unchanged when it is absent.
			if (jsonData.TryParse("camearid").Length != 0)
			{
				cKImageInfo.m_Camrea = int.Parse(jsonData.TryParse("camearid"));
			}
			CKUIBase cKUIBase = new CKUIBase();
			int num = int.Parse(jsonData["key"].ToString());
			cKUIBase.m_UIsizeDelta = jsonData["size"].JsonToVector2();
			string text2 = jsonData["val"].ToString();
			if (!cKImageInfo.m_DicUIBaseMap.ContainsKey(num))
			{
				cKImageInfo.m_DicUIBaseMap.Add(num, cKUIBase);
			}
			// An image path is stored only when val is non-empty, and only the first value per key
			// is kept.
			if (text2 != string.Empty && !cKImageInfo.m_DicImagesMap.ContainsKey(num))
			{
				cKImageInfo.m_DicImagesMap.Add(num, text2);
			}
			GameObject obj = m_KnowledgeManager.m_KUIManager.CreateScienceImage(num, text, cKImageInfo);
			objectcallback.Invoke(cKImageInfo.m_id, obj);
		}
		callback?.Invoke();
	}

	public void ResolverDeopImageSciene(JsonData Info, Action<int, GameObject> objectcallback, Action callback = null)
	{
		// The map is rebuilt on each call, so only the current drop entries remain.
		dropImageEventID.Clear();
		int count = Info.Count;
		for (int i = 0; i < count; i++)
		{
			JsonData jsonData = Info[i];
			string text = jsonData["id"].ObjToString();
			if (text.Length == 0)
			{
				// An entry without an id uses the image id at the same index. For example, the
				// third drop entry uses the third recorded image id.
				text = imgInfoId[i].ToString();
			}
			string text2 = jsonData["drop_img_url"].ObjToString();
			string text3 = jsonData["img_drop_event_id"].ObjToString();
			int num = int.Parse(jsonData["imgid"].ToString());
			// Dictionary.Add throws if two entries resolve to the same id.
			dropImageEventID.Add(text, text3);
			Debug.LogError("CKnowledgeUIDrop.instance ----------------- " + CKnowledgeUIDrop.instance);
			GameObject obj = CKnowledgeUIDrop.instance.CreateScienceImage("K/Image/ImageUI", new DropImageInfo(text3, text2, text));
			// The callback receives the imgid value, not the drop entry's own id.
			objectcallback.Invoke(num, obj);
		}
		if (count > 0)
		{
			// Sorting runs only when items were added.
			CKnowledgeUIDrop.instance.SortImg();
		}
		// The borrowed image ids are discarded after use, so the next image parse starts a fresh
		// list.
		imgInfoId.Clear();
		callback?.Invoke();
	}
}
