/*
 * Shows a tip panel that hides itself three seconds after each activation and raises the
 * window-closed event when it does; InitModifyTip only sets whether it is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ModifyTip : MonoBehaviour {

    private CanvasGroup canvasGroup;

    public void InitModifyTip(bool isactive)
    {

        gameObject.SetActive(isactive);

    }

    /// <summary>
    /// Each enable starts a fresh three-second countdown, and Unity stops a coroutine when its
    /// object is deactivated, so an early hide ends that countdown.
    /// </summary>
    private void OnEnable()
    {
        StartCoroutine(Close());
    }

    IEnumerator Close()
    {
        yield return new WaitForSeconds(3);

        if (gameObject.activeSelf)
        {
            EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange((int)eEventID.EVENT_WIN_CLOSED);
            gameObject.SetActive(false);
        }
    }

}
