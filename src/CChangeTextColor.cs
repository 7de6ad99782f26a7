/*
 * Recolors a Text among four colors set in the Inspector. Pointer enter and exit switch between
 * highlighted and normal on their own, and public methods let other code apply any of the four
 * states. Start falls back to a Text on the same GameObject, and every setter does nothing if no
 * Text was found.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CChangeTextColor : MonoBehaviour, IPointerExitHandler, IPointerEnterHandler
{
    public Text m_lbText;
    /// <summary>
    /// All four colors default to white, so nothing visibly changes until they are set.
    /// </summary>
    public Color m_NormalColor = Color.white;
    public Color m_HighlightedColor = Color.white;
    public Color m_PressedColor = Color.white;
    public Color m_DisabledColor = Color.white;

    // Use this for initialization
    void Start()
    {
        if (m_lbText == null)
        {
            m_lbText = GetComponent<Text>();
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (m_lbText != null)
        {
            m_lbText.color = m_NormalColor;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (m_lbText != null)
        {
            m_lbText.color = m_HighlightedColor;
        }
    }

    public void NormalColor()
    {
        if (m_lbText != null)
        {
            m_lbText.color = m_NormalColor;
        }
    }

    public void HighlightedColor()
    {
        if (m_lbText != null)
        {
            m_lbText.color = m_HighlightedColor;
        }
    }

    public void PressedColor()
    {
        if (m_lbText != null)
        {
            m_lbText.color = m_PressedColor;
        }
    }

    public void DisabledColor()
    {
        if (m_lbText != null)
        {
            m_lbText.color = m_DisabledColor;
        }
    }
}
