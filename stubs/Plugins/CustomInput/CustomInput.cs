// Stand-in for the CustomInput plug-in (an on-screen keyboard over the game): Show opens it for one field;
// no keyboard is drawn here, so the text comes from Submit (a test or a host), which hands it to the field's callback.
using System;

public class CustomInput
{
    public enum InputTpye
    {
        defaut,
        number,
    }

    static Action<string, int> s_Callback;
    static int s_InstanceID;
    static int s_CharacterLimit;

    public static bool IsShowing { get; private set; }
    public static string Text { get; private set; }
    public static bool IsPassword { get; private set; }
    public static InputTpye Type { get; private set; }

    public static void Show(string text, bool isPassword, InputTpye type, int instanceID, Action<string, int> callback, int characterLimit)
    {
        Text = text;
        IsPassword = isPassword;
        Type = type;
        s_InstanceID = instanceID;
        s_Callback = callback;
        s_CharacterLimit = characterLimit;
        IsShowing = true;
    }

    /// <summary>Enters text on the open keyboard and closes it: the field gets the text, cut to its limit.</summary>
    public static bool Submit(string text)
    {
        if (!IsShowing)
            return false;
        IsShowing = false;
        if (text != null && s_CharacterLimit > 0 && text.Length > s_CharacterLimit)
            text = text.Substring(0, s_CharacterLimit);
        Action<string, int> callback = s_Callback;
        s_Callback = null;
        callback?.Invoke(text, s_InstanceID);
        return true;
    }

    /// <summary>Closes the keyboard without entering anything: the field keeps its text.</summary>
    public static void Hide()
    {
        if (IsShowing)
            Submit(null);
    }
}
