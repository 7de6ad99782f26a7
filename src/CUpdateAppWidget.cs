/*
 * Shows an app update panel and, on request, downloads the installer file named by the last path
 * segment of CUserInfoManager.instance.m_LoadAppPath into persistent storage, then passes it to
 * the Android activity's install method. Start reads the URL and file name, fills the version
 * label and release notes, and wires both buttons. LoadNewApp swaps the update button for the
 * progress slider and starts DownloadApk, which asks for the size with a HEAD request, then polls
 * a GET once per frame. On a download error the button returns; closing posts TOINDEX_RETURNLOGIN
 * and destroys the widget.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Networking;
using LitJson;
using System.IO;

public class CUpdateAppWidget : MonoBehaviour {

    public Button m_btnClose;
    public Button m_btnUpdate;
    public Slider m_ProgressSlider;
    public Text m_lbCurrVersion;
    string xmlFile;
    string url = string.Empty;
    string fUpdate = string.Empty;
    string AppName = string.Empty;
    string m_workPath = string.Empty;

    public GameObject VersionGo;
    public Text titleText;
    public Text contenText;

    // Use this for initialization
    void Start () {
        // LoadNewApp passes url and AppName unchanged to DownloadApk, so both are filled here
        // before any button can fire.
        url = CUserInfoManager.instance.m_LoadAppPath;
        AppName = GetAppName(url);
        m_ProgressSlider.gameObject.SetActive(false);
        m_btnClose.onClick.AddListener(() => {
            CloseWidget();
        });
        m_btnUpdate.onClick.AddListener(() => {
            LoadNewApp();
        });
        m_lbCurrVersion.text = CGameManager.instance.VERSION_NEW;

        ResolverContent(CGameManager.instance.versionInfoData);

    }
    
    /// <summary>
    /// Returns the text after the last '/', e.g. "a/b/game.apk" gives "game.apk"; an empty path, or
    /// one ending in '/', gives an empty string.
    /// </summary>
    private string GetAppName(string path) {
        if(path.Length <= 0) {
            return string.Empty;
        }
        string[] appUrl = path.Split('/');
        if (appUrl.Length > 0) {
            return appUrl[appUrl.Length - 1];
        }
        return string.Empty;
    }
    

    public void LoadNewApp() {
        m_btnUpdate.gameObject.SetActive(false);
        m_ProgressSlider.gameObject.SetActive(true);
        StartCoroutine(DownloadApk(url, AppName));
    }
    void CloseWidget() {
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange((int)EventManagerIndex.ToIndex.TOINDEX_RETURNLOGIN);
        Destroy(gameObject);
    }
    private void OnApplicationQuit() {
        StopAllCoroutines();
    }
    private void OnDestroy() {
    }
    IEnumerator DownloadApk(string url, string fileName) {
        var path = Application.persistentDataPath + "/" + fileName;
       
        // Removing any earlier copy means the file written below holds only this download.
        if (File.Exists(path)) {
            File.Delete(path);
        }

        string totalBytes;
        // The HEAD request only reads Content-Length; if the header is absent, totalBytes is null
        // and the loop falls back to downloadProgress.
        using (UnityWebRequest webRequest = UnityWebRequest.Head(url)) {
            yield return webRequest.SendWebRequest();
            totalBytes = webRequest.GetResponseHeader("Content-Length");

        }
        using (UnityWebRequest webRequest = UnityWebRequest.Get(url)) {
            
            // Sent without yield so the loop below can poll isDone and move the slider once per
            // frame until the request ends.
            webRequest.SendWebRequest();
            while (!webRequest.isDone) {
                float pro = webRequest.downloadProgress;
                float tb;
                // Content-Length "2048000" gives tb 2000 KB; with 1024000 bytes received cb is
                // 1000, and (1000*10000/2000)*0.0001 sets the slider to 0.5.
                if (float.TryParse(totalBytes, out tb) && tb > 0) {
                    tb = tb / 1024;
                    float cb = (float)(webRequest.downloadedBytes) / 1024;
                    m_ProgressSlider.value = ((cb * 10000 / tb) * 0.0001f);
                } else {
                    m_ProgressSlider.value = pro;
                }
                yield return new WaitForEndOfFrame();

            }
           
            // On error the slider is hidden and the update button shown again so the user can
            // retry; no file is written.
            if (!string.IsNullOrEmpty(webRequest.error)) {
                m_ProgressSlider.gameObject.SetActive(false);
                m_btnUpdate.gameObject.SetActive(true);
                yield break;
            }
            // The whole file is held in memory and written in one call before installation starts.
            byte[] bytes = webRequest.downloadHandler.data;
            File.WriteAllBytes(path, bytes);
            InstallApp(path);
        }

      
    }
    void OnApplicationPause(bool pauseStatus) {
    
    }
    /// <summary>
    /// Calls a Java method named install on the current Unity Android activity with the saved path,
    /// so this runs only in an Android player.
    /// </summary>
    void InstallApp(string apkPath) {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("install", apkPath);

    }

   


    /// <summary>
    /// A non-zero code hides the notes panel; with code 0 the title and content come from the data
    /// object.
    /// </summary>
    private void ResolverContent(JsonData json) {
        if(VersionGo == null) {
            return;
        }
        int code = int.Parse(json["code"].ObjToString());
        if (code != 0) {
            VersionGo.SetActive(false);         
            return;
        }
        JsonData data = json["data"];
        VersionGo.SetActive(true);
        contenText.text = data["AndroidUnityApkContent"].ObjToString();
        titleText.text = data["AndroidUnityApkTitle"].ObjToString();
    }
}
