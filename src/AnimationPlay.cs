/*
 * Plays every clip on the attached Animation in order, then reveals two optional objects and hides
 * its own object. Init must run first: it snapshots the clip state names into list and starts
 * PlayAnima, which crossfades each clip and waits its full length before moving on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XLua;

[LuaCallCSharp(GenFlag.No)]
public class AnimationPlay : MonoBehaviour
{
	private Animation ani;

	private List<string> list;

	[SerializeField]
	private GameObject game_UIMsg;

	[SerializeField]
	private GameObject game_OBJMsg;

	public void Init()
	{
		ani = GetComponent<Animation>();
		list = new List<string>();
		foreach (AnimationState item in ani)
		{
			list.Add(item.name);
		}
		StartCoroutine(PlayAnima());
	}

	private IEnumerator PlayAnima()
	{
		foreach (string item in list)
		{
			ani.CrossFade(item);
			yield return new WaitForSeconds(ani.GetClip(item).length);
			// Once the last clip has finished, both reveal methods run, so each linked object
			// appears only after the whole sequence.
			if (item.CompareTo(list[list.Count - 1]) == 0)
			{
				ShowUI();
				// ShowUI has already deactivated this object, but ShowGameObject still runs
				// because it is called in the same step.
				ShowGameObject();
			}
		}
	}

	private void ShowUI()
	{
		if (game_UIMsg != null)
		{
			game_UIMsg.SetActive(value: true);
		}
		if (base.gameObject.activeSelf)
		{
			base.gameObject.SetActive(value: false);
		}
	}

	public void ShowGameObject()
	{
		if (game_OBJMsg != null)
		{
			game_OBJMsg.SetActive(value: true);
		}
		if (base.gameObject.activeSelf)
		{
			base.gameObject.SetActive(value: false);
		}
	}
}
