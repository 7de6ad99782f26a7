/*
 * Drives a draggable piece that fills a slot with copies. On release, the piece snaps back to
 * initPos. If it is touching a named slot collider (isAdsorb), scienceModelManager creates a copy.
 * The book and brick modes go through AScienceModelMethod, which positions copies by Count and
 * finishes when the manager reports full length. The blackboard modes go through
 * BScienceModelMethod, which finishes at 16 or 11 models. AutoButton repeats placements
 * automatically. On completion the piece is hidden, and after three seconds HideModel advances the
 * manager.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DropModel : CommonModelDrag
{
	public bool isAdsorb;

	private int Count;

	public BScienceModelManager scienceModelManager;

	public GameObject img_Table;

	private Vector3 initPos;

	public Button AutoButton;

	public Transform m_TransSlot;

	public Button m_Next;

	protected override void Start()
	{
		base.Start();
		if (m_Next != null)
		{
			m_Next.onClick.AddListener(delegate
			{
				m_Next.gameObject.SetActive(value: false);
				img_Table.SetActive(value: false);
			});
		}
		// The start position is captured once; every release and auto step returns the piece here.
		initPos = base.gameObject.transform.localPosition;
		if (scienceModelManager.m_eScienceObjSlotTyoe == eScienceObjSlotTyoe.eBrick)
		{
			scienceModelManager.m_audioSource[2].Play();
		}
		if (AutoButton != null)
		{
			AutoButton.onClick.AddListener(delegate
			{
				scienceModelManager.ShowIndexGameObject();
				if (base.gameObject.activeInHierarchy)
				{
					AutoButton.gameObject.SetActive(value: false);
					// The auto loop runs only while this object is active, because a coroutine
					// cannot start on an inactive object.
					StartCoroutine(AutoGeneratrObject());
				}
			});
		}
	}

	private IEnumerator AutoGeneratrObject()
	{
		// The loop is do-while, so at least one placement happens even if the length is already
		// reached.
		do
		{
			// The short tween only shows the piece moving toward the slot, and its completion puts
			// the piece back at initPos.
			base.transform.DOMoveX(m_TransSlot.position.x, 0.1f).OnComplete(delegate
			{
				base.gameObject.transform.localPosition = initPos;
			});
			// isAdsorb is forced true so each automatic step counts as a placement without relying
			// on trigger contact.
			isAdsorb = true;
			AScienceModelMethod();
			yield return new WaitForSeconds(0.3f);
		}
		while (!scienceModelManager.IsAttainLenght());
		isAdsorb = true;
	}

	private void Update()
	{
		if (Input.GetMouseButtonUp(0) && isAtGameOnMouse)
		{
			isAtGameOnMouse = false;
			// Book and brick use the counted copy path, and every other mode uses the blackboard
			// path.
			if (scienceModelManager != null && (scienceModelManager.m_eScienceObjSlotTyoe == eScienceObjSlotTyoe.eBook || scienceModelManager.m_eScienceObjSlotTyoe == eScienceObjSlotTyoe.eBrick))
			{
				AScienceModelMethod();
			}
			else
			{
				BScienceModelMethod();
			}
		}
		// These rotations are reapplied every frame, so the piece stays upright or turned for the
		// blackboard mode currently set.
		if (scienceModelManager.m_eScienceObjSlotTyoe == eScienceObjSlotTyoe.eBlackBoardHeight)
		{
			base.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
		}
		else if (scienceModelManager.m_eScienceObjSlotTyoe == eScienceObjSlotTyoe.eBlackBoard)
		{
			base.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
		}
	}

	public void BScienceModelMethod()
	{
		base.gameObject.transform.localPosition = initPos;
		// The target position is read by the piece's name before the contact check, so it is
		// fetched even when nothing is placed.
		Vector3 pos = scienceModelManager.GetPos(base.gameObject.name);
		if (!isAdsorb)
		{
			return;
		}
		if (scienceModelManager.m_eScienceObjSlotTyoe == eScienceObjSlotTyoe.eBlackBoard)
		{
			scienceModelManager.CreateModel(base.gameObject.name, pos, Quaternion.Euler(new Vector3(0f, 0f, 0f)));
			// The 17th model is removed right after it is created, so the total stays at 16;
			// exactly 16 triggers completion.
			if (scienceModelManager.GetModelNumber() > 16)
			{
				base.gameObject.transform.localPosition = initPos;
				scienceModelManager.DestroyEndChild();
			}
			else if (scienceModelManager.GetModelNumber() == 16)
			{
				scienceModelManager.AudioDragSuccess();
				CompletionStatusScience();
			}
			else
			{
				scienceModelManager.AudioDragSuccess();
			}
		}
		else if (scienceModelManager.m_eScienceObjSlotTyoe == eScienceObjSlotTyoe.eBlackBoardHeight)
		{
			scienceModelManager.CreateModel(base.gameObject.name, pos, Quaternion.Euler(new Vector3(0f, 0f, 90f)));
			// The height variant works the same way with a limit of 11.
			if (scienceModelManager.GetModelNumber() > 11)
			{
				scienceModelManager.DestroyEndChild();
			}
			else if (scienceModelManager.GetModelNumber() == 11)
			{
				scienceModelManager.AudioDragSuccess();
				CompletionStatusScience();
			}
			else
			{
				scienceModelManager.AudioDragSuccess();
			}
		}
	}

	public void CompletionStatusScience()
	{
		VLog.LogError("到达了长度");
		// Clearing isAdsorb means the next release places nothing unless trigger contact sets it
		// again.
		isAdsorb = false;
		base.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
		m_Next.gameObject.SetActive(value: true);
		img_Table.SetActive(value: true);
	}

	public void AScienceModelMethod()
	{
		base.gameObject.transform.localPosition = initPos;
		if (scienceModelManager.m_eScienceObjSlotTyoe == eScienceObjSlotTyoe.eBook)
		{
			base.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
		}
		// Count, the number of copies placed so far in this round, is passed so the manager can
		// position the next copy.
		Vector3 slotVector = scienceModelManager.GetSlotVector(base.gameObject.name, Count);
		if (isAdsorb)
		{
			scienceModelManager.Init(base.gameObject);
			scienceModelManager.AudioDragSuccess();
			VLog.LogError("吸附");
			if (scienceModelManager.m_eScienceObjSlotTyoe == eScienceObjSlotTyoe.eBrick)
			{
				scienceModelManager.CreateCopyModel(base.gameObject.name, slotVector, Quaternion.Euler(new Vector3(90f, 90f, 0f)));
			}
			else if (scienceModelManager.m_eScienceObjSlotTyoe == eScienceObjSlotTyoe.eBook)
			{
				scienceModelManager.CreateCopyModel(base.gameObject.name, slotVector, Quaternion.Euler(new Vector3(0f, 0f, 0f)));
			}
			// Count advances only after a copy was actually created.
			Count++;
			if (scienceModelManager.IsAttainLenght())
			{
				AutoButton.interactable = true;
				AutoButton.gameObject.SetActive(value: false);
				StopCoroutine(AutoGeneratrObject());
				CompletionStatus();
			}
		}
		else if (!isAdsorb)
		{
			base.gameObject.transform.localPosition = initPos;
			VLog.LogError("没有吸附");
		}
	}

	private void OnTriggerStay(Collider other)
	{
		// Only these four collider names count as a slot. With several overlaps, the last one
		// reported in the step decides isAdsorb.
		if (other.gameObject.name.Equals("Slot") || other.gameObject.name.Equals("Book") || other.gameObject.name.Equals("SoltWidth") || other.gameObject.name.Equals("SoltHeight"))
		{
			isAdsorb = true;
		}
		else
		{
			isAdsorb = false;
		}
	}

	private void OnTriggerExit(Collider other)
	{
		// Leaving any collider clears contact, even if another slot is still overlapping.
		isAdsorb = false;
	}

	private void CompletionStatus()
	{
		isAdsorb = false;
		// Count is reset so the next round starts positioning copies from zero.
		Count = 0;
		VLog.LogError("到达了长度");
		// Deactivating the piece also stops any running auto coroutine on it.
		base.gameObject.SetActive(value: false);
		scienceModelManager.CloseImageRay();
		scienceModelManager.chickUIMsg_CanvasGroup.alpha = 0f;
		base.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
		// HideModel runs by name after three seconds, so renaming it would break this call.
		Invoke("HideModel", 3f);
		img_Table.SetActive(value: true);
	}

	public void HideModel()
	{
		if (scienceModelManager.chickUIMsg_CanvasGroup != null)
		{
			scienceModelManager.chickUIMsg_CanvasGroup.alpha = 1f;
		}
		if (AutoButton != null)
		{
			// The button is shown first so that the callback passed to Next can hide it again.
			AutoButton.gameObject.SetActive(value: true);
		}
		scienceModelManager.Next(scienceModelManager.m_eScienceObjSlotTyoe, delegate
		{
			if (AutoButton != null)
			{
				AutoButton.gameObject.SetActive(value: false);
			}
		});
		scienceModelManager.ShowSlot();
	}
}
