/*
 * Test behaviour that exercises networking and string calls. Start downloads a JSON file under
 * HttpCode.HttpBaseUrl through rDownload, logs the results of StringBuilder.Insert and
 * string.Remove, and spawns a Resources prefab under this object. GetRequest posts to the version
 * endpoint and logs two fields of the reply.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using LitJson;
using System.Security.Cryptography;
using System.Text;

public class WebTest : MonoBehaviour
{
    string str = "王小明测试字符串";
    StringBuilder stringBuilder = new StringBuilder();
    private void Start()
    {
        StartCoroutine(rDownload(HttpCode.HttpBaseUrl + "res/73classroom2_PC/Hotfix/win/vhotfix_pc00_00.json"));


        stringBuilder.Append(str);
        // Insert at index 2 puts the new text after the first two characters of str.
        stringBuilder.Insert(2,"牛啊牛啊");
        Debug.LogError("StringBuilder--"+ stringBuilder.ToString() );

        // Remove(3) keeps only the first three characters, so the log shows length 3.
        str = str.Remove(3);
        Debug.LogError(str + ",长度" + string.Format("{0}", str.Length));
       
       
        GameObject go = Instantiate(Resources.Load<GameObject>("K/Science/Cube"));
        go.transform.position = Vector3.zero;
        // Assigning parent keeps the world position, so the instance stays at the origin.
        go.transform.parent = this.transform;

    }



    public IEnumerator GetRequest()
    {
        string url = HttpCode.HttpBaseUrl + "Version/GetVersion";
        using (UnityWebRequest webRequest = UnityWebRequest.Post(url,""))
        {
            webRequest.SetRequestHeader("Token", "YOUR_API_TOKEN");
            webRequest.SetRequestHeader("Client", SystemInfo.deviceUniqueIdentifier);
            webRequest.SetRequestHeader("Platform","2");

            // On every exit, including the yield break below, the using block disposes the
            // request.
            yield return webRequest.SendWebRequest();
            if (webRequest.isHttpError || webRequest.isNetworkError)
            {
                Debug.LogError(webRequest.error+"\n"+ webRequest.downloadHandler.text);
                yield break;
            }
            else
            {
                Debug.LogError(webRequest.downloadHandler.text);
            }
            try
            {
                JsonData json = JsonMapper.ToObject(webRequest.downloadHandler.text);
                // Reads data.CreateTime and data.AndroidUnityApkContent; a missing key or invalid
                // JSON throws and is caught below, which logs the raw body.
                Debug.LogError(json["data"]["CreateTime"] .ToString() + "\n" +json["data"]["AndroidUnityApkContent"] .ToString());
            }
            catch (System.Exception e)
            {
                Debug.LogError(e.Message + "\n" + webRequest.downloadHandler.text);
            }
        }
    }




    public IEnumerator rDownload(string url)
    {
        Debug.LogError("url--" + url);
        UnityWebRequest request = new UnityWebRequest(url);
        request.downloadHandler = new DownloadHandlerBuffer();
        request.SendWebRequest();
        // Polls once per frame; the loop ends on completion or on the first error it sees.
        while (!request.isDone)
        {
            if (request.isNetworkError || request.isHttpError)
            {
                Debug.LogError(request.downloadHandler.text);
                break;
            }
            if (request.downloadedBytes > 0)
            {
               // Logs kilobytes received so far, e.g. 2048 bytes show as 2.
               Debug.LogError(url + " - request.downloadedBytes; - " + request.downloadedBytes / 1024f);
            }
           yield return new WaitForEndOfFrame();           
        }
        // Errors are checked again after the loop because a request can fail on the same frame it
        // finishes.
        if (request.isNetworkError || request.isHttpError)
        {
            Debug.LogError("Error " + request.error + " " + url);
            request.Dispose();
            yield break;
        }
        request.Dispose();
    }

}
