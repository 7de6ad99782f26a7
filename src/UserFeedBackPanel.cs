/*
 * Feedback form that posts the feedback text and contact field to the server and reports the
 * result through the shared CommonTips popup. Both fields are cleared only on success.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UserFeedBackPanel : MonoBehaviour
{
    public CustomInputText inputFieldContactWay;
    public CustomInputText inputFieldFeedBack;
    
    public Button btnSubmit;
    public Button btnBack;
    public Text tiptextParent;
    public Text tiptextChild;
    public GameObject tipGo;

    private void Start()
    {
        btnBack.onClick.AddListener(delegate ()
        {
            EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<int>(103,3);
        });
        btnSubmit.onClick.AddListener(SubmitFeedBack);
    }


    private void SubmitFeedBack()
    {
        // Both fields are sent as typed, with no local check; the first argument is a fixed "0".
        Singleton<PostMgr>.GetInst().GetNewsComment("0",inputFieldFeedBack.text,inputFieldContactWay.text, ResolverJson);
    }

    private void SetTip(string str)
    {
        StartCoroutine(OpenTIP(str));
    }

    /// <summary>
    /// Writes the same text into both labels, shows the tip object, then hides it after one second
    /// of scaled time.
    /// </summary>
    IEnumerator OpenTIP(string str)
    {
        tiptextChild.text = tiptextParent.text = str;
        tipGo.SetActive(true);
        yield return new WaitForSeconds(1.0f);
        tipGo.SetActive(false);
    }

    private void ResolverJson(JsonData jsonData)
    {
        // code must parse as an int; a missing or malformed value throws before any tip is shown.
        int code = int.Parse(ObjectExt.ObjToString(jsonData["code"], string.Empty));
        if (code != 0)
        {
            string message = ObjectExt.ObjToString(jsonData["msg"], string.Empty);
            MonoSingleton<CommonTips>.GetInst().ShowTips(message, false);
        }
        else
        {
            // On code 0, data must parse as a bool before the fields are cleared and the success
            // tip is shown.
            bool data = bool.Parse(ObjectExt.ObjToString(jsonData["data"], string.Empty));
            inputFieldContactWay.text = string.Empty;
            inputFieldFeedBack.text = string.Empty;
            MonoSingleton<CommonTips>.GetInst().ShowTips("提交成功", false);
        }
    }





}
