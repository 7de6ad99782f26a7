/*
 * UI building helpers: AddUIChild copies a prefab under a parent UI object, keeping its local
 * layout, at unit scale and on the parent's layer.
 */
using UnityEngine;

public static partial class UIHelper
{
    public static GameObject AddUIChild(GameObject prefab, GameObject parent)
    {
        GameObject go = Object.Instantiate(prefab, parent.transform, false);
        go.transform.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }

    /// <summary>
    /// Copies a 3D prefab under a parent object at the given local position and rotation.
    /// </summary>
    public static GameObject AddGameObjectChild(GameObject prefab, GameObject parent, Vector3 pos, Quaternion rot)
    {
        GameObject go = Object.Instantiate(prefab, parent.transform, false);
        go.name = prefab.name;
        go.transform.localPosition = pos;
        go.transform.localRotation = rot;
        go.layer = parent.layer;
        return go;
    }
}
