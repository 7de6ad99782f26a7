/*
 * Runs a two-phase step: drag the item onto a target, then click it. InteractType starts as eDrag.
 * A matching trigger overlap sets HasFinish, and HandleFinish plays the drag animation while
 * hiding the renderers and colliders. That animation's callback, ChangeClickState, switches to
 * eClick, moves the item to a fixed click pose and turns its colliders back on. A StartClick
 * followed by EndClick then plays the click animation, raises the finish events and deactivates
 * the item. The hasStartClick flag pairs the two click calls, and the renderer arrays cached in
 * Init let visibility change without deactivating the object.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class CKChemistryDragFnishClickBaseItem : CKChemistryBaseItem
{
	[Header("拖动完成的动画 ---（必填）")]
	public string m_PlayAnimName;

	[Header("拖动动画开始控制隐藏的物体")]
	public GameObject[] m_DragAnimStartControlHide;

	[Header("拖动动画开始控制显示的物体")]
	public GameObject[] m_DragAnimStartControlActivate;

	[Header("拖动动画结束控制隐藏的物体")]
	public GameObject[] m_DragAnimEndControlHide;

	[Header("拖动动画结束控制显示的物体")]
	public GameObject[] m_DragAnimEndControlActivate;

	[Header("拖动结束，点击的动画 ---（必填）")]
	public string m_ClickAnimName;

	[Header("是否点击动画完成自动进入下一阶段")]
	public bool m_IsClickAnimFinishAutoNextStep = true;

	[Header("激活点击道具的关盖状态类型，自动进入下一阶段 为 false")]
	public eChemistryItemType m_ActiveClickItemState = eChemistryItemType.None;

	[Header("点击动画开始控制隐藏的物体")]
	public GameObject[] m_ClickAnimStartControlHide;

	[Header("点击动画开始控制显示的物体")]
	public GameObject[] m_ClickAnimStartControlActivate;

	[Header("拖动结束，设置点击位置 ---（必填）")]
	public Vector3 m_ClickPos;

	[Header("拖动结束，设置点击旋转 ---（必填）")]
	public Vector3 m_ClickRot;

	[Header("道具模型 ---（必填）")]
	public GameObject m_ItemModel;

	[Header("目标道具 ---（必填）")]
	public CKChemistryBaseItem m_TargetItem;

	[Header("是否调整开始拖动位置")]
	[Header("-----开始拖动的调整设置-----")]
	public bool m_IsAdjustStartPos;

	[Header("调整开始拖动位置")]
	public Vector3 m_StartMovePos;

	[Header("是否调整开始拖动旋转")]
	public bool m_IsAdjustStartRot;

	[Header("调整开始拖动旋转")]
	public Vector3 m_StartQue;

	[Header("拖动结束特写镜头的ID")]
	[Header("-----特写镜头的设置-----")]
	public int m_FeatureCameraID1 = -1;

	[Header("点击特写镜头的ID")]
	public int m_FeatureCameraID2 = -1;

	[Header("拖动动画开始，延迟显示隐藏物体的时间，大于0生效")]
	[Header("-----动画延迟显示隐藏的物体-----")]
	public float m_DragAnimStartDelayControlTime;

	[Header("拖动动画开始,延迟控制隐藏的物体")]
	public GameObject[] m_DragAnimStartDelayControlHide;

	[Header("拖动动画开始,延迟控制显示的物体")]
	public GameObject[] m_DragAnimStartDelayControlActivate;

	[Header("点击动画开始，延迟显示隐藏物体的时间，大于0生效")]
	public float m_ClickAnimStartDelayControlTime;

	[Header("点击动画开始,延迟控制隐藏的物体")]
	public GameObject[] m_ClickAnimStartDelayControlHide;

	[Header("点击动画开始,延迟控制显示的物体")]
	public GameObject[] m_ClickAnimStartDelayControlActivate;

	/// <summary>
	/// Set by StartClick and cleared at the end of every EndClick, so EndClick only acts after a
	/// matching StartClick.
	/// </summary>
	protected bool hasStartClick;

	/// <summary>
	/// Cached once in Init, including renderers under the model's children. SetMeshShow only reads
	/// them when m_ItemModel is set, which is the case where Init filled them.
	/// </summary>
	protected MeshRenderer[] mRenders;

	protected SkinnedMeshRenderer[] skinnedMRenders;

	/// <summary>
	/// Works like the drag-only item's Init, except that it also caches the model's renderers.
	/// Without a model both caches stay null.
	/// </summary>
	protected override void Init()
	{
		base.Init();
		if (m_TargetItem != null)
		{
			Collider[] componentsInChildren = m_TargetItem.GetComponentsInChildren<Collider>(true);
			foreach (Collider collider in componentsInChildren)
			{
				collider.isTrigger = true;
			}
		}
		else
		{
			DebugHelper.LogWarning("没有目标道具: " + base.gameObject.name);
		}
		if (m_ItemModel != null)
		{
			SetModelParent(m_ItemModel.transform, base.transform);
			originPos = base.transform.position;
			originQua = base.transform.rotation;
			mRenders = m_ItemModel.GetComponentsInChildren<MeshRenderer>();
			skinnedMRenders = m_ItemModel.GetComponentsInChildren<SkinnedMeshRenderer>();
		}
		else
		{
			DebugHelper.LogWarning("没有道具模型: " + base.gameObject.name);
		}
	}

	/// <summary>
	/// Toggles renderer.enabled on every cached renderer. It changes what is drawn without changing
	/// any GameObject's active state.
	/// </summary>
	private void SetMeshShow(bool isShow)
	{
		if (m_ItemModel != null)
		{
			for (int i = 0; i < mRenders.Length; i++)
			{
				mRenders[i].enabled = isShow;
			}
			for (int j = 0; j < skinnedMRenders.Length; j++)
			{
				skinnedMRenders[j].enabled = isShow;
			}
		}
	}

	/// <summary>
	/// Returns the item to the drag phase and discards any half-finished click. It also re-shows
	/// the renderers that HandleFinish hid.
	/// </summary>
	public override void OnActive()
	{
		base.OnActive();
		if (m_TargetItem != null)
		{
			m_TargetItem.gameObject.SetActive(true);
			Collider[] componentsInChildren = m_TargetItem.GetComponentsInChildren<Collider>(true);
			foreach (Collider collider in componentsInChildren)
			{
				collider.enabled = true;
			}
		}
		SetMeshShow(true);
		InteractType = eInteractType.eDrag;
		hasStartClick = false;
	}

	/// <summary>
	/// Quaternion.Euler(m_StartQue) gives the same rotation as passing the x, y and z components
	/// separately.
	/// </summary>
	public override void StartMove()
	{
		base.StartMove();
		if (m_IsAdjustStartPos)
		{
			cachedTransform.position = m_StartMovePos;
		}
		if (m_IsAdjustStartRot)
		{
			cachedTransform.rotation = Quaternion.Euler(m_StartQue);
		}
	}

	/// <summary>
	/// Disables the target's colliders and hides it, then makes the meshes visible again.
	/// InteractType and hasStartClick are only reset in OnActive.
	/// </summary>
	public override void OnReset()
	{
		base.OnReset();
		if (m_TargetItem != null)
		{
			Collider[] componentsInChildren = m_TargetItem.GetComponentsInChildren<Collider>(true);
			foreach (Collider collider in componentsInChildren)
			{
				collider.enabled = false;
			}
			m_TargetItem.gameObject.SetActive(false);
		}
		SetMeshShow(true);
	}

	public override void DeActive()
	{
		base.DeActive();
		if (m_TargetItem != null)
		{
			m_TargetItem.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// In the click phase this returns right after base.HandleFinish, so the drag animation can
	/// only start from the drag phase. The animation is always requested with false, and
	/// ChangeClickState runs when it ends. This GameObject stays active, and only its meshes and
	/// colliders (through the inherited SetColliderShow) are switched off.
	/// </summary>
	public override void HandleFinish()
	{
		base.HandleFinish();
		if (InteractType == eInteractType.eClick)
		{
			return;
		}
		if (!string.IsNullOrEmpty(m_PlayAnimName))
		{
			if (m_FeatureCameraID1 > -1)
			{
				Singleton<EventMgr>.GetInst().EventTrigger(EventID.TP_Chemistry_FeatureCamera, m_FeatureCameraID1.ToString());
			}
			DragAnimStartActiveObj();
			Singleton<EventMgr>.GetInst().EventTrigger<string, bool, Action>(EventID.TP_Chemistry_Model_PlayAnimation, m_PlayAnimName, false, delegate
			{
				ChangeClickState();
			});
			// A delay of zero or less skips the delayed drag toggle lists.
			if (m_DragAnimStartDelayControlTime > 0f)
			{
				Singleton<EventMgr>.GetInst().EventTrigger<float, Action>(EventID.TP_Chemistry_DelayAction, m_DragAnimStartDelayControlTime, DragAnimStartDelayAction);
			}
			if (m_TargetItem != null)
			{
				m_TargetItem.gameObject.SetActive(false);
			}
			SetMeshShow(false);
			SetColliderShow(false);
		}
		else
		{
			DebugHelper.LogError("拖动道具2 : " + base.gameObject.name + " 的拖动完成的动画为空");
		}
	}

	/// <summary>
	/// FindItem resolves the item from the other collider's object. Only a match with
	/// TargetTriggerType sets or clears HasFinish. That flag is cleared again when the item
	/// switches to the click phase.
	/// </summary>
	public override void OnTriggerEnter(Collider other)
	{
		base.OnTriggerEnter(other);
		CKChemistryBaseItem cKChemistryBaseItem = CKChemistryBaseItem.FindItem<CKChemistryBaseItem>(other.gameObject);
		if (cKChemistryBaseItem != null && cKChemistryBaseItem.ItemType == TargetTriggerType)
		{
			HasFinish = true;
			CanHandler = false;
		}
	}

	public override void OnTriggerExit(Collider other)
	{
		base.OnTriggerExit(other);
		CKChemistryBaseItem cKChemistryBaseItem = CKChemistryBaseItem.FindItem<CKChemistryBaseItem>(other.gameObject);
		if (cKChemistryBaseItem != null && cKChemistryBaseItem.ItemType == TargetTriggerType)
		{
			HasFinish = false;
			CanHandler = true;
		}
	}

	/// <summary>
	/// Does not call base.EndMove. It always tweens back to the pose recorded in Init, each
	/// component over 1 second.
	/// </summary>
	public override void EndMove()
	{
		cachedTransform.DOMove(originPos, 1f);
		cachedTransform.DORotateQuaternion(originQua, 1f);
	}

	public override void StartClick()
	{
		base.StartClick();
		hasStartClick = true;
	}

	/// <summary>
	/// Acts only if StartClick came first and m_ClickAnimName is non-empty. It mirrors the
	/// drag-only HandleFinish, using camera ID 2, the click toggle lists and
	/// m_IsClickAnimFinishAutoNextStep. It then sets HasFinish and blocks handling before
	/// deactivating the item. An empty animation name only logs an error, and hasStartClick is
	/// cleared in both cases.
	/// </summary>
	public override void EndClick()
	{
		base.EndClick();
		if (hasStartClick)
		{
			if (!string.IsNullOrEmpty(m_ClickAnimName))
			{
				if (m_FeatureCameraID2 > -1)
				{
					Singleton<EventMgr>.GetInst().EventTrigger(EventID.TP_Chemistry_FeatureCamera, m_FeatureCameraID2.ToString());
				}
				ClickAnimStartActiveObj();
				if (m_IsClickAnimFinishAutoNextStep)
				{
					Singleton<EventMgr>.GetInst().EventTrigger<string, bool, Action>(EventID.TP_Chemistry_Model_PlayAnimation, m_ClickAnimName, true, delegate
					{
						AnimationFinishActiveObj();
					});
				}
				else
				{
					Singleton<EventMgr>.GetInst().EventTrigger<string, bool, Action>(EventID.TP_Chemistry_Model_PlayAnimation, m_ClickAnimName, false, delegate
					{
						ActiveClickItemCloseState();
					});
				}
				if (m_ClickAnimStartDelayControlTime > 0f)
				{
					Singleton<EventMgr>.GetInst().EventTrigger<float, Action>(EventID.TP_Chemistry_DelayAction, m_ClickAnimStartDelayControlTime, ClickAnimStartDelayAction);
				}
				if (m_FinishLabelInfo.m_IsShow && !string.IsNullOrEmpty(m_FinishLabelInfo.m_Label))
				{
					Singleton<EventMgr>.GetInst().EventTrigger(EventID.TP_Chemistry_Item_ShowFinishLabel, true, m_FinishLabelInfo);
				}
				CanHandler = false;
				HasFinish = true;
				cachedGameObject.SetActive(false);
			}
			else
			{
				DebugHelper.LogError("拖动道具2 : " + base.gameObject.name + " 拖动结束，点击的动画为空");
			}
		}
		hasStartClick = false;
	}

	/// <summary>
	/// Callback for the end of the drag animation. It clears the HasFinish that the trigger overlap
	/// set and re-enables handling, so the click can be processed. The world pose comes from
	/// m_ClickPos and the Euler angles in m_ClickRot. The renderers hidden in HandleFinish stay
	/// disabled here, and only the colliders and the drag-end lists change.
	/// </summary>
	public virtual void ChangeClickState()
	{
		InteractType = eInteractType.eClick;
		HasFinish = false;
		CanHandler = true;
		cachedTransform.position = m_ClickPos;
		cachedTransform.rotation = Quaternion.Euler(m_ClickRot);
		SetColliderShow(true);
		DragAnimEndActiveObj();
	}

	/// <summary>
	/// Used when click auto-advance is off. It sends m_ActiveClickItemState through the close-state
	/// event, then runs the finish toggles.
	/// </summary>
	public virtual void ActiveClickItemCloseState()
	{
		Singleton<EventMgr>.GetInst().EventTrigger(EventID.OnClickItemIsActivateCloseState, m_ActiveClickItemState);
		AnimationFinishActiveObj();
	}

	/// <summary>
	/// Calls the inherited ActivateGameObject only when either inherited finish list has entries.
	/// </summary>
	private void AnimationFinishActiveObj()
	{
		if (m_AnimationFinshControlHide.Length != 0 || m_AnimationFinshControlActivate.Length != 0)
		{
			ActivateGameObject();
		}
	}

	/// <summary>
	/// Hides first and then shows, so an object in both lists ends up active. Null entries are
	/// logged and skipped.
	/// </summary>
	private void DragAnimStartActiveObj()
	{
		if (m_DragAnimStartControlHide.Length != 0 || m_DragAnimStartControlActivate.Length != 0)
		{
			for (int i = 0; i < m_DragAnimStartControlHide.Length; i++)
			{
				if (m_DragAnimStartControlHide[i] != null)
				{
					m_DragAnimStartControlHide[i].SetActive(false);
				}
				else
				{
					DebugHelper.LogWarning("拖动动画开始控制隐藏的物体：" + base.gameObject.name);
				}
			}
			for (int j = 0; j < m_DragAnimStartControlActivate.Length; j++)
			{
				if (m_DragAnimStartControlActivate[j] != null)
				{
					m_DragAnimStartControlActivate[j].SetActive(true);
				}
				else
				{
					DebugHelper.LogWarning("拖动动画开始控制显示的物体：" + base.gameObject.name);
				}
			}
		}
	}

	/// <summary>
	/// Runs from ChangeClickState once the drag animation has finished, after the item has moved to
	/// its click pose.
	/// </summary>
	private void DragAnimEndActiveObj()
	{
		if (m_DragAnimEndControlHide.Length != 0 || m_DragAnimEndControlActivate.Length != 0)
		{
			for (int i = 0; i < m_DragAnimEndControlHide.Length; i++)
			{
				if (m_DragAnimEndControlHide[i] != null)
				{
					m_DragAnimEndControlHide[i].SetActive(false);
				}
				else
				{
					DebugHelper.LogWarning("拖动动画结束控制隐藏的物体为空：" + base.gameObject.name);
				}
			}
			for (int j = 0; j < m_DragAnimEndControlActivate.Length; j++)
			{
				if (m_DragAnimEndControlActivate[j] != null)
				{
					m_DragAnimEndControlActivate[j].SetActive(true);
				}
				else
				{
					DebugHelper.LogWarning("拖动动画结束控制显示的物体为空：" + base.gameObject.name);
				}
			}
		}
	}

	/// <summary>
	/// Runs from EndClick before the click animation event is raised.
	/// </summary>
	private void ClickAnimStartActiveObj()
	{
		if (m_ClickAnimStartControlHide.Length != 0 || m_ClickAnimStartControlActivate.Length != 0)
		{
			for (int i = 0; i < m_ClickAnimStartControlHide.Length; i++)
			{
				if (m_ClickAnimStartControlHide[i] != null)
				{
					m_ClickAnimStartControlHide[i].SetActive(false);
				}
				else
				{
					DebugHelper.LogWarning("点击动画开始控制隐藏的物体为空：" + base.gameObject.name);
				}
			}
			for (int j = 0; j < m_ClickAnimStartControlActivate.Length; j++)
			{
				if (m_ClickAnimStartControlActivate[j] != null)
				{
					m_ClickAnimStartControlActivate[j].SetActive(true);
				}
				else
				{
					DebugHelper.LogWarning("点击动画开始控制显示的物体为空：" + base.gameObject.name);
				}
			}
		}
	}

	/// <summary>
	/// Runs through TP_Chemistry_DelayAction m_DragAnimStartDelayControlTime seconds after
	/// HandleFinish, with hide-then-show order.
	/// </summary>
	private void DragAnimStartDelayAction()
	{
		if (m_DragAnimStartDelayControlHide.Length != 0 || m_DragAnimStartDelayControlActivate.Length != 0)
		{
			for (int i = 0; i < m_DragAnimStartDelayControlHide.Length; i++)
			{
				if (m_DragAnimStartDelayControlHide[i] != null)
				{
					m_DragAnimStartDelayControlHide[i].SetActive(false);
				}
				else
				{
					DebugHelper.LogWarning("动画开始延迟控制隐藏的物体为空：" + base.gameObject.name);
				}
			}
			for (int j = 0; j < m_DragAnimStartDelayControlActivate.Length; j++)
			{
				if (m_DragAnimStartDelayControlActivate[j] != null)
				{
					m_DragAnimStartDelayControlActivate[j].SetActive(true);
				}
				else
				{
					DebugHelper.LogWarning("动画开始延迟控制显示的物体为空：" + base.gameObject.name);
				}
			}
		}
	}

	/// <summary>
	/// Runs through TP_Chemistry_DelayAction m_ClickAnimStartDelayControlTime seconds after a
	/// successful EndClick.
	/// </summary>
	private void ClickAnimStartDelayAction()
	{
		if (m_ClickAnimStartDelayControlHide.Length != 0 || m_ClickAnimStartDelayControlActivate.Length != 0)
		{
			for (int i = 0; i < m_ClickAnimStartDelayControlHide.Length; i++)
			{
				if (m_ClickAnimStartDelayControlHide[i] != null)
				{
					m_ClickAnimStartDelayControlHide[i].SetActive(false);
				}
				else
				{
					DebugHelper.LogWarning("动画开始延迟控制隐藏的物体为空：" + base.gameObject.name);
				}
			}
			for (int j = 0; j < m_ClickAnimStartDelayControlActivate.Length; j++)
			{
				if (m_ClickAnimStartDelayControlActivate[j] != null)
				{
					m_ClickAnimStartDelayControlActivate[j].SetActive(true);
				}
				else
				{
					DebugHelper.LogWarning("动画开始延迟控制显示的物体为空：" + base.gameObject.name);
				}
			}
		}
	}

	/// <summary>
	/// Drops the cached renderer arrays after the base cleanup.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();
		mRenders = null;
		skinnedMRenders = null;
	}
}
