/*
 * Runs coroutines for code that is not a component (Singleton<MonoMgr>.GetInst().StartCoroutine),
 * on the app's coroutine host VCoroutineMgr, so they outlive the object that started them.
 */
using System.Collections;
using obterix;
using UnityEngine;

public class MonoMgr
{
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        return VUnityInstance<VCoroutineMgr>.Instance.StartCoroutine(routine);
    }
}
