/*
 * Turns off the switches of every IUiBreak component on this object while a mouse button or the
 * scroll wheel is used with the pointer over UI, and turns them back on once that input stops. The
 * components are cached in OnEnable. The ray-break pair uses the same off-and-on pattern with
 * IRayBreak.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class EventBreakRegister : MonoBehaviour
{
    private IUiBreak[] uiBreakList_0;
    private IRayBreak[] rayBreakList_0;

    private bool isMouseButtonDown;

    private float mouseScroll;

    private List<Behaviour> breakList = new List<Behaviour>();

    private List<IUiBreak> uiBreakList_1 = new List<IUiBreak>();

    private List<IRayBreak> rayBreakList_1 = new List<IRayBreak>();

    void OnEnable()
    {
        uiBreakList_0 = GetComponents<IUiBreak>();
        rayBreakList_0 = GetComponents<IRayBreak>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isMouseButtonDown)
        {
            // The break lasts while any of the three buttons is held or the wheel still reports
            // movement, so a scroll alone ends on the first frame the wheel reads zero.
            if (Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.GetMouseButton(2) || Input.GetAxis("Mouse ScrollWheel") != 0)
            {

            }
            else
            {
                isMouseButtonDown = false;
                OnUIBreakResume(null);
            }
        }
        else
        {
            float mouseScroll = Input.GetAxis("Mouse ScrollWheel");
            // Only a new press or wheel movement that starts over UI begins a break; a press over
            // the scene never does.
            if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetMouseButtonDown(2) || mouseScroll != 0)
            {
                if (IsHoverUI())
                {
                    isMouseButtonDown = true;
                    OnUIBreak(null);
                }
            }
        }
    }

    bool IsHoverUI()
    {
        bool hover = false;
        // Only the first touch is tested; with no touch, the mouse pointer is tested.
        if (Input.touchCount > 0)
        {
            if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
            {
                hover = true;
            }
        }
        else if (EventSystem.current.IsPointerOverGameObject())
        {
            hover = true;
        }
        return hover;
    }

    private void OnUIBreak(List<RaycastResult> gos)
    {
        foreach (var item in uiBreakList_0)
        {
            // The cached components are copied into the active list so that resume turns back on
            // exactly those turned off. Resume clears the list so the next break starts empty.
            uiBreakList_1.Add(item);
        }

        foreach (var item in uiBreakList_1)
        {
            item.iSwitch.TryOff();
        }
    }

    private void OnUIBreakResume(List<RaycastResult> gos)
    {
        foreach (var item in uiBreakList_1)
        {
            item.iSwitch.TryOn();
        }
        uiBreakList_1.Clear();
    }

    private void OnRayBreak(List<RaycastResult> gos)
    {
        foreach (var item in rayBreakList_0)
        {
            rayBreakList_1.Add(item);
        }

        foreach (var item in rayBreakList_1)
        {
            item.iSwitch.TryOff();
        }
    }

    private void OnRayBreakResume(List<RaycastResult> gos)
    {
        foreach (var item in rayBreakList_1)
        {
            item.iSwitch.TryOn();
        }
        rayBreakList_1.Clear();
    }
}
