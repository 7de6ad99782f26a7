/*
 * The activation screen's shared text: the code last typed into the activation field (kept when the
 * field loses focus) and the code last pasted into it from the clipboard.
 */
public class ActivatePanel
{
    public static string lastActivate = string.Empty;
    public static string nowActivate = string.Empty;
}
