/*
 * Component singleton base: GetInst returns the live component of type T in the scene, or creates
 * a GameObject named after T carrying one.
 */
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T m_Instance;

    public static T GetInst()
    {
        if (m_Instance == null)
        {
            m_Instance = FindObjectOfType<T>();
            if (m_Instance == null)
                m_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
        }
        return m_Instance;
    }

    protected virtual void OnDestroy()
    {
        if (m_Instance == this)
            m_Instance = null;
    }
}
