/*
 * Reports whether an object with a matching target id is touching this object. Start makes sure
 * there is a collider and a kinematic, gravity-free Rigidbody so trigger callbacks fire. Init
 * supplies the id and the callback. Enter reports true only for a matching target, and exit
 * reports false.
 */
using System;
using UnityEngine;

public class CKModelTrigger : MonoBehaviour
{
	private Action<bool> triggerAction;

	private CKModelInfo info;

	private BoxCollider m_collider;

	private void Start()
	{
		m_collider = GetComponent<BoxCollider>();
		// Only a collider added here is made a trigger; an existing BoxCollider keeps its own
		// isTrigger setting.
		if (m_collider == null)
		{
			m_collider = base.gameObject.AddComponent<BoxCollider>();
			m_collider.isTrigger = true;
		}
		if (GetComponent<Rigidbody>() == null)
		{
			Rigidbody rigidbody = base.gameObject.AddComponent<Rigidbody>();
			rigidbody.useGravity = false;
			rigidbody.isKinematic = true;
		}
	}

	public void Init(CKModelInfo info_, Action<bool> action_)
	{
		info = info_;
		triggerAction = action_;
	}

	/// <summary>
	/// This has no effect if called before Start, because m_collider is still null then.
	/// </summary>
	public void SetBoxActive(bool isActive)
	{
		if (m_collider != null)
		{
			m_collider.enabled = isActive;
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		CKModelTartgetSquare componentInParent = other.gameObject.GetComponentInParent<CKModelTartgetSquare>();
		// Init must have run before a target enters, because info.m_id is read here.
		if (componentInParent != null && componentInParent.GetId == info.m_id)
		{
			triggerAction?.Invoke(true);
		}
	}

	private void OnTriggerExit(Collider other)
	{
		// Leaving any collider reports false, whether or not it was the matching target.
		triggerAction?.Invoke(false);
	}

	private void OnDestroy()
	{
		info = null;
		triggerAction = null;
	}
}
