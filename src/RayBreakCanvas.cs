/*
 * Detects mouse presses and scrolling over this canvas's UI and tells listeners through
 * EventBreakManager. When a button or the wheel starts while no press is tracked, it raycasts the
 * UI at the mouse. On a hit it tracks the press and invokes RayBreak with the hit list. Once every
 * button is released and the wheel is still, it invokes RayBreakResume with the same list.
 * OnDisable also sends the resume, so listeners are released if the canvas turns off mid-press.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 屏幕检测鼠标单击松开添加到此脚本。
/// </summary>
public class RayBreakCanvas : MonoBehaviour
{

    private bool isMouseButtonDown = false;
    private GraphicRaycaster graphicRaycaster;
    /// <summary>
    /// Reused for each raycast; IsHoverUI clears it first, and the same list is passed to both
    /// RayBreak and RayBreakResume.
    /// </summary>
    private List<RaycastResult> raycastlist = new List<RaycastResult>();
    private List<Behaviour> breakList = new List<Behaviour>();
    private CameraControl cameraControl;
    private IRayBreak[] rayDetection;

    private void Awake()
    {
        // Needs a GraphicRaycaster on this same object.
        graphicRaycaster = this.gameObject.GetComponent<GraphicRaycaster>();
    }

    private void Update()
    {
        if (!isMouseButtonDown)
        {
            // Presses that start off the UI are ignored, so only input beginning over this canvas
            // triggers RayBreak.
            if(Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2) || Input.GetAxis("Mouse ScrollWheel") != 0)
            {
                //射线检测UI
                if (IsHoverUI(ref raycastlist))
                {
                    isMouseButtonDown = true;
                    //执行射线检测
                    EventBreakManager.Instance.RayBreak?.Invoke(raycastlist);
                }
            }
        }
        else
        {
            // Resume needs all three buttons up and no scroll this frame.
            if (Input.GetMouseButton(0) == false && 
                Input.GetMouseButton(1) == false && 
                Input.GetMouseButton(2) == false &&
                Input.GetAxis("Mouse ScrollWheel") == 0)
            {
                isMouseButtonDown = false;
                //恢复相机视角
                EventBreakManager.Instance.RayBreakResume?.Invoke(raycastlist);
            }
        }

    }
    private void OnDisable()
    {
        if (isMouseButtonDown)
        {
            isMouseButtonDown = false;
            //恢复相机视角
            EventBreakManager.Instance.RayBreakResume?.Invoke(raycastlist);
        }
    }
    //方法判断鼠标单击处是否有UI
    //不能直接用ray.origin
    bool IsHoverUI(ref List<RaycastResult> list)
    {
        bool result = false;
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.pressPosition = Input.mousePosition;
        eventData.position = Input.mousePosition;
        // Cleared first so the list holds only this frame's hits.
        list.Clear();
        graphicRaycaster.Raycast(eventData, list);
        if (list.Count > 0)
        {
            result = true;
        }
        return result;
    }
}
