/*
 * Hosts a UniWebView page and bridges it to the game and to native code. OpenUrl creates the web
 * view on first use, loads m_url and attaches the page-finished and message handlers; CloseUrl
 * detaches them and destroys the component. Messages from the page are routed by path to entering
 * a knowledge point, Apple payment, saving a base64 image or clearing caches. Results go back to
 * the page as JavaScript calls built by the EvaluatingJavaScript methods.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using UnityEngine.UI;
using System;
using System.IO;

public class OpenURL_H5 : MonoSingleton<OpenURL_H5>
{
    /// <summary>
    /// "__Internal" binds these functions to code linked into the player binary itself rather than
    /// to a separate library.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void SavePhoto(string str);
    [DllImport("__Internal")]
    private static extern void HideBar(bool isHide);
    [DllImport("__Internal")]
    private static extern void InitBarColor();
    UniWebView view_;
    private string m_url = "https://views.example";
    public static readonly string IosVersion = "1.1.16";
    void Awake()
    {
        // The object starts inactive; the web view component is only added when OpenUrl runs.
        gameObject.SetActive(false);
    }

    void Start()
    {
       
    }

    public void Stop()
    {
        if (view_ != null)
        {
            view_.Stop();
        }
    }

    public void Reload()
    {
        if (view_ != null)
        {
            view_.Reload();
        }
    }

    public void CleanCache()
    {
        if (view_ != null)
        {
            view_.CleanCache();
        }
    }

    public void CleanKPCache()
    {

        // Utils.ClearCache(true) deletes the cached files and returns their total size in
        // megabytes; 0 means nothing matched.
        float clearMsize = Utils.ClearCache(true);

        if (clearMsize > 0)
        {
            // F1 keeps one decimal, so 12.345 shows as 12.3.
            EvaluatingJavaScript_CleanCachedTip(string.Format("学习课堂:清理缓存完成:{0}M", clearMsize.ToString("F1")));
        }
        else
        {
            EvaluatingJavaScript_CleanCachedTip("学习课堂:清理缓存完成");
        }
    }

    public void Hide()
    {
        if (view_ != null)
        {
            view_.Hide(false, UniWebViewTransitionEdge.None, 0.4f);
        }
    }

    public void Show()
    {
        if (view_ != null)
        {
            view_.gameObject.SetActive(true);
            view_.Show(false, UniWebViewTransitionEdge.None, 0.4f);
        }
    }

    public void OpenUrl()
    {
        if (m_url == null)
        {
            return;
        }

        // The result is stored back into m_url, so each call adds another query: a first call
        // might give ...?4821 and the next ...?4821?1307. Random.Range with int arguments excludes
        // the upper bound, giving 1000 to 9998.
        m_url = m_url + "?" + UnityEngine.Random.Range(1000, 9999);
        // Once added, the component is reused across calls.
        if (view_ == null) view_ = gameObject.AddComponent<UniWebView>();
        view_.OpenUrl(m_url);


        // Handlers are removed before they are added, so repeated calls deliver each page event
        // once and CloseUrl removes them.
        view_.OnPageFinished -= OnPageFinished;
        view_.OnMessageReceived -= _webView_OnMessageReceived;
        view_.OnPageFinished += OnPageFinished;
        view_.OnMessageReceived += _webView_OnMessageReceived;
    }

    void OnPageFinished(UniWebView webView, int statusCode, string urle)
    {
        // Only a 200 response sends the version, starts online recording, allows inline video and
        // sets the bar colour; any other code is just logged.
        if (statusCode.Equals(200)) {
            EvaluatingJavaScript_IosVersion();
            EvaluatingJavaScript_RecordOnline(true);

            UniWebView.SetAllowInlinePlay(true);
            InitBarColor();
        } else {
            Debug.LogError("Something wrong in webview loading: " + statusCode);
        }
    }

    public void CloseUrl()
    {
        view_.Hide(false, UniWebViewTransitionEdge.None, 0.4f);

        view_.OnPageFinished -= OnPageFinished;
        view_.OnMessageReceived -= _webView_OnMessageReceived;
        Destroy(view_);
    }

    private void _webView_OnMessageReceived(UniWebView webView, UniWebViewMessage message)
    {

        // The paths and argument names form the contract with the page's script;
        // enterknowledgepoint needs token, client, kid and bookid.
        if (message.Path == "enterknowledgepoint")
        {
            string token = message.Args["token"];
            string client = message.Args["client"];
            string kid = message.Args["kid"];
            string bookId = message.Args["bookid"];

            CUserInfoManager.instance.m_UserInfo.m_Token = token;
            Singleton<PostMgr>.GetInst().DeviceUniqueIdentifier = client;
            MonoSingleton<StartLoading>.GetInst().GetCurrBookID(bookId);
            MonoSingleton<StartLoading>.GetInst().OpenKPoint(kid);
        }
        else if (message.Path == "iospay")
        {
            string payData = message.Args["payData"];
            string orderNum = message.Args["orderNum"];

            AppleCoinsPurchaseManager.instance.SetPayMessage(orderNum, payData);
        }
        else if (message.Path == "saveimage")
        {
            // Expects a data URL of the form prefix,payload; any value without exactly one comma
            // is rejected.
            string[] strs = message.Args["image"].Split(',');
            if (strs.Length == 2)
            {
                // Turns spaces back into '+', a base64 character that URL-style decoding turns
                // into a space.
                string base64 = strs[1].Replace(" ", "+");
                ChangeBasePhoto(base64);
            }
            else
            {
                Debug.LogError("base64 is Error!");
            }
        }
        else if (message.Path == "cleancache")
        {
            CleanKPCache();
        }
    }

    public void EvaluatingJavaScript_IosVersion()
    {
        if (view_ != null)
        {
            string jsStr = string.Format("getversion('{0}')", IosVersion);
            view_.EvaluateJavaScript(jsStr);
        }
    }

    public void EvaluatingJavaScript_ApplePay(bool isSuccess)
    {
        if (view_ != null)
        {
            Show();
            // The page receives "9000" for success and "4000" for failure. Show runs first so the
            // view is visible for the result.
            string jsStr = string.Format("getRecharge('{0}')", isSuccess ? "9000" : "4000");
            view_.EvaluateJavaScript(jsStr);
        }
    }

    public void EvaluatingJavaScript_RecordOnline(bool isStart)
    {
        if (view_ != null)
        {
            if (isStart)
            {
                view_.EvaluateJavaScript("startOnline()");
            }
            else
            {
                view_.EvaluateJavaScript("endOnline()");
            }
        }
    }

    public void EvaluatingJavaScript_SavePhotoTip(string isSave_)
    {
        if (view_ != null)
        {
            // The argument goes inside a single-quoted JavaScript string, so free text is escaped
            // first.
            string jsStr = string.Format("savePhotoTip('{0}')", EscapeJs(isSave_));
            view_.EvaluateJavaScript(jsStr);
        }
    }

    public void EvaluatingJavaScript_CleanCachedTip(string str)
    {
        if (view_ != null)
        {
            string jsStr = string.Format("cleanCachedTip('{0}')", EscapeJs(str));
            view_.EvaluateJavaScript(jsStr);
        }
    }

    static string EscapeJs(string str)
    {
        if (str == null)
        {
            return str;
        }
        // Backslashes are doubled first, so the backslashes added afterwards for quotes and line
        // breaks are not doubled again; "it's" becomes "it\'s".
        return str.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
    }

    void ChangeBasePhoto(string base64)
    {
        Rect rect = new Rect(0, 0, Screen.width, Screen.height);
        // The screen size is only a starting size; LoadImage resizes the texture to fit the
        // decoded image.
        Texture2D tex2 = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        byte[] bytes = Convert.FromBase64String(base64);
        tex2.LoadImage(bytes);
        // Re-encoding gives PNG bytes whatever the source format was.
        byte[] bytes2 = tex2.EncodeToPNG();
        var str = "";

        var day = System.DateTime.Now;
        day = day.ToLocalTime();
        // File names use local time to the second, so two saves within one second write to the
        // same file.
        str = day.ToString("yyyy-MM-dd-HH-mm-ss");

        string filePath = Application.persistentDataPath + "/" + str + ".png";
        File.WriteAllBytes(filePath, bytes2);

        // The native SavePhoto receives the file path, not the image data.
        SavePhoto(filePath);
    }

    public void HideStatusBar(bool isHide)
    {
        HideBar(isHide);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
