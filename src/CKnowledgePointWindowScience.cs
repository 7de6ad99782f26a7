/*
 * Instantiates a window prefab loaded from Resources as a child of this object and names the copy,
 * doing nothing if the prefab is not found.
 */
using UnityEngine;

public class CKnowledgePointWindowScience : MonoBehaviour
{
	private void Awake()
	{
	}

	private void Start()
	{
	}

	private void AddKnowledgeWindow()
	{
		GameObject gameObject = Resources.Load("UI/KnowleageWindow") as GameObject;
		if (gameObject != null)
		{
			gameObject = Object.Instantiate(gameObject, base.transform);
			gameObject.name = "KnowleageWindow";
		}
	}
}
