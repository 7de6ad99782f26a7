/*
 * Each time this object is enabled, it waits three seconds and hides itself. It then raises three
 * home-page events in order: close the left page, correct the home position using the stored
 * previous window height, and switch back to the previously shown home widget.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CompleteTip : MonoBehaviour
{
    void OnEnable()
    {
        StartCoroutine(CloseWindow());
    }

    IEnumerator CloseWindow()
    {
        yield return new WaitForSeconds(3f);
        gameObject.SetActive(false);
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange((int)CHomePageWindow.UpdatePage.CloseLeftPage);
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<float>((int)CHomePageWindow.UpdatePage.HomeCorrectionPosition, CHomePageWindow.instance.m_PrePageWindowSize.y);
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<CHomePageWindow.HomePageWidget>((int)CHomePageWindow.UpdatePage.SwitchPage, CHomePageWindow.instance.m_PreHomePageWidget);
    }
}
