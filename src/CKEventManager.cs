/*
 * The event bus inside a knowledge point: its runtimes register with AddKEvent and are told the id
 * of every event raised with NotifyKListener.
 */
using System;

public class CKEventManager
{
    private static CKEventManager _instance;
    public static CKEventManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CKEventManager();
            }
            return _instance;
        }
    }

    // The older bus under the knowledge point's name: the same ListenEventManager as EventManager's.
    public ListenEventManager getSyncListenEventManager
    {
        get { return EventManager.instance.getSyncListenEventManager; }
    }

    private Action<int> m_KEvents;

    public void AddKEvent(Action<int> kEvent)
    {
        m_KEvents += kEvent;
    }

    public void NotifyKListener(int eventID)
    {
        if (m_KEvents != null)
        {
            m_KEvents(eventID);
        }
    }
}
