// Stand-in for UnityEngine.UI.InputField (engine not available here).
using System;
using System.Text;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // A text field: the text is validated and limited as it changes, shown in textComponent
    // (stars for passwords) with the placeholder shown while it is empty; onValueChanged runs on
    // each change and onEndEdit when editing ends.
    public class InputField : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum InputType { Standard, AutoCorrect, Password }
        public enum CharacterValidation { None, Integer, Decimal, Alphanumeric, Name, EmailAddress }
        public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }

        public delegate char OnValidateInput(string text, int charIndex, char addedChar);

        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] protected Text m_TextComponent;
        [SerializeField] protected Graphic m_Placeholder;
        [SerializeField] private ContentType m_ContentType = ContentType.Standard;
        [SerializeField] private InputType m_InputType = InputType.Standard;
        [SerializeField] private char m_AsteriskChar = '*';
        [SerializeField] private LineType m_LineType = LineType.SingleLine;
        [SerializeField] private CharacterValidation m_CharacterValidation = CharacterValidation.None;
        [SerializeField] private int m_CharacterLimit;
        [SerializeField] private bool m_ReadOnly;
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] protected string m_Text = string.Empty;

        private OnValidateInput m_OnValidateInput;
        [NonSerialized] private bool m_AllowInput;
        [NonSerialized] private int m_CaretPosition;

        public Text textComponent
        {
            get { return m_TextComponent; }
            set { m_TextComponent = value; UpdateLabel(); }
        }

        public Graphic placeholder
        {
            get { return m_Placeholder; }
            set { m_Placeholder = value; UpdateLabel(); }
        }

        public SubmitEvent onEndEdit
        {
            get { return m_OnEndEdit; }
            set { m_OnEndEdit = value; }
        }

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public OnValidateInput onValidateInput
        {
            get { return m_OnValidateInput; }
            set { m_OnValidateInput = value; }
        }

        public int characterLimit
        {
            get { return m_CharacterLimit; }
            set
            {
                m_CharacterLimit = Math.Max(0, value);
                if (m_CharacterLimit > 0 && m_Text.Length > m_CharacterLimit)
                    SetText(m_Text.Substring(0, m_CharacterLimit), true);
            }
        }

        // Setting the content type sets the line type, input type and validation it stands for.
        public ContentType contentType
        {
            get { return m_ContentType; }
            set
            {
                m_ContentType = value;
                EnforceContentType();
            }
        }

        public LineType lineType
        {
            get { return m_LineType; }
            set { m_LineType = value; SetToCustomIfContentTypeIsNot(ContentType.Standard, ContentType.Autocorrected); }
        }

        public InputType inputType
        {
            get { return m_InputType; }
            // Any assignment here switches to Custom, even of the current value. Unity switches
            // only when the value actually changes.
            set { m_InputType = value; SetToCustom(); UpdateLabel(); }
        }

        public CharacterValidation characterValidation
        {
            get { return m_CharacterValidation; }
            set { m_CharacterValidation = value; SetToCustom(); }
        }

        public char asteriskChar
        {
            get { return m_AsteriskChar; }
            set { m_AsteriskChar = value; UpdateLabel(); }
        }

        public bool readOnly
        {
            get { return m_ReadOnly; }
            set { m_ReadOnly = value; }
        }

        public bool isFocused
        {
            get { return m_AllowInput; }
        }

        public int caretPosition
        {
            get { return m_CaretPosition; }
            set { m_CaretPosition = Mathf.Clamp(value, 0, m_Text.Length); }
        }

        public string text
        {
            get { return m_Text; }
            set { SetText(value, true); }
        }

        private void SetText(string value, bool sendCallback)
        {
            if (value == null)
                value = string.Empty;
            value = value.Replace("\0", string.Empty);
            if (m_LineType == LineType.SingleLine)
                value = value.Replace("\n", string.Empty).Replace("\t", string.Empty);
            if (m_OnValidateInput != null || m_CharacterValidation != CharacterValidation.None)
            {
                var sb = new StringBuilder(value.Length);
                foreach (char ch in value)
                {
                    char c = m_OnValidateInput != null ? m_OnValidateInput(sb.ToString(), sb.Length, ch) : Validate(sb.ToString(), sb.Length, ch);
                    if (c != 0)
                        sb.Append(c);
                }
                value = sb.ToString();
            }
            if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit)
                value = value.Substring(0, m_CharacterLimit);
            if (value == m_Text)
                return;
            m_Text = value;
            m_CaretPosition = Mathf.Clamp(m_CaretPosition, 0, m_Text.Length);
            if (sendCallback)
                m_OnValueChanged.Invoke(m_Text);
            UpdateLabel();
        }

        // Inserts one typed character at the caret, as a key press would: validated, refused when
        // read-only or at the character limit.
        internal bool TypeChar(char ch)
        {
            if (m_ReadOnly)
                return false;
            if (m_LineType == LineType.SingleLine && (ch == '\n' || ch == '\r' || ch == '\t'))
                return false;
            if (m_OnValidateInput != null)
                ch = m_OnValidateInput(m_Text, m_CaretPosition, ch);
            else if (m_CharacterValidation != CharacterValidation.None)
                ch = Validate(m_Text, m_CaretPosition, ch);
            if (ch == 0)
                return false;
            if (m_CharacterLimit > 0 && m_Text.Length >= m_CharacterLimit)
                return false;
            m_Text = m_Text.Insert(m_CaretPosition, ch.ToString());
            m_CaretPosition++;
            m_OnValueChanged.Invoke(m_Text);
            UpdateLabel();
            return true;
        }

        // The character as the validation accepts it, or 0 when refused.
        protected char Validate(string text, int pos, char ch)
        {
            switch (m_CharacterValidation)
            {
                case CharacterValidation.Integer:
                case CharacterValidation.Decimal:
                    bool cursorBeforeDash = pos == 0 && text.Length > 0 && text[0] == '-';
                    if (cursorBeforeDash)
                        return (char)0;
                    if (ch >= '0' && ch <= '9')
                        return ch;
                    if (ch == '-' && pos == 0)
                        return ch;
                    if (ch == '.' && m_CharacterValidation == CharacterValidation.Decimal && !text.Contains("."))
                        return ch;
                    return (char)0;
                case CharacterValidation.Alphanumeric:
                    return char.IsLetterOrDigit(ch) && ch < 128 ? ch : (char)0;
                case CharacterValidation.Name:
                    // In this stub a letter after the first keeps its case. Unity lower-cases a
                    // capital that follows neither a space nor an apostrophe. Unity also refuses a
                    // space or apostrophe that would touch another space or apostrophe on either
                    // side, while this stub checks only the character before it.
                    if (char.IsLetter(ch))
                        return pos == 0 || text[pos - 1] == ' ' ? char.ToUpper(ch) : ch;
                    if (ch == ' ' && pos > 0 && text[pos - 1] != ' ')
                        return ch;
                    if (ch == '\'' && pos > 0 && !text.Contains("'"))
                        return ch;
                    return (char)0;
                case CharacterValidation.EmailAddress:
                    if (char.IsLetterOrDigit(ch) && ch < 128)
                        return ch;
                    if (ch == '@' && !text.Contains("@"))
                        return ch;
                    // This stub lists '.' among the accepted symbols, so dots may repeat. Unity
                    // accepts a dot only when neither neighbouring character is already a dot.
                    if ("!#$%&'*+-/=?^_`{|}~.".IndexOf(ch) >= 0)
                        return ch;
                    return (char)0;
                default:
                    return ch;
            }
        }

        private void EnforceContentType()
        {
            switch (m_ContentType)
            {
                case ContentType.Standard:
                    m_InputType = InputType.Standard;
                    m_CharacterValidation = CharacterValidation.None;
                    break;
                case ContentType.Autocorrected:
                    m_InputType = InputType.AutoCorrect;
                    m_CharacterValidation = CharacterValidation.None;
                    break;
                case ContentType.IntegerNumber:
                    m_LineType = LineType.SingleLine;
                    m_InputType = InputType.Standard;
                    m_CharacterValidation = CharacterValidation.Integer;
                    break;
                case ContentType.DecimalNumber:
                    m_LineType = LineType.SingleLine;
                    m_InputType = InputType.Standard;
                    m_CharacterValidation = CharacterValidation.Decimal;
                    break;
                case ContentType.Alphanumeric:
                    m_LineType = LineType.SingleLine;
                    m_InputType = InputType.Standard;
                    m_CharacterValidation = CharacterValidation.Alphanumeric;
                    break;
                case ContentType.Name:
                    m_LineType = LineType.SingleLine;
                    m_InputType = InputType.Standard;
                    m_CharacterValidation = CharacterValidation.Name;
                    break;
                case ContentType.EmailAddress:
                    m_LineType = LineType.SingleLine;
                    m_InputType = InputType.Standard;
                    m_CharacterValidation = CharacterValidation.EmailAddress;
                    break;
                case ContentType.Password:
                    m_LineType = LineType.SingleLine;
                    m_InputType = InputType.Password;
                    m_CharacterValidation = CharacterValidation.None;
                    break;
                case ContentType.Pin:
                    m_LineType = LineType.SingleLine;
                    m_InputType = InputType.Password;
                    m_CharacterValidation = CharacterValidation.Integer;
                    break;
            }
            UpdateLabel();
        }

        private void SetToCustomIfContentTypeIsNot(params ContentType[] allowed)
        {
            if (Array.IndexOf(allowed, m_ContentType) < 0)
                m_ContentType = ContentType.Custom;
        }

        private void SetToCustom()
        {
            m_ContentType = ContentType.Custom;
        }

        // Shows the text (or stars) in textComponent and the placeholder only while empty.
        protected void UpdateLabel()
        {
            if (m_TextComponent != null)
                m_TextComponent.text = m_InputType == InputType.Password ? new string(m_AsteriskChar, m_Text.Length) : m_Text;
            if (m_Placeholder != null)
                m_Placeholder.enabled = string.IsNullOrEmpty(m_Text);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            UpdateLabel();
        }

        protected override void OnDisable()
        {
            DeactivateInputField();
            base.OnDisable();
        }

        // Starts editing: the caret goes to the end.
        public void ActivateInputField()
        {
            // Editing starts at once in this stub. Unity's ActivateInputField also returns when
            // there is no text component or font, and otherwise only flags the field so that
            // editing starts on its next LateUpdate.
            if (!IsActive() || !IsInteractable())
                return;
            m_AllowInput = true;
            m_CaretPosition = m_Text.Length;
        }

        // Ends editing and reports the text through onEndEdit.
        public void DeactivateInputField()
        {
            if (!m_AllowInput)
                return;
            m_AllowInput = false;
            m_OnEndEdit.Invoke(m_Text);
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
                return;
            ActivateInputField();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (!IsActive() || !IsInteractable())
                return;
            // On a field that is already focused, this stub ends editing. Unity's OnSubmit only
            // starts editing on an unfocused field and leaves a focused one as it is.
            if (!isFocused)
                ActivateInputField();
            else
                DeactivateInputField();
        }
    }
}
