// Stand-in for the device's touch screen (stand-in only, no Unity counterpart): the host's tap, drag, typing and dropdown picks.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    // Sends the events a finger would, in the order Unity's input module sends them, to the
    // handlers on the object or its nearest parent that has one.
    public static class PointerInput
    {
        // Active, and no enabled CanvasGroup above it stops raycasts or interaction.
        private static bool Reachable(GameObject go)
        {
            return go != null && go.activeInHierarchy && CanvasGroup.AllGroupsAllow(go, g => g.interactable && g.blocksRaycasts);
        }

        // The centre of the object's rectangle on the screen (through its canvas's camera), or
        // its position through the main camera for a scene object.
        public static Vector2 ScreenPosition(GameObject go)
        {
            RectTransform rt = go.transform as RectTransform;
            Canvas canvas = go.GetComponentInParent<Canvas>();
            if (rt != null && canvas != null)
            {
                var corners = new Vector3[4];
                rt.GetWorldCorners(corners);
                Vector3 centre = (corners[0] + corners[2]) * 0.5f;
                return RectTransformUtility.WorldToScreenPoint(canvas.eventCameraOrNull, centre);
            }
            Camera main = Camera.main;
            if (main != null)
                return main.WorldToScreenPoint(go.transform.position);
            return go.transform.position;
        }

        // The raycaster that would have found the object: its canvas's, or a physics one.
        private static BaseRaycaster ModuleFor(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                GraphicRaycaster gr = t.GetComponent<GraphicRaycaster>();
                if (gr != null && gr.enabled)
                    return gr;
            }
            foreach (BaseRaycaster module in BaseRaycaster.all)
            {
                if (module is PhysicsRaycaster)
                    return module;
            }
            return null;
        }

        private static RaycastResult ResultFor(GameObject go, Vector2 position)
        {
            return new RaycastResult
            {
                gameObject = go,
                module = ModuleFor(go),
                screenPosition = position,
                worldPosition = go.transform.position
            };
        }

        private static PointerEventData NewPointer(GameObject go, Vector2 position)
        {
            var data = new PointerEventData(EventSystem.current)
            {
                pointerId = 0,
                button = PointerEventData.InputButton.Left,
                position = position,
                pressPosition = position,
                delta = Vector2.zero,
                pointerCurrentRaycast = ResultFor(go, position)
            };
            data.pointerPressRaycast = data.pointerCurrentRaycast;
            return data;
        }

        // A press elsewhere than the selected object's select handler clears the selection.
        private static void DeselectIfSelectionChanged(GameObject go, BaseEventData data)
        {
            EventSystem es = EventSystem.current;
            if (es == null)
                return;
            GameObject selectHandler = ExecuteEvents.GetEventHandler<ISelectHandler>(go);
            if (selectHandler != es.currentSelectedGameObject)
                es.SetSelectedGameObject(null, data);
        }

        // Enter on the object and each parent (pointerEnter is the object while they run).
        private static void Enter(GameObject go, PointerEventData data)
        {
            data.pointerEnter = go;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                data.hovered.Add(t.gameObject);
                ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);
            }
        }

        private static void Exit(PointerEventData data)
        {
            foreach (GameObject hovered in data.hovered.ToArray())
                ExecuteEvents.Execute(hovered, data, ExecuteEvents.pointerExitHandler);
            data.hovered.Clear();
            data.pointerEnter = null;
        }

        // Pointer down: returns the object that took the press (or the click handler).
        private static GameObject Press(GameObject go, PointerEventData data)
        {
            data.eligibleForClick = true;
            data.useDragThreshold = true;
            DeselectIfSelectionChanged(go, data);
            GameObject pressed = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler);
            if (pressed == null)
                pressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            data.clickCount = 1;
            data.clickTime = Time.realtimeSinceStartup;
            data.pointerPress = pressed;
            data.rawPointerPress = go;
            data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(go);
            if (data.pointerDrag != null)
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.initializePotentialDrag);
            return pressed;
        }

        // A tap: enter, down, up, click, then exit as the finger lifts. False when the object is
        // inactive or under a group that blocks it, or nothing on it or above it takes a press.
        // A long press runs held (frames passing) while the finger is down.
        public static bool Tap(GameObject go, Action held = null)
        {
            if (!Reachable(go))
                return false;
            PointerEventData data = NewPointer(go, ScreenPosition(go));
            Enter(go, data);
            GameObject pressed = Press(go, data);
            if (held != null)
                held();
            ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
            GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            if (data.pointerPress != null && data.pointerPress == clickHandler && data.eligibleForClick)
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerClickHandler);
            data.eligibleForClick = false;
            data.pointerPress = null;
            data.rawPointerPress = null;
            data.pointerDrag = null;
            Exit(data);
            return pressed != null;
        }

        // The pointer, with no button down, moving from what it is over (data.pointerEnter) onto the
        // object: exit up from the old one and enter up to the new one, short of the parent both
        // share, as the input module sends them. False when the object can't be reached.
        public static bool Hover(PointerEventData data, GameObject go)
        {
            if (!Reachable(go))
                return false;
            Transform common = go.transform;
            while (common != null && !data.hovered.Contains(common.gameObject))
                common = common.parent;
            data.position = ScreenPosition(go);
            data.pointerCurrentRaycast = ResultFor(go, data.position);
            for (Transform t = data.pointerEnter != null ? data.pointerEnter.transform : null; t != null && t != common; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerExitHandler);
                data.hovered.Remove(t.gameObject);
            }
            data.pointerEnter = go;
            for (Transform t = go.transform; t != common; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);
                data.hovered.Add(t.gameObject);
            }
            return true;
        }

        // A drag from one screen point to another in steps, dropped on what lies under the end point.
        public static bool Drag(GameObject go, Vector2 from, Vector2 to, int steps)
        {
            return DragTo(go, from, to, steps, null, false);
        }

        // A drag dropped on the given object.
        public static bool Drag(GameObject go, Vector2 from, Vector2 to, int steps, GameObject dropTarget)
        {
            return DragTo(go, from, to, steps, dropTarget, true);
        }

        // Down, begin-drag, a drag per step (with its delta), then up, drop and end-drag. False
        // when the object can't be reached or nothing on it or above it handles a drag.
        private static bool DragTo(GameObject go, Vector2 from, Vector2 to, int steps, GameObject dropTarget, bool dropGiven)
        {
            if (!Reachable(go))
                return false;
            steps = Math.Max(1, steps);
            PointerEventData data = NewPointer(go, from);
            Enter(go, data);
            Press(go, data);
            GameObject dragged = data.pointerDrag;
            if (dragged != null)
            {
                ExecuteEvents.Execute(dragged, data, ExecuteEvents.beginDragHandler);
                data.dragging = true;
            }
            // Once the finger moves, the press is no longer a click.
            data.eligibleForClick = false;
            if (data.pointerPress != null && data.pointerPress != dragged)
            {
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
                data.pointerPress = null;
                data.rawPointerPress = null;
            }
            var results = new List<RaycastResult>();
            for (int i = 1; i <= steps; i++)
            {
                Vector2 p = Vector2.Lerp(from, to, (float)i / steps);
                data.delta = p - data.position;
                data.position = p;
                EventSystem.RaycastAllModules(data, results);
                data.pointerCurrentRaycast = results.Count > 0 ? results[0] : default(RaycastResult);
                if (dragged != null)
                    ExecuteEvents.Execute(dragged, data, ExecuteEvents.dragHandler);
            }
            if (dropGiven)
                data.pointerCurrentRaycast = dropTarget != null ? ResultFor(dropTarget, to) : default(RaycastResult);
            GameObject under = data.pointerCurrentRaycast.gameObject;
            ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
            if (dragged != null && under != null)
                ExecuteEvents.ExecuteHierarchy(under, data, ExecuteEvents.dropHandler);
            if (dragged != null)
                ExecuteEvents.Execute(dragged, data, ExecuteEvents.endDragHandler);
            data.dragging = false;
            data.pointerPress = null;
            data.rawPointerPress = null;
            data.pointerDrag = null;
            Exit(data);
            return dragged != null;
        }

        // Typing into a field: it is selected (editing starts), its text is replaced one change
        // at a time (cleared, then a character per key), and editing ends (onEndEdit).
        public static bool Type(InputField field, string text)
        {
            if (field == null || !Reachable(field.gameObject) || !field.IsActive() || !field.IsInteractable() || field.readOnly)
                return false;
            EventSystem es = EventSystem.current;
            if (es != null)
                es.SetSelectedGameObject(field.gameObject, new BaseEventData(es));
            if (!field.isFocused)
                field.ActivateInputField();
            if (field.text.Length > 0)
                field.text = string.Empty;
            field.caretPosition = 0;
            foreach (char c in text ?? string.Empty)
                field.TypeChar(c);
            field.DeactivateInputField();
            return true;
        }

        // Choosing an option of a dropdown's list.
        public static bool Pick(Dropdown dropdown, int index)
        {
            if (dropdown == null || !Reachable(dropdown.gameObject) || !dropdown.IsActive() || !dropdown.IsInteractable())
                return false;
            if (index < 0 || index >= dropdown.options.Count)
                return false;
            dropdown.value = index;
            return true;
        }
    }
}
