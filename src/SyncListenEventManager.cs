/*
 * Event names of the older bus (the ListenEventManager that EventManager.instance holds).
 * ET_ChangeInfoSaveChange (a changed profile was saved) is what CUserInfoWidget hears as 1002 to
 * show the new phone number.
 */
public class SyncListenEventManager
{
    public enum ListenEvnetType
    {
        ET_ChangeInfoSaveChange = 1002,
    }
}
