/*
 * Four public delegate fields live on one lazily created shared instance, which raisers invoke and
 * listeners subscribe to.
 */
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class EventBreakManager
{
    public Action<List<RaycastResult>> UIBreak;
    public Action<List<RaycastResult>> UIBreakResume;

    public Action<List<RaycastResult>> RayBreak;
    public Action<List<RaycastResult>> RayBreakResume;

    private static EventBreakManager _Instance = null;
    public static EventBreakManager Instance
    {
        get {
            // The instance is built on first access and kept for good, since nothing resets
            // _Instance.
            if (_Instance == null)
            {
                _Instance = new EventBreakManager();
            }
            return _Instance;
        }
    }
}
