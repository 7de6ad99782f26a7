/*
 * Names of the windows the search bar opens: the login screen and the AR window.
 */
public class WindowsPath
{
    public const string WINDOW_LOGINPANEL = "LoginPanel";
    public const string WINDOW_CARWINDOW = "CARWindow";
}
