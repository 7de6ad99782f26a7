// Stand-in for UnityEngine.UI.Text (engine not available here).
using System.Text.RegularExpressions;

namespace UnityEngine.UI
{
    // Keeps the text and its settings; the preferred size is estimated from the characters and
    // the font size (nothing is laid out or drawn).
    public class Text : MaskableGraphic
    {
        [SerializeField] private Font m_Font;
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] private FontStyle m_FontStyle = FontStyle.Normal;
        [SerializeField] private TextAnchor m_Alignment = TextAnchor.UpperLeft;
        [SerializeField] private bool m_RichText = true;
        [SerializeField] private bool m_BestFit;
        [SerializeField] private float m_LineSpacing = 1f;
        [SerializeField] private HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;
        [SerializeField] private VerticalWrapMode m_VerticalOverflow = VerticalWrapMode.Truncate;

        private static readonly Regex s_RichTextTag = new Regex("</?(b|i|size|color|material|quad)(=[^>]*)?>");

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? string.Empty; }
        }

        public Font font
        {
            get { return m_Font; }
            set { m_Font = value; }
        }

        public int fontSize
        {
            get { return m_FontSize; }
            set { m_FontSize = value; }
        }

        public FontStyle fontStyle
        {
            get { return m_FontStyle; }
            set { m_FontStyle = value; }
        }

        public TextAnchor alignment
        {
            get { return m_Alignment; }
            set { m_Alignment = value; }
        }

        public bool supportRichText
        {
            get { return m_RichText; }
            set { m_RichText = value; }
        }

        public bool resizeTextForBestFit
        {
            get { return m_BestFit; }
            set { m_BestFit = value; }
        }

        public float lineSpacing
        {
            get { return m_LineSpacing; }
            set { m_LineSpacing = value; }
        }

        public HorizontalWrapMode horizontalOverflow
        {
            get { return m_HorizontalOverflow; }
            set { m_HorizontalOverflow = value; }
        }

        public VerticalWrapMode verticalOverflow
        {
            get { return m_VerticalOverflow; }
            set { m_VerticalOverflow = value; }
        }

        // The text as shown: without rich-text tags when they are interpreted.
        private string shownText
        {
            get { return m_RichText ? s_RichTextTag.Replace(m_Text, string.Empty) : m_Text; }
        }

        // A wide (CJK, full-width) character takes the font size; any other half of it.
        private float CharWidth(char c)
        {
            return c >= '\u2E80' ? m_FontSize : m_FontSize * 0.5f;
        }

        private float LineWidth(string line)
        {
            float width = 0f;
            foreach (char c in line)
                width += CharWidth(c);
            return width;
        }

        public virtual float preferredWidth
        {
            get
            {
                float max = 0f;
                foreach (string line in shownText.Split('\n'))
                    max = Mathf.Max(max, LineWidth(line));
                return max;
            }
        }

        // Lines (wrapped at the rectangle's width when wrapping) times the line height.
        public virtual float preferredHeight
        {
            get
            {
                float wrapWidth = 0f;
                if (m_HorizontalOverflow == HorizontalWrapMode.Wrap && rectTransform != null)
                    wrapWidth = rectTransform.rect.width;
                int lines = 0;
                foreach (string line in shownText.Split('\n'))
                {
                    lines++;
                    if (wrapWidth <= 0f)
                        continue;
                    float width = 0f;
                    foreach (char c in line)
                    {
                        float w = CharWidth(c);
                        if (width > 0f && width + w > wrapWidth)
                        {
                            lines++;
                            width = 0f;
                        }
                        width += w;
                    }
                }
                // The font, fontStyle and best fit play no part in this estimate. Three lines at
                // size 14 with spacing 1 give 42 whatever font is set, while Unity's Text measures
                // the font's glyphs and, with best fit on, the size it shrinks to.
                return lines * m_FontSize * m_LineSpacing;
            }
        }
    }
}
