/*
 * A short notice over the knowledge point (a load failure, "已收藏"...): Init puts the message in
 * its text; the caller shows and hides the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadError : MonoBehaviour
{
    public Text m_lbTips;

    public void Init(string tips)
    {
        m_lbTips.text = tips;
    }
}
