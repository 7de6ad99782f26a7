/*
 * Lets the user pick a save location with the Windows save-file dialog, then downloads the
 * document at url to it. DownL fills the OpenFileName struct, and only if the dialog returns true
 * does it start the DownLoad coroutine with the chosen path.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

using System.Runtime.InteropServices;

public class DownLoadTable : MonoBehaviour
{
    public Button btndownLoad;
    public string url = "http://files.example/template/application-form.docx";
    string path = string.Empty;
    void Start()
    {
        btndownLoad.onClick.AddListener(() => { DownL();});
    }
    private void DownL()
    {
        OpenFileName ofn = new OpenFileName();
        ofn.structSize = Marshal.SizeOf(ofn);
        ofn.filter = "Doc文件(*.docx)\0*.docx";
        // A 256-character buffer receives the chosen path and a 64-character buffer the file
        // title. Their lengths are passed as the maximum sizes.
        ofn.file = new string(new char[256]);
        ofn.maxFile = ofn.file.Length;
        ofn.fileTitle = new string(new char[64]);
        ofn.maxFileTitle = ofn.fileTitle.Length;
        // The dialog opens in the StreamingAssets folder, with slashes turned into backslashes for
        // the Windows path.
        ofn.initialDir = Application.streamingAssetsPath.Replace('/', '\\');//默认路径
        ofn.title = "选择保存路径";
        ofn.flags = 0x00080000 | 0x00001000 | 0x00000800 | 0x00000008;
        if (WindowDll.GetSaveFileName(ofn))
        {
            StartCoroutine(DownLoad(url, ofn.file));
        }
    }
    private IEnumerator DownLoad(string url, string path)
    {
        UnityWebRequest webRequest = UnityWebRequest.Get(url);
        yield return webRequest.SendWebRequest();
        if (!string.IsNullOrEmpty(webRequest.error))
        {
            Debug.LogError(webRequest.error);
            webRequest.Dispose();
            yield break;
        }
        byte[] File = webRequest.downloadHandler.data;
        webRequest.Dispose();
        // .docx is always appended to the chosen path. FileMode.Create overwrites any existing
        // file of that name.
        FileStream nFile = new FileStream(path + ".docx", FileMode.Create);
        nFile.Write(File, 0, File.Length);
        nFile.Close();
    }
}
