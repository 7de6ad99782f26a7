// Stand-in for the device's screen as text (stand-in only, no Unity counterpart): one line per object for the host's `screen` command.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.UI
{
    public static class ScreenText
    {
        // The UI components on one object as shown, e.g. `Button "OK"`-style parts joined by
        // ", ": `Text "abc"`, `Button`, `InputField "typed" (placeholder "hint")`, `Toggle on`,
        // `Dropdown [a|b|c] = b`, `Slider 0.5`, `Image`; empty when there is none. Disabled
        // components are left out; controls that can't be used say "(disabled)".
        public static string Describe(GameObject go)
        {
            if (go == null)
                return string.Empty;
            var parts = new List<string>();
            bool control = false;
            foreach (Component c in go.GetComponents<Component>())
            {
                var b = c as Behaviour;
                if (b != null && !b.enabled)
                    continue;
                string part = null;
                if (c is InputField field)
                {
                    part = "InputField " + Quote(field.inputType == InputField.InputType.Password ? new string(field.asteriskChar, field.text.Length) : field.text);
                    if (field.text.Length == 0 && field.placeholder is Text hint)
                        part += " (placeholder " + Quote(hint.text) + ")";
                }
                else if (c is Dropdown dropdown)
                {
                    var names = new List<string>();
                    foreach (Dropdown.OptionData option in dropdown.options)
                        names.Add(option.text ?? string.Empty);
                    part = "Dropdown [" + string.Join("|", names) + "]";
                    if (dropdown.value >= 0 && dropdown.value < names.Count)
                        part += " = " + names[dropdown.value];
                }
                else if (c is Toggle toggle)
                    part = "Toggle " + (toggle.isOn ? "on" : "off");
                else if (c is Slider slider)
                    part = "Slider " + slider.value.ToString(CultureInfo.InvariantCulture);
                else if (c is Scrollbar scrollbar)
                    part = "Scrollbar " + scrollbar.value.ToString(CultureInfo.InvariantCulture);
                else if (c is Button)
                    part = "Button";
                else if (c is ScrollRect)
                    part = "ScrollRect";
                else if (c is Text text)
                    part = "Text " + Quote(text.text);
                if (c is Selectable selectable && part != null)
                {
                    control = true;
                    if (!selectable.IsInteractable())
                        part += " (disabled)";
                }
                if (part != null)
                    parts.Add(part);
            }
            // Images are named only where nothing else on the object is (a control's image is
            // its background).
            if (parts.Count == 0 && !control)
            {
                foreach (Graphic g in go.GetComponents<Graphic>())
                {
                    if (!g.enabled)
                        continue;
                    if (g is Image image)
                        parts.Add(image.sprite != null && !string.IsNullOrEmpty(image.sprite.name) ? "Image " + image.sprite.name : "Image");
                    else if (g is RawImage)
                        parts.Add("RawImage");
                }
            }
            return string.Join(", ", parts);
        }

        private static string Quote(string s)
        {
            return "\"" + (s ?? string.Empty).Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "") + "\"";
        }
    }
}
