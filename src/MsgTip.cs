/*
 * A short message over ModifyPanel: InitMsgTip sets its text; once shown it hides itself after 3
 * seconds, like ModifyTip.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MsgTip : MonoBehaviour
{
    public Text m_lbMsg;

    public void InitMsgTip(string msg)
    {
        m_lbMsg.text = msg;
    }

    private void OnEnable()
    {
        StartCoroutine(Close());
    }

    IEnumerator Close()
    {
        yield return new WaitForSeconds(3);
        gameObject.SetActive(false);
    }
}
