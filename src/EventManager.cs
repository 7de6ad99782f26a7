/*
 * Holds the application's one ListenEventManager bus (the older event bus, keyed by int codes).
 */
public class EventManager
{
    static EventManager _instance;
    ListenEventManager m_SyncListenEventManager = new ListenEventManager();

    public static EventManager instance
    {
        get
        {
            if (_instance == null)
                _instance = new EventManager();
            return _instance;
        }
    }

    public ListenEventManager getSyncListenEventManager
    {
        get { return m_SyncListenEventManager; }
    }
}
