/*
 * Acts as a drop slot for AnswerDrop elements and passes drag events on to optional callbacks.
 * OnRelease accepts a drop only when its dropName equals hookName. With autoRecive set, it also
 * makes the element its child. The other callbacks report when a drag passes in or out, and when
 * an element leaves this slot for another one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using XLua;

[LuaCallCSharp(GenFlag.No)]
public class AnswerHook : MonoBehaviour {
	public string hookName;

	public bool autoRecive;

	public Action<AnswerDrop, AnswerHook> dragInView;

	public Action<AnswerDrop, AnswerHook> dragOutView;

	public Action<AnswerDrop, AnswerHook> releaseInView;

	public Action<AnswerDrop, AnswerHook> pushOutView;

	public void Clean() {
	}

	public AnswerDrop[] GetContentList() {
		// Includes AnswerDrop components on this object and on all its active descendants.
		return this.GetComponentsInChildren<AnswerDrop>();
	}

	public bool AddAnswer(AnswerDrop answerDrop) {
		answerDrop.transform.SetParent(this.transform);
		// The layout is rebuilt at once so a layout group places the new child in the same frame.
		LayoutRebuilder.ForceRebuildLayoutImmediate(this.GetComponent<RectTransform>());
		return false;
	}

	public bool RemoveAnswer(string s) {
		return false;
	}
	public bool RemoveAnswer(AnswerDrop answer) {
		return false;
	}


	public void OnDragIn(AnswerDrop answer) {
		if (dragInView != null) {
			dragInView(answer, this);
		}
	}

	public void OnDragOut(AnswerDrop answer) {
		if (dragOutView != null) {
			dragOutView(answer, this);
		}
	}

	public void OnRelease(AnswerDrop answer) {
		// A name mismatch ignores the drop completely, so no reparenting happens and releaseInView
		// does not fire.
		if (answer.dropName.Equals(hookName)) {
			if (autoRecive) {
				AddAnswer(answer);
			}

			if (releaseInView != null) {
				releaseInView(answer, this);
			}
		}
	}

	public void OnPushOut(AnswerDrop answer) {
		if (pushOutView != null) {
			pushOutView(answer, this);
		}
	}
}
