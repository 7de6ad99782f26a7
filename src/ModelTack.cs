/*
 * Mirrors this object onto the taget transform. On enable it copies position, rotation and scale
 * to taget and shows it, and on disable it hides it, so taget's visibility follows this object's.
 */
using UnityEngine;
using XLua;

[LuaCallCSharp(GenFlag.No)]
public class ModelTack : MonoBehaviour
{
    public Transform taget;
    // Use this for initialization
    void OnEnable()
    {
        ShowTack();
    }

    private void OnDisable()
    {
        HideTack();
    }

    public void ShowTack()
    {
        if (taget == null)
        {
            return;
        }
        taget.position = transform.position;
        taget.rotation = transform.rotation;
        taget.localScale = transform.localScale;
        taget.gameObject.SetActive(true);
    }

    public void HideTack()
    {
        if (taget == null)
        {
            return;
        }
        taget.gameObject.SetActive(false);
    }
}
