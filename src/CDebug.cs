/*
 * Passes each message on to Unity's Debug.Log or Debug.LogError unchanged.
 */
using UnityEngine;

public class CDebug
{
    public static void Log(object message)
    {
        Debug.Log(message);
    }

    public static void LogError(object message)
    {
        Debug.LogError(message);
    }
}
