/*
 * Lets a long press on the activation-code input paste from the Android clipboard, and records the
 * field's text. A pointer press starts a coroutine that adds time after each fixed step. A click
 * clears overEnd and ends the wait; otherwise, once more than 1.5 seconds have added up, Copy
 * fills the field from the activity's GetCopy method. Deselect stores the text in
 * ActivatePanel.lastActivate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ActivateNumInputFiled : EventTrigger
{
    private bool overEnd = true;
    private float startTime = 0;
    IEnumerator onStartTime()
    {
        yield return new WaitForFixedUpdate();
        while (overEnd)
        {
            yield return new WaitForFixedUpdate();
            // The check comes before the add, so the paste happens on the first step after the
            // total has passed 1.5.
            if (startTime > 1.5f)
            {
                Copy();
                break;
            }
            Debug.Log(startTime);
            startTime += Time.deltaTime;
        }
    }
    public override void OnDeselect(BaseEventData eventData)
    {
        Debug.Log("ActivateNumInputFiled-OnDeselect");
        ActivatePanel.lastActivate = GetComponent<InputField>().text;
    }
    public override void OnPointerDown(PointerEventData eventData)
    {
        // Each press resets the timer and the flag before a new wait starts.
        startTime = 0;
        Debug.Log("ActivateNumInputFiled-OnPointerDown");
        overEnd = true;
        StartCoroutine(onStartTime());
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        Debug.Log("ActivateNumInputFiled-OnPointerClick");
        // Clearing overEnd makes the waiting loop exit without pasting.
        overEnd = false;
    }

    public void Copy()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // Without a current activity nothing is pasted.
        if (jo == null)
        {
            return;
        }
        string ss = jo.Call<string>("GetCopy");
        GetComponent<InputField>().text = ss;
        // The pasted text goes both into the field and into ActivatePanel.nowActivate.
        ActivatePanel.nowActivate = ss;
        

    }
}
