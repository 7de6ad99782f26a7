/*
 * Mirrors an input field of up to six characters into a row of separate Text boxes. Clicking the
 * button plays an OGG clip fetched through NetworkMgr. On start, it shows a date taken from a time
 * request, falling back to the device date.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TestInput:  MonoBehaviour
{
    public Button testButton;

    public AudioSource testAudioClip;

    public Text textTest;


    public InputField inputField;

    Text[] inputFieldText;

    public Transform inputParent;

    string strLenght;
    int m_lastVcodeLength;

    void Start()
    {
        // Creates one box per child of inputParent; because indices up to 5 are written,
        // inputParent needs at least six Text children.
        inputFieldText = new Text[inputParent.childCount];

        for (int i = 0; i < inputFieldText.Length; i++)
        {
               
            inputFieldText[i] = inputParent.GetChild(i).GetComponent<Text>();
        }

        inputField.onValueChanged.AddListener((s) =>
        {
            if (s.Length <0 || s.Length > 6)
            {
               
                return;
            }
           
            strLenght = s;

            // Growing fills the box for the new last character, and shrinking clears the box just
            // past the new end; the loop below then rewrites every box up to the current length.
            if (s.Length > m_lastVcodeLength)
            {
                inputFieldText[strLenght.Length-1].text = s[s.Length -1].ToString();
            }
            else if (s.Length < m_lastVcodeLength)
            {
                inputFieldText[strLenght.Length ].text = "";
            }
            for (int i = 0; i < inputField.text.Length; i++)
            {
                inputFieldText[i].text = inputField.text[i].ToString();
            }
            m_lastVcodeLength = s.Length;

        });

        testButton.onClick.AddListener(() =>
        {
            Singleton<NetworkMgr>.GetInst().GetAudioClip(HttpCode.HttpBaseUrl + "res/HX/C3A2311Y011.ogg",(bool isSuccess, string msg, AudioClip audioClip) =>
            {
                if (audioClip != null )
                {
                    Debug.Log(isSuccess);
                    testAudioClip.clip = audioClip;
                    testAudioClip.Play();

                    DebugHelper.Log("111");
                }
               
            }, AudioType.OGGVORBIS);
        });

        StartCoroutine("StartTime");

    }
    IEnumerator StartTime()
    {
        WWW www = new WWW(HttpCode.HttpBaseUrl + "cgi-bin/gts/time5a.pr?a=1");

        yield return www;

        if (www.text == "" || www.text.Trim() == "")
        {
            textTest.text = System.DateTime.Now.Month + "_" + System.DateTime.Now.Day;
            Debug.Log("网络时间失败,改为获取系统时间");
        }
        else
        {
            // The first two characters of the response are dropped, and the rest is read as
            // milliseconds after the Unix epoch converted to local time, then shown as
            // year/month/day.
            string time = www.text.Substring(2);
            System.DateTime dt = System.DateTime.MinValue;
            dt = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)).AddMilliseconds(System.Convert.ToDouble(time));
            time = dt.ToString();
            textTest.text = dt.Year + "/" + dt.Month + "/" + dt.Day;
        }
    }
}
