/*
 * Destroys its own GameObject three seconds after Start, so the tip closes itself.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ActivateTip : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(CloseWindow());
    }


    IEnumerator CloseWindow()
    {
        yield return new WaitForSeconds(3);
        Destroy(gameObject);
    }
}
