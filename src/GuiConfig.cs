/*
 * The server the app is built to request and the one it actually requests: PostMgr.GetPostUrl
 * puts the host setting (HttpCode.HttpBaseUrl) in place of the built-in host. They differ when
 * the host points the app at another server (ShowSystemInfo shows it then).
 */
public class GuiConfig
{
    public static string Server_HttpRequest_Path
    {
        get { return "http://api.readerapp.example/"; }
    }

    public static string Server_HttpRequest_Path_Actual
    {
        get { return PostMgr.GetPostUrl(Server_HttpRequest_Path); }
    }
}
