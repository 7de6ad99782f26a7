/*
 * Shows an intro image, first from the caller's local sprite lookup and otherwise from a network
 * download, scaled to twice its native size before the callback fires.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class IntroItem : MonoBehaviour
{
    private Image image;
    private int loadVersion;

    private void Awake()
    {
        image = this.GetComponent<Image>();
    }

    public void InitIntroItem(string url, Action callback = null, Func<string, Sprite > SetSpr = null)
    {//优先获取本地资源
        // Cleared so no previous sprite shows while a download is pending.
        image.sprite = null;
        // A download that finishes after a newer call sees a changed version and is dropped, so an
        // older image cannot overwrite a newer one.
        int version = ++loadVersion;
        Sprite s = SetSpr?.Invoke(url);
        if (s == null)
        {
            Singleton<NetworkMgr>.GetInst().GetSprite(url, (isSuccess, msg, sprite) => {
                // On failure or a stale version the callback is not invoked.
                if (isSuccess && version == loadVersion)
                {
                    image.sprite = sprite;
                    image.SetNativeSize();
                    image.GetComponent<RectTransform>().sizeDelta *= 2;
                    callback?.Invoke();
                }
            });
        }
        else
        {
            image.sprite = s;
            image.SetNativeSize();
            image.GetComponent<RectTransform>().sizeDelta *= 2;
            callback?.Invoke();
        }
    }
}
