/*
 * Runs a drag-to-target step of a chemistry scene. Init records the item's start pose and makes
 * every collider under the target a trigger. While the item is dragged, overlapping an item whose
 * type equals TargetTriggerType sets HasFinish, and leaving it clears the flag again. HandleFinish
 * then raises events to play a named animation, toggles the configured objects at once and after
 * an optional delay, and hides both the target and this item. In keep-FX mode the model's
 * particles stay frozen while the item is active. When the animation starts, the model is handed
 * to an animated parent and the particle speed is restored.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class CKChemistryDragBaseItem : CKChemistryBaseItem
{
	[Header("道具模型 ---（必填）")]
	public GameObject m_ItemModel;

	[Header("目标道具 ---（必填）")]
	public CKChemistryBaseItem m_TargetItem;

	[Header("拖动完成的动画 ---（必填）")]
	public string m_PlayAnimName;

	[Header("动画开始控制隐藏的物体")]
	public GameObject[] m_AnimationStartControlHide;

	[Header("动画开始控制显示的物体")]
	public GameObject[] m_AnimationStartControlActivate;

	[Header("是否动画完成自动进入下一阶段")]
	public bool m_IsAnimFinishAutoNextStep = true;

	[Header("激活点击道具的关盖状态类型，自动进入下一阶段 为 false")]
	public eChemistryItemType m_ActiveClickItemState = eChemistryItemType.None;

	[Header("是否调整开始拖动位置")]
	[Header("-----开始拖动的调整设置-----")]
	public bool m_IsAdjustStartPos;

	[Header("调整开始拖动位置")]
	public Vector3 m_StartMovePos;

	[Header("是否调整开始拖动旋转")]
	public bool m_IsAdjustStartRot;

	[Header("调整开始拖动旋转")]
	public Vector3 m_StartQue;

	[Header("动画开始,延迟显示隐藏物体的时间，大于0生效")]
	[Header("-----动画延迟显示隐藏物体-----")]
	public float m_AnimationStartDelayControlTime;

	[Header("动画开始,延迟控制隐藏的物体")]
	public GameObject[] m_AnimationStartDelayControlHide;

	[Header("动画开始,延迟控制显示的物体")]
	public GameObject[] m_AnimationStartDelayControlActivate;

	[Header("特写镜头的ID")]
	[Header("-----特写镜头的设置-----")]
	public int m_FeatureCameraID = -1;

	[Header("是否单体保持特效（单体为动画里的物体）")]
	public bool m_IsItemKeepFX;

	[Header("动画里道具的父物体")]
	public Transform m_ItemParentTrans;

	[Header("单体特效恢复速度的时间")]
	public float m_KeppFXResetSpeedTime;

	/// <summary>
	/// Particle systems frozen to simulationSpeed 0 by OnActive in keep-FX mode and set back to 1
	/// by ResetFXSpeedAtion.
	/// </summary>
	public ParticleSystem[] m_itemParticles;

	/// <summary>
	/// The recorded originPos and originQua are the pose EndMove tweens back to. Making target
	/// colliders triggers means overlaps raise OnTriggerEnter and OnTriggerExit instead of a
	/// physical collision.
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
		// Without keep-FX the model is parented to this item once, here. With keep-FX that
		// parenting is repeated in each OnActive, because ItemKeepFXReset moves the model away.
		if (!m_IsItemKeepFX)
		{
			if (m_ItemModel != null)
			{
				SetModelParent(m_ItemModel.transform, base.transform);
				originPos = base.transform.position;
				originQua = base.transform.rotation;
			}
			else
			{
				DebugHelper.LogWarning("没有道具模型: " + base.gameObject.name);
			}
		}
		else if (m_ItemModel != null)
		{
			originPos = base.transform.position;
			originQua = base.transform.rotation;
		}
		else
		{
			DebugHelper.LogWarning("没有道具模型: " + base.gameObject.name);
		}
	}

	/// <summary>
	/// Shows the target and re-enables the colliders that OnReset disabled, so the drop zone only
	/// works while this item is active. In keep-FX mode the model is snapped back onto this item
	/// and its particles are paused until HandleFinish.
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
		if (m_ItemModel != null)
		{
			m_ItemModel.SetActive(true);
			if (m_IsItemKeepFX)
			{
				m_ItemModel.transform.SetParent(base.transform);
				m_ItemModel.transform.localPosition = Vector3.zero;
				m_ItemModel.transform.localEulerAngles = Vector3.zero;
				for (int j = 0; j < m_itemParticles.Length; j++)
				{
					ParticleSystem.MainModule main = m_itemParticles[j].main;
					main.simulationSpeed = 0f;
				}
			}
		}
	}

	/// <summary>
	/// These optional overrides snap to a fixed world pose after base.StartMove. m_StartQue holds
	/// Euler angles in degrees.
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
			cachedTransform.rotation = Quaternion.Euler(m_StartQue.x, m_StartQue.y, m_StartQue.z);
		}
	}

	/// <summary>
	/// After a reset the target is hidden and has no enabled colliders, so no overlap can finish
	/// the item until OnActive runs. ItemKeepFXReset(0) restores particle speed immediately instead
	/// of through the delay event.
	/// </summary>
	public override void OnReset()
	{
		base.OnReset();
		if (m_TargetItem != null)
		{
			m_TargetItem.gameObject.SetActive(false);
			Collider[] componentsInChildren = m_TargetItem.GetComponentsInChildren<Collider>(true);
			foreach (Collider collider in componentsInChildren)
			{
				collider.enabled = false;
			}
			if (m_IsItemKeepFX)
			{
				ItemKeepFXReset(0f);
			}
		}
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
	/// Does nothing but log an error when m_PlayAnimName is empty. The animation event receives
	/// m_IsAnimFinishAutoNextStep as its bool. Its callback runs the finish toggles, and when
	/// auto-advance is off it first raises the close-state event. The target and this item are
	/// deactivated last, after every event has been raised.
	/// </summary>
	public override void HandleFinish()
	{
		base.HandleFinish();
		if (!string.IsNullOrEmpty(m_PlayAnimName))
		{
			// The default of -1 means no feature camera. The ID is sent as a string.
			if (m_FeatureCameraID > -1)
			{
				Singleton<EventMgr>.GetInst().EventTrigger(EventID.TP_Chemistry_FeatureCamera, m_FeatureCameraID.ToString());
			}
			AnimationStartActiveObj();
			if (m_IsItemKeepFX)
			{
				ItemKeepFXReset(m_KeppFXResetSpeedTime);
			}
			if (m_IsAnimFinishAutoNextStep)
			{
				Singleton<EventMgr>.GetInst().EventTrigger<string, bool, Action>(EventID.TP_Chemistry_Model_PlayAnimation, m_PlayAnimName, true, delegate
				{
					AnimationFinishActiveObj();
				});
			}
			else
			{
				Singleton<EventMgr>.GetInst().EventTrigger<string, bool, Action>(EventID.TP_Chemistry_Model_PlayAnimation, m_PlayAnimName, false, delegate
				{
					ActiveClickItemCloseState();
				});
			}
			if (m_FinishLabelInfo.m_IsShow && !string.IsNullOrEmpty(m_FinishLabelInfo.m_Label))
			{
				Singleton<EventMgr>.GetInst().EventTrigger(EventID.TP_Chemistry_Item_ShowFinishLabel, true, m_FinishLabelInfo);
			}
			// A delay of zero or less skips the delayed toggle lists entirely.
			if (m_AnimationStartDelayControlTime > 0f)
			{
				Singleton<EventMgr>.GetInst().EventTrigger<float, Action>(EventID.TP_Chemistry_DelayAction, m_AnimationStartDelayControlTime, StartAnimDelayAction);
			}
			if (m_TargetItem != null)
			{
				m_TargetItem.gameObject.SetActive(false);
			}
			cachedGameObject.SetActive(false);
		}
		else
		{
			DebugHelper.LogError("拖动道具1 : " + base.gameObject.name + " 的拖动完成的动画为空");
		}
	}

	/// <summary>
	/// FindItem resolves the item from the other collider's object. A non-matching type leaves
	/// HasFinish and CanHandler unchanged.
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
	/// Does not call base.EndMove. It always tweens position and rotation back to the pose recorded
	/// in Init, each over 1 second.
	/// </summary>
	public override void EndMove()
	{
		cachedTransform.DOMove(originPos, 1f);
		cachedTransform.DORotateQuaternion(originQua, 1f);
	}

	/// <summary>
	/// Sends m_ActiveClickItemState through the close-state event, then runs the same finish
	/// toggles as the auto-advance path.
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
	/// Hides first and then shows, so an object listed in both arrays ends up active. Null entries
	/// are logged and skipped.
	/// </summary>
	private void AnimationStartActiveObj()
	{
		if (m_AnimationStartControlHide.Length != 0 || m_AnimationStartControlActivate.Length != 0)
		{
			for (int i = 0; i < m_AnimationStartControlHide.Length; i++)
			{
				if (m_AnimationStartControlHide[i] != null)
				{
					m_AnimationStartControlHide[i].SetActive(false);
				}
				else
				{
					DebugHelper.LogWarning("动画开始控制隐藏的物体为空：" + base.gameObject.name);
				}
			}
			for (int j = 0; j < m_AnimationStartControlActivate.Length; j++)
			{
				if (m_AnimationStartControlActivate[j] != null)
				{
					m_AnimationStartControlActivate[j].SetActive(true);
				}
				else
				{
					DebugHelper.LogWarning("动画开始控制显示的物体为空：" + base.gameObject.name);
				}
			}
		}
	}

	/// <summary>
	/// Runs through TP_Chemistry_DelayAction m_AnimationStartDelayControlTime seconds after
	/// HandleFinish, using the same hide-then-show order.
	/// </summary>
	private void StartAnimDelayAction()
	{
		if (m_AnimationStartDelayControlHide.Length != 0 || m_AnimationStartDelayControlActivate.Length != 0)
		{
			for (int i = 0; i < m_AnimationStartDelayControlHide.Length; i++)
			{
				if (m_AnimationStartDelayControlHide[i] != null)
				{
					m_AnimationStartDelayControlHide[i].SetActive(false);
				}
				else
				{
					DebugHelper.LogWarning("动画开始延迟控制隐藏的物体为空：" + base.gameObject.name);
				}
			}
			for (int j = 0; j < m_AnimationStartDelayControlActivate.Length; j++)
			{
				if (m_AnimationStartDelayControlActivate[j] != null)
				{
					m_AnimationStartDelayControlActivate[j].SetActive(true);
				}
				else
				{
					DebugHelper.LogWarning("动画开始延迟控制显示的物体为空：" + base.gameObject.name);
				}
			}
		}
	}

	/// <summary>
	/// Reparents the model under m_ItemParentTrans at zero local offset and rotation, so it follows
	/// the animated parent. With time 0.5, the particles stay frozen for 0.5 seconds after the
	/// handover before ResetFXSpeedAtion runs.
	/// </summary>
	protected void ItemKeepFXReset(float time)
	{
		m_ItemModel.transform.SetParent(m_ItemParentTrans);
		m_ItemModel.transform.localPosition = Vector3.zero;
		m_ItemModel.transform.localEulerAngles = Vector3.zero;
		if (time > 0f)
		{
			Singleton<EventMgr>.GetInst().EventTrigger<float, Action>(EventID.TP_Chemistry_DelayAction, time, ResetFXSpeedAtion);
		}
		else
		{
			ResetFXSpeedAtion();
		}
	}

	/// <summary>
	/// A simulationSpeed of 1 is normal playback speed.
	/// </summary>
	protected void ResetFXSpeedAtion()
	{
		for (int i = 0; i < m_itemParticles.Length; i++)
		{
			ParticleSystem.MainModule main = m_itemParticles[i].main;
			main.simulationSpeed = 1f;
		}
	}
}
