/*
 * Moves focus with Tab between input fields while this selectable is selected. Update looks for
 * the next Selectable along the chosen axis, Shift reverses the direction, and when nothing lies
 * ahead the search wraps to the farthest selectable the other way through
 * Develop.FindLoopSelectable. Focus moves only if the target has an InputField.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ChangeCursor : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    EventSystem system;
    bool isSelect = false;
    public enum Direction
    {
        vertical,
        horizontal
    }

    public Direction direction;
    // Use this for initialization
    void Start()
    {
        system = EventSystem.current;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Tab) && isSelect)
        {
            Selectable next = null;
            Selectable current = system.currentSelectedGameObject.GetComponent<Selectable>();
            // Without Shift, dir is -1, so Tab moves down or right and Shift+Tab moves up or left.
            int dir = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift) ? 1 : -1;
            Vector3 vec = direction == Direction.horizontal ? Vector3.left*dir : Vector3.up*dir;
            next = GetNextSelectable(current,vec);

            if (next != null)
            {
                InputField inputfield = next.GetComponent<InputField>();
                if (inputfield == null)
                {
                    return;
                }
                StartCoroutine(Wait(next));
            }
        }
    }

    static Selectable GetNextSelectable(Selectable current, Vector3 dir)
    {
        Selectable next = current.FindSelectable(dir);
        // Wrapping searches the opposite direction for the farthest selectable.
        if (next == null)
        {
            next = current.FindLoopSelectable(-dir);
        }
        return next;
    }

    IEnumerator Wait(Selectable next)
    {
        // The change waits until the frame ends, so the new field's own ChangeCursor, selected on
        // OnSelect, does not also act on this same Tab press.
        yield return new WaitForEndOfFrame();
        system.SetSelectedGameObject(next.gameObject, new BaseEventData(system));
    }

    public void OnSelect(BaseEventData eventData)
    {
        isSelect = true;
    }

    public void OnDeselect(BaseEventData eventData)
    {
        isSelect = false;
    }
}

public static class Develop
{
    /// <summary>
    /// Keeps following FindSelectable in dir and returns the last selectable reached, or current if
    /// none lies that way.
    /// </summary>
    public static Selectable FindLoopSelectable(this Selectable current, Vector3 dir)
    {
        Selectable next = current.FindSelectable(dir);
        if (next != null)
        {
            current = next.FindLoopSelectable(dir);
        }

        return current;
    }
}
