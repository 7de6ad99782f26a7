/*
 * Wraps an InputField so it can be edited through the CustomInput keyboard. Unless forceDefault is
 * set, Start disables the InputField and adds a button on its text object that opens the keyboard.
 * The entered text is kept in _inputText, shown masked for password fields, and reported through
 * onValueChanged. With forceDefault the InputField works normally and its own change event is
 * forwarded. Start must run before ShowCustomInput, which uses the field it assigns.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


[RequireComponent(typeof(InputField))]
public class CustomInputText : MonoBehaviour
{
    /// <summary>
    /// 强制使用默认的InputField（不用CustomInput）
    /// </summary>
    [SerializeField]
    private bool forceDefault = false;

    /// <summary>
    /// Holds the value in custom mode; the text component only shows a display copy, masked for
    /// passwords.
    /// </summary>
    private string _inputText = string.Empty;

    private InputField _inputField = null;

    public InputField.OnChangeEvent onValueChanged = new InputField.OnChangeEvent();

    public InputField inputField
    {
        get { return _inputField; }
    }

    void Start()
    {
        _inputField = gameObject.GetComponent<InputField>();
        SetCustomInput();
        if (!IsDefaultMode())
        {
            return;
        }
        else
        {
            _inputField.onValueChanged.AddListener((string s) =>
            {
                if (onValueChanged != null)
                {
                    onValueChanged.Invoke(_inputField.text);
                }
            });
        }
    }

    /// <summary>
    /// 是否是默认的输入框
    /// </summary>
    private bool IsDefaultMode()
    {
        if (forceDefault)
        {
            return true;
        }
        return false;
    }
    private void SetCustomInput()
    {
        if (IsDefaultMode()) return;

        {
            // The button reuses the field's target graphic with color tint, so clicking the text
            // gives the usual pressed feedback and opens the keyboard.
            Button btn = _inputField.textComponent.gameObject.AddComponent<Button>();
            btn.targetGraphic = _inputField.targetGraphic;
            btn.transition = Selectable.Transition.ColorTint;
            btn.onClick.AddListener(() =>
            {
                ShowCustomInput();
            });


        }
        // With the InputField disabled it no longer takes input itself, so edits come only through
        // the keyboard callback.
        _inputField.enabled = false;
    }

    public void ShowCustomInput()
    {
        if (IsDefaultMode()) return;
        CustomInput.InputTpye inputType = CustomInput.InputTpye.defaut;
        if (_inputField.contentType == InputField.ContentType.IntegerNumber)
        {
            inputType = CustomInput.InputTpye.number;
        }

        //实例ID
        int instanceID = gameObject.GetInstanceID();

        //限制
        int characterLimit = _inputField.characterLimit;
        // An InputField limit of 0 or below means no limit, so it is passed on as 10000.
        if (characterLimit <= 0) characterLimit = 10000;

        CustomInput.Show(_inputText, false, inputType, instanceID, (string data, int insID) =>
        {
            // A null result leaves the text unchanged; anything else goes through the text setter,
            // which updates the display, the placeholder and the event.
            if (data != null)
            {
                this.text = data;
            }
        },

        characterLimit);


    }

    public int characterLimit
    {
        get
        {
            if (_inputField == null)
            {
                // Fetched lazily so this property works even before Start has run.
                _inputField = gameObject.GetComponent<InputField>();
            }
            return _inputField.characterLimit;
        }
        set
        {
            if (_inputField == null)
            {
                _inputField = gameObject.GetComponent<InputField>();
            }
            _inputField.characterLimit = value;
        }
    }

    public string text
    {
        get
        {
            if (IsDefaultMode())
            {
                if (_inputField == null)
                {
                    _inputField = gameObject.GetComponent<InputField>();
                }
                return _inputField.text;
            }
            else
            {
                return _inputText;
            }

        }
        set
        {
            if (IsDefaultMode())
            {
                if (_inputField == null)
                {
                    _inputField = gameObject.GetComponent<InputField>();
                }
                _inputField.text = value;
            }
            else
            {
                bool isChanging = false;

                // The event fires only on a real change, but the display and placeholder are
                // refreshed every time. Setting "abc" on a password field shows "***" and hides
                // the placeholder; setting it again raises nothing.
                if (_inputText != value)
                {
                    _inputText = value;
                    isChanging = true;
                }

                if (_inputField == null)
                {
                    _inputField = gameObject.GetComponent<InputField>();
                }
                _inputField.textComponent.text = GetShowText(_inputText);

                if (string.IsNullOrEmpty(_inputText))
                {
                    _inputField.placeholder.gameObject.SetActive(true);
                }
                else
                {
                    _inputField.placeholder.gameObject.SetActive(false);
                }
                if (isChanging && onValueChanged != null)
                {
                    onValueChanged.Invoke(_inputText);
                }
            }
        }
    }

    /// <summary>
    /// 获取显示的内容
    /// </summary>
    private string GetShowText(string txt)
    {
        if (_inputField.contentType == InputField.ContentType.Password)
        {
            txt = GetRepeatText(txt);
        }
        return txt;
    }

    /// <summary>
    /// 获取重复的文本
    /// </summary>
    private string GetRepeatText(string txt, string repeatText = "*")
    {
        if (string.IsNullOrEmpty(txt))
        {
            return "";
        }
        // Builds the mask one character at a time, one repeatText per input character, e.g. "abcd"
        // becomes "****"; null or empty gives an empty string.
        int strLength = txt.Length;
        txt = string.Empty;
        for (int i = 0; i < strLength; i++)
        {
            txt += repeatText;
        }
        return txt;
    }
}
