/*
 * The AR window; instance is the one showing, so other windows can tell whether AR is on screen.
 * The AR button's click (ARBUTTON_CLICK on the older bus, raised right after the window is opened)
 * opens the AR camera of the window's CARManager.
 */
using UnityEngine;

public class CARWindow : MonoBehaviour
{
    public static CARWindow instance;

    void Awake()
    {
        instance = this;
        EventManager.instance.getSyncListenEventManager.AddListener(UpdateEvent.ARBUTTON_CLICK, OpenARCamera);
    }

    void OnDestroy()
    {
        EventManager.instance.getSyncListenEventManager.RemoveListener(UpdateEvent.ARBUTTON_CLICK, OpenARCamera);
        if (instance == this)
        {
            instance = null;
        }
    }

    private void OpenARCamera()
    {
        GetComponentInChildren<CARManager>(true).OpenARCamera();
    }
}
