/*
 * UI building helpers: AddUIChild copies a prefab under a parent UI object, keeping its local
 * layout, at unit scale and on the parent's layer.
 */
using UnityEngine;

public class UIHelper
{
    public static GameObject AddUIChild(GameObject prefab, GameObject parent)
    {
        GameObject go = Object.Instantiate(prefab, parent.transform, false);
        go.transform.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }
}
