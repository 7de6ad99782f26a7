/*
 * Receives hover state from RayDetectionHover and forwards it to registered callbacks. IsHover is
 * sent when the pointer ray starts hitting this object and IsLeave when it stops.
 */
using System;
using UnityEngine;

public class RayCollisionHover : MonoBehaviour
{
    public const int IsHover = 1;
    public const int IsLeave = 2;

    private Action<int> action = null;
    public void OnReceiveRay(int state)
    {
        if (action != null)
        {
            action(state);
        }
    }

    public void AddListener(Action<int> call)
    {
        action += call;
    }

    public void RemoveListener(Action<int> call)
    {
        action -= call;
    }

    /// <summary>
    /// Replaces every listener added before; passing null removes them all.
    /// </summary>
    public void SetListener(Action<int> call)
    {
        action = call;
    }
}
