/*
 * Tells its owner when the pointer enters (m_EnterCallback) and leaves (m_ExitCallback) the UI
 * element it is added to; Paint uses it to stop drawing while the pointer is over its buttons.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class CButtonTypeEvent : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Action m_EnterCallback;
    public Action m_ExitCallback;

    public void OnPointerEnter(PointerEventData eventData)
    {
        m_EnterCallback?.Invoke();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        m_ExitCallback?.Invoke();
    }
}
