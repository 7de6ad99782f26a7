/*
 * Makes a UI element draggable onto AnswerHook slots. OnBeginDrag records the start position and
 * turns off the element's own raycast target. OnDrag moves the element under the pointer and tells
 * hooks when it passes over them. OnEndDrag raycasts the canvas: a hit hook receives the drop and
 * dragSuccess fires, while a miss snaps the element back and dragFail fires.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using XLua;

[LuaCallCSharp(GenFlag.No)]
public class AnswerDrop : MonoBehaviour, IBeginDragHandler, IPointerDownHandler, IDragHandler, IEndDragHandler {
    public string dropName;
    public Action<AnswerDrop> dragBegin;
    public Action<AnswerDrop> dragFail;
    public Action<AnswerDrop, AnswerHook> dragSuccess;
    private AnswerHook answerHook;
    private RectTransform rectTransfrom;
    private Image imgRect;
    private AnswerHook oldDragHook;
    private Vector2 oldAnchoredPosition;
    private Canvas canvas;

    private void Awake() {
        this.rectTransfrom = this.GetComponent<RectTransform>();
        imgRect = this.GetComponent<Image>();
    }

    public string GetAnswerString() {
        return null;
    }

    public void OnPointerDown(PointerEventData eventData) {
    }

    public void OnBeginDrag(PointerEventData eventData) {
        this.oldDragHook = null;
        this.oldAnchoredPosition = this.rectTransfrom.anchoredPosition;
        // Without this, the pointer raycast would hit the dragged image itself and no hook
        // underneath could be detected.
        this.imgRect.raycastTarget = false;
        if (dragBegin == null)
            return;
        dragBegin(this);
    }

    public void OnDrag(PointerEventData eventData) {
        var cs = GetComponentsInParent<Canvas>(true)[0];
        var pRect = transform.parent.GetComponent<RectTransform>();
        Vector2 pos = new Vector2();
        var status = RectTransformUtility.ScreenPointToLocalPointInRectangle(pRect, eventData.position, cs.worldCamera, out pos);
        // Converts the pointer's point, local to the parent and measured from its pivot, into an
        // anchoredPosition measured from the element's anchor centre. For a parent 200 wide with
        // pivot 0.5, a local x of 30 gives 30 with centred anchors, but 130 with both anchors at
        // 0.
        var anchorXOffset = (this.rectTransfrom.anchorMin.x + (this.rectTransfrom.anchorMax.x - this.rectTransfrom.anchorMin.x) * 0.5f) * pRect.rect.width;
        var x1 = pos.x + pRect.rect.width * pRect.pivot.x - anchorXOffset;
        var anchorYOffset = (this.rectTransfrom.anchorMin.y + (this.rectTransfrom.anchorMax.y - this.rectTransfrom.anchorMin.y) * 0.5f) * pRect.rect.height;
        var y1 = pos.y + pRect.rect.height * pRect.pivot.y - anchorYOffset;
        this.rectTransfrom.anchoredPosition = new Vector2(x1, y1);

        var go = eventData.pointerCurrentRaycast.gameObject;
        if (go != null) {
            AnswerHook hook = null;
            if ((hook = go.GetComponent<AnswerHook>()) != null) {
                //检测拖动过程中，是否滑过answerhook
                if (oldDragHook == hook) {
                    return;
                } else {
                    if (oldDragHook != null) {
                        oldDragHook.OnDragOut(this);
                    }

                    oldDragHook = hook;
                    hook.OnDragIn(this);
                }
            }
        }
    }

    public void OnEndDrag(PointerEventData eventData) {
        try {
            //使用射线检测，判断拖动答案是否已经进入回答框
            AnswerHook hook = null;
            List<RaycastResult> hitResult = new List<RaycastResult>();
            canvas = rectTransfrom.GetComponentInParent<Canvas>();
            GraphicRaycaster rayCaster = canvas.GetComponent<GraphicRaycaster>();
            // The first result that carries an AnswerHook is the one used.
            rayCaster.Raycast(eventData, hitResult);
            foreach (RaycastResult cur in hitResult) {
                Debug.Log(cur.gameObject);
                hook = cur.gameObject.GetComponent<AnswerHook>();
                if (hook != null)
                    break;
            }

            //从工具栏拉出来的拖拽物，命中回答框
            if (hook) {
                // When the element already sits inside a hook, that hook is told it is losing the
                // element before the new hook takes it.
                var pHook = transform.parent.GetComponent<AnswerHook>();
                if (pHook != null) {
                    pHook.OnPushOut(this);
                }
                // The current spot becomes the return point, so a later failed drag snaps back
                // here and not to the original toolbar place.
                this.oldAnchoredPosition = this.rectTransfrom.anchoredPosition;
                //回答框接受拖拽物
                hook.OnRelease(this);
                // dragSuccess fires for any hook that is hit, even when OnRelease turns the drop
                // down because the names differ.
                if (dragSuccess != null)
                    dragSuccess(this, hook);
            }
            //拖拽物直接返回工具栏
            else {
                // On a miss, the element returns to where this drag began.
                this.rectTransfrom.anchoredPosition = this.oldAnchoredPosition;
                if (dragFail != null)
                    dragFail(this);
            }

            imgRect.raycastTarget = true;
        } catch (Exception e) {
            Debug.LogError("AnswerDrop OnEndDrag 异常");
            Debug.LogException(e);
            imgRect.raycastTarget = true;
        }

    }
}
