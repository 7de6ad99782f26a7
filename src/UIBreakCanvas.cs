/*
 * Detects mouse presses and scrolling that start over this canvas's UI and brackets them with
 * EventBreakManager's UIBreak and UIBreakResume callbacks, both given the UI raycast hits. A press
 * or scroll over UI sets isMouseButtonDown. The flag stays set until no button is held and no
 * scroll arrives, and then the resume fires.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class UIBreakCanvas : MonoBehaviour
{
    private bool isMouseButtonDown = false;
    private GraphicRaycaster graphicRaycaster;
    private CameraControl cameraControl;
    private IRayBreak[] rayDetection;
    List<RaycastResult> raycastlist = new List<RaycastResult>();
    List<Behaviour> breakList = new List<Behaviour>();
    void Awake()
    {
        graphicRaycaster = gameObject.GetComponent<GraphicRaycaster>();
    }

    

    private void Update()
    {
        if (isMouseButtonDown == false)
        {
            if ((Input.GetAxis("Mouse ScrollWheel") != 0 )  || //滚轮 
                Input.GetMouseButtonDown(0) ||  //左
                Input.GetMouseButtonDown(1) ||  //右
                Input.GetMouseButtonDown(2)   ) //中
            {
                // The raycast goes through this canvas's GraphicRaycaster, so UI on other canvases
                // does not start a break.
                if (IsHoverUI(ref raycastlist))
                {
                    isMouseButtonDown = true;
                    EventBreakManager.Instance.UIBreak?.Invoke(raycastlist);
                }
            }
        }
        else
        {
            // While any button is held or scrolling continues, the break stays open and nothing is
            // sent.
            if (Input.GetMouseButton(0) || // 左
                Input.GetMouseButton(1) || //右
                Input.GetMouseButton(2) || //中
                Input.GetAxis("Mouse ScrollWheel")!= 0 // 滚轮 
                )
            {

            }
            else
            {
                isMouseButtonDown = false;
                // The list still holds the hits from the press that started the break.
                EventBreakManager.Instance.UIBreakResume?.Invoke(raycastlist);
            }
        }
    }

    private void OnDisable()
    {
        // Disabling mid-break still sends the resume, so every UIBreak gets a matching
        // UIBreakResume.
        if (isMouseButtonDown)
        {
            isMouseButtonDown = false;
            EventBreakManager.Instance.UIBreakResume?.Invoke(raycastlist);
        }
    }
    private bool IsHoverUI(ref List<RaycastResult> list)
    {
        var ret = false;
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.pressPosition = Input.mousePosition;
        eventData.position = Input.mousePosition;
        // The caller's list is cleared and refilled in place, so it holds only this raycast's
        // hits.
        list.Clear();
        graphicRaycaster.Raycast(eventData, list);
        if (list.Count>0)
        {
            ret = true;
        }
        return ret;
    }

}
