/*
 * Extension that runs an action after a delay on any MonoBehaviour through a coroutine.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
/************************************************************************************
协程的简单封装
使用举例：
    this.Wait(waitTime, () =>{  });
************************************************************************************/
public static class WaitExtention
{
    public static void Wait(this MonoBehaviour mono, float daley, Action action)
    {
        // The coroutine belongs to mono, so disabling or destroying it stops the wait and the
        // action never runs.
        mono.StartCoroutine(WaitMethod(daley, action));
    }
    static IEnumerator WaitMethod(float time , Action action)
    {
        // A realtime wait ignores Time.timeScale, so the delay still passes while time is scaled
        // to 0.
        yield return new WaitForSecondsRealtime(time);

        if (action!=null)
        {
            action();
        }
    }
}
