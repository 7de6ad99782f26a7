/*
 * A short message shown on top of the screens (under the "UIRoot" canvas): ShowTips puts the text
 * up and, unless told to keep it, takes it down after m_ShowTime seconds. A later tip replaces the
 * one showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommonTips : MonoSingleton<CommonTips>
{
    public static CommonTips instance { get { return GetInst(); } }
    public Text m_TipText;
    public float m_ShowTime = 2f;

    void Awake()
    {
        if (m_TipText == null)
        {
            GameObject textObj = new GameObject("TipText", typeof(RectTransform));
            textObj.transform.SetParent(transform, false);
            m_TipText = textObj.AddComponent<Text>();
        }
        GameObject uiRoot = GameObject.Find("UIRoot");
        if (uiRoot != null)
        {
            transform.SetParent(uiRoot.transform, false);
        }
        m_TipText.gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示提示; isAutoHide为false时提示一直显示到下一条提示
    /// </summary>
    public void ShowTips(string tips, bool isAutoHide = true)
    {
        Debug.Log("CommonTips:" + tips);
        m_TipText.text = tips;
        m_TipText.gameObject.SetActive(true);
        transform.SetAsLastSibling();
        CancelInvoke("HideTips");
        if (isAutoHide)
        {
            Invoke("HideTips", m_ShowTime);
        }
    }

    void HideTips()
    {
        m_TipText.gameObject.SetActive(false);
    }
}
