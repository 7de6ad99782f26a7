/*
 * Event numbers on the older bus (EventManager.instance.getSyncListenEventManager) for returning to
 * a page: the same numbers that CHomePageWindow.UpdatePage and the raisers that pass literals use.
 */
public class EventManagerIndex
{
    public enum ToIndex
    {
        //页面滚动位置<float>
        TOINDEX_POINTVIEWCONTENTPOSY = 1003,
        //回到页面<CHomePageWindow.HomePageWidget>
        TOINDEX_TOWIDGET = 1103,
        TOINDEX_RELEASEWORDS = 1105,
        //退出登录
        TOINDEX_RETURNLOGIN = 1110,
    }
}
