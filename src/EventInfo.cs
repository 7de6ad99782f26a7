/*
 * EventMgr's listener holders: one per event code, carrying the delegate of that code's signature.
 */
using System;

public class EventInfo : IEventInfo
{
    public Action actions;

    public EventInfo(Action action)
    {
        actions += action;
    }
}

public class EventInfo<T> : IEventInfo
{
    public Action<T> actions;

    public EventInfo(Action<T> action)
    {
        actions += action;
    }
}

public class EventInfo<T1, T2> : IEventInfo
{
    public Action<T1, T2> actions;

    public EventInfo(Action<T1, T2> action)
    {
        actions += action;
    }
}

public class EventInfo<T1, T2, T3> : IEventInfo
{
    public Action<T1, T2, T3> actions;

    public EventInfo(Action<T1, T2, T3> action)
    {
        actions += action;
    }
}
