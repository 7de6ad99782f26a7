/*
 * The AR window; instance is the one showing, so other windows can tell whether AR is on screen.
 */
using UnityEngine;

public class CARWindow : MonoBehaviour
{
    public static CARWindow instance;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
