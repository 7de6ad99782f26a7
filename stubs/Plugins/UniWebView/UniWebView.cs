// Stand-in for the UniWebView plug-in's web view component (no browser here: there is no page; the
// page's messages and its load result come from the host through MessageReceived and PageFinished,
// which the native side calls by UnitySendMessage in the real plug-in).
using System.Collections.Generic;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
    public delegate void PageFinishedDelegate(UniWebView webView, int statusCode, string url);
    public delegate void MessageReceivedDelegate(UniWebView webView, UniWebViewMessage message);

    public event PageFinishedDelegate OnPageFinished;
    public event MessageReceivedDelegate OnMessageReceived;

    static bool s_AllowInlinePlay;

    public string Url { get; private set; }
    public bool IsShowing { get; private set; }

    public static void SetAllowInlinePlay(bool flag)
    {
        s_AllowInlinePlay = flag;
    }

    public void OpenUrl(string url)
    {
        Url = url;
        Debug.Log("[UniWebView] open " + url);
    }

    public void Reload()
    {
        Debug.Log("[UniWebView] reload " + Url);
    }

    public void Stop()
    {
        Debug.Log("[UniWebView] stop " + Url);
    }

    public void CleanCache()
    {
        Debug.Log("[UniWebView] clean cache");
    }

    public void Show(bool fade, UniWebViewTransitionEdge edge, float duration)
    {
        IsShowing = true;
    }

    public void Hide(bool fade, UniWebViewTransitionEdge edge, float duration)
    {
        IsShowing = false;
    }

    /// <summary>There is no page to run the script: it is written to the log.</summary>
    public void EvaluateJavaScript(string jsString)
    {
        Debug.Log("[UniWebView] js " + jsString);
    }

    /// <summary>The page sent a message (a "uniwebview://path?key=value" URL).</summary>
    public void MessageReceived(string rawMessage)
    {
        if (OnMessageReceived != null)
            OnMessageReceived(this, new UniWebViewMessage(rawMessage));
    }

    /// <summary>The page finished loading with this HTTP status code.</summary>
    public void PageFinished(string statusCode)
    {
        if (OnPageFinished != null)
            OnPageFinished(this, int.Parse(statusCode), Url);
    }
}
