using UnityEngine;

public class CTools
{
    /// <summary>
    /// Copies a UI prefab under parent, keeping its local layout values.
    /// </summary>
    public static GameObject addUIChild(GameObject prefab, GameObject parent)
    {
        GameObject go = Object.Instantiate(prefab, parent.transform, false);
        go.transform.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }

    /// <summary>
    /// Copies a prefab under parent at the parent's origin.
    /// </summary>
    public static GameObject addChild(GameObject prefab, GameObject parent)
    {
        GameObject go = Object.Instantiate(prefab, parent.transform, false);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }
}
