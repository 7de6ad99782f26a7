/*
 * Assigns a font from Resources to every Text in three inspector lists, at most once: Start calls
 * SetFont, and a flag turns later calls into no-ops.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SetTextFont : MonoBehaviour
{
    public List<Text> m_TextToMSYH = new List<Text>();
    public List<Text> m_TextToMSYHBD = new List<Text>();
    public List<Text> m_TextToMSYHL = new List<Text>();
    private bool hasSetFont = false;

    void Start()
    {
        SetFont();
    }
    public void SetFont()
    {
        if (hasSetFont)
            return;
        // Set before any list is read, so labels added after the first call never get a font.
        hasSetFont = true;
        if (m_TextToMSYH.Count > 0)
        {
            // Loaded only for a non-empty list; a failed load gives null, which is then assigned
            // to each label.
            Font tempFont = Resources.Load("Font/MSYH", typeof(Font)) as Font;
            for (int i = 0; i < m_TextToMSYH.Count; i++)
            {
                m_TextToMSYH[i].font = tempFont;
            }
        }

        if (m_TextToMSYHBD.Count > 0)
        {
            Font tempFont = Resources.Load("Font/MSYHBD", typeof(Font)) as Font;
            for (int i = 0; i < m_TextToMSYHBD.Count; i++)
            {
                m_TextToMSYHBD[i].font = tempFont;
            }
        }

        if (m_TextToMSYHL.Count > 0)
        {
            Font tempFont = Resources.Load("Font/MSYHL", typeof(Font)) as Font;
            for (int i = 0; i < m_TextToMSYHL.Count; i++)
            {
                m_TextToMSYHL[i].font = tempFont;
            }
        }
    }
}
