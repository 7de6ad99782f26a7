/*
 * Builds the drop-image column. Awake keeps the first instance as the static singleton.
 * InitUIDropForScience sets the background sprite for one image key. CreateScienceImage adds one
 * item to itemuIDropContainer. SortImg then numbers the items by their position in the container.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CKnowledgeUIDrop : MonoBehaviour
{
	public static CKnowledgeUIDrop instance;

	private ObjectPoolSystem.CObjectPoolManager<UIDropAndScience> mItemPool;

	public UIDropAndScience uIDropAndScience;

	[SerializeField]
	public Transform itemuIDropContainer;

	private Image imgUI;

	private RectTransform rectTransformParent;

	private VerticalLayoutGroup gridLG;

	private List<UIDropAndScience> uiItems = new List<UIDropAndScience>();

	private CKImageInfo m_KImageInfo = new CKImageInfo();

	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	private void Start()
	{
		// Moving to the last sibling makes this panel draw above its siblings.
		base.transform.SetAsLastSibling();
	}

	public void InitUIDropForScience(int key, CKImageInfo cKImageInfo)
	{
		imgUI = GetComponent<Image>();
		gridLG = GetComponent<VerticalLayoutGroup>();
		m_KImageInfo = cKImageInfo;
		m_KImageInfo.m_DicUIBaseMap.ContainsKey(key);
		// The sprite arrives through a callback, and the Image stays disabled until it does.
		m_KImageInfo.GetSprite(key, delegate(Sprite sprite)
		{
			imgUI.sprite = sprite;
			imgUI.enabled = true;
		});
	}

	public GameObject CreateScienceImage(string path, DropImageInfo infos)
	{
		// Clearing first means uiItems only ever holds the most recently created item.
		uiItems.Clear();
		GameObject gameObject = UIHelper.AddUIChild(Resources.Load(path) as GameObject, itemuIDropContainer.GetComponent<Transform>().gameObject);
		if (gameObject == null)
		{
			return null;
		}
		gameObject.transform.SetAsLastSibling();
		gameObject.transform.SetParent(itemuIDropContainer, worldPositionStays: true);
		// The item is reset to the container's origin at unit scale so that it takes its placement
		// from the container.
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = Vector3.one;
		gameObject.GetComponent<UIDropAndScience>().InitUIDrop(infos);
		uiItems.Add(gameObject.GetComponent<UIDropAndScience>());
		return gameObject;
	}

	public void SortImg()
	{
		// Numbering starts at child 1, so child 0 is left unchanged. For example, with four
		// children, children 1 to 3 get m_ImgSort values 1, 2 and 3.
		for (int i = 1; i < itemuIDropContainer.childCount; i++)
		{
			itemuIDropContainer.GetChild(i).GetComponent<UIDropAndScience>().m_ImgSort = i;
		}
	}
}
