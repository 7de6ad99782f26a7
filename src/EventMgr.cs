/*
 * Keeps a table of listeners keyed by integer message code, where each code holds one listener
 * holder whose delegate type is fixed by the type arguments of the first AddEventListener for that
 * code. AddEventListener and RemoveEventListener attach and detach delegates, and EventTrigger
 * looks up the code and invokes whatever is attached, synchronously on the caller's thread. A
 * separate list of queued Actions is drained from the front by UpdateAction, with an optional cap
 * per call. Clear drops every code at once, so listeners must register again afterwards.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class EventMgr : Singleton<EventMgr>
{
    /// <summary>
    /// Queue of pending callbacks that UpdateAction runs in insertion order; index 0 is always the
    /// next one to run.
    /// </summary>
    List<Action> AsyncThreadAction = new List<Action>();
    /// <summary>
    /// Drains queued actions one at a time until the queue is empty, and the default of -1 means no
    /// cap. With a cap, at most nMaxAction actions run, e.g. 3 runs three actions, and 0 runs none.
    /// </summary>
    public void UpdateAction(int nMaxAction = -1)
    {
        int nIndex = 0;
        while(nMaxAction == -1 || nIndex++ < nMaxAction)
        {
            if(!UpdateAction())
            {
                break;
            }
        }
    }   

    /// <summary>
    /// Runs the front action, then removes it, and returns whether anything is left so the caller
    /// knows whether to continue. An empty queue returns false without doing anything.
    /// </summary>
    private bool UpdateAction()
    {
        if(AsyncThreadAction.Count <=0)
            return false;
        if (AsyncThreadAction[0] != null)
        {
            AsyncThreadAction[0]();
            // Removal happens after the call, so an action that throws stays at the front of the
            // queue.
            AsyncThreadAction.Remove(AsyncThreadAction[0]);
        }
        else
        {
            AsyncThreadAction.RemoveAt(0);
        }
        if(AsyncThreadAction.Count <=0)
            return false;
        return true;
    }

    /// <summary>
    /// 事件字典
    /// </summary>
    Dictionary<int, IEventInfo> eventDic = new Dictionary<int, IEventInfo>();
    #region 注册
    /// <summary>
    /// 事件监听
    /// </summary>
    /// <typeparam name="T1">参数类型T1</typeparam>
    /// <typeparam name="T2">参数类型T2</typeparam>
    /// <typeparam name="T3">参数类型T3</typeparam>
    /// <param name="constcode">消息Code</param>
    /// <param name="action">消息</param>
    public void AddEventListener<T1, T2, T3>(int constcode, Action<T1, T2, T3> action)
    {
        // If the code already exists, the stored holder is cast to the three-argument type. If the
        // code was first registered with different type arguments, the as-cast yields null and the
        // += throws NullReferenceException, so each code must keep one signature everywhere.
        IEventInfo eventInfo;
        if (eventDic.TryGetValue(constcode,out eventInfo))
            (eventInfo as EventInfo<T1, T2, T3>).actions += action; //先查找有没有这个事件 有的话就+= 
        else
            eventDic.Add(constcode, new EventInfo<T1, T2, T3>(action));//没有就创建
    }
    /// <summary>
    /// 事件监听
    /// </summary>
    /// <typeparam name="T1">参数类型T1</typeparam>
    /// <typeparam name="T2">参数类型T2</typeparam>
    /// <param name="constcode">消息Code</param>
    /// <param name="action">消息</param>
    public void AddEventListener<T1, T2>(int constcode, Action<T1, T2> action)
    {
        IEventInfo eventInfo;
        if (eventDic.TryGetValue(constcode, out eventInfo))
            (eventInfo as EventInfo<T1, T2>).actions += action;
        else
            eventDic.Add(constcode, new EventInfo<T1, T2>(action));
    }
    /// <summary>
    /// 事件监听
    /// </summary>
    /// <typeparam name="T">类型1</typeparam>
    /// <param name="constcode">消息Code</param>
    /// <param name="action">消息</param>
    public void AddEventListener<T>(int constcode, Action<T> action)
    {
        IEventInfo eventInfo;
        if (eventDic.TryGetValue(constcode, out eventInfo))
            (eventInfo as EventInfo<T>).actions += action;
        else
            eventDic.Add(constcode, new EventInfo<T>(action));
    }
    /// <summary>
    /// 事件监听
    /// </summary>
    /// <param name="constcode">消息Code</param>
    /// <param name="action">消息</param>
    public void AddEventListener(int constcode, Action action)
    {
        IEventInfo eventInfo;
        // Adding the same method twice attaches it twice, so one trigger calls it twice, and each
        // RemoveEventListener call detaches only one copy.
        if (eventDic.TryGetValue(constcode, out eventInfo))
            (eventInfo as EventInfo).actions += action;
        else
            eventDic.Add(constcode, new EventInfo(action));
    }
    #endregion
    #region 触发
    /// <summary>
    /// 触发事件
    /// </summary>
    /// <typeparam name="T1">参数类型T1</typeparam>
    /// <typeparam name="T2">参数类型T2</typeparam>
    /// <typeparam name="T3">参数类型T3</typeparam>
    /// <param name="constcode">消息Code</param>
    /// <param name="t1">参数1</param>
    /// <param name="t2">参数2</param>
    /// <param name="t3">参数3</param>
    public void EventTrigger<T1, T2, T3>(int constcode, T1 t1, T2 t2, T3 t3)
    {
        // Triggering a code that nobody registered does nothing. The ?. skips the call when every
        // listener has been removed and the delegate is null, but a holder with a different
        // signature still makes the cast null and throws.
        IEventInfo eventInfo;
        if (eventDic.TryGetValue(constcode,out eventInfo))
        {
            (eventInfo as EventInfo<T1, T2, T3>).actions?.Invoke(t1, t2, t3);
        }
    }
    /// <summary>
    /// 触发事件
    /// </summary>
    /// <typeparam name="T1">参数类型T1</typeparam>
    /// <typeparam name="T2">参数类型T2</typeparam>
    /// <param name="constcode">消息Code</param>
    /// <param name="t1">参数1</param>
    /// <param name="t2">参数2</param>
    public void EventTrigger<T1, T2>(int constcode,T1 t1,T2 t2)
    {
        IEventInfo eventInfo;
        if (eventDic.TryGetValue(constcode,out eventInfo))
        { 
            (eventInfo as EventInfo<T1, T2>).actions?.Invoke(t1,t2);
        }
    }
    /// <summary>
    /// 触发事件
    /// </summary>
    /// <typeparam name="T">参数类型T</typeparam>
    /// <param name="constcode">消息Code</param>
    /// <param name="info">参数</param>
    public void EventTrigger<T>(int constcode,T info)
    {
        IEventInfo eventInfo;
        if (eventDic.TryGetValue(constcode, out eventInfo))
        {
            (eventInfo as EventInfo<T>).actions?.Invoke(info);
        }
    }
    /// <summary>
    /// 触发事件
    /// </summary>
    /// <param name="constcode">消息Code</param>
    public void EventTrigger(int constcode)
    {
        IEventInfo eventInfo;
        if (eventDic.TryGetValue(constcode, out eventInfo))
        {
            (eventInfo as EventInfo).actions?.Invoke();
        }
    }
    #endregion
    #region 取消注册
    /// <summary>
    /// 取消监听
    /// </summary>
    /// <typeparam name="T1">参数类型T1</typeparam>
    /// <typeparam name="T2">参数类型T2</typeparam>
    /// <typeparam name="T3">参数类型T3</typeparam>
    /// <param name="constcode">消息Code</param>
    /// <param name="action">消息</param>
    public void RemoveEventListener<T1, T2, T3>(int constcode, Action<T1, T2, T3> action)
    {
        // Removing never deletes the dictionary entry, even when the last listener goes, so the
        // code keeps its signature and a later add reuses the same holder. Removing from an
        // unknown code does nothing.
        IEventInfo eventInfo;
        if (eventDic.TryGetValue(constcode, out eventInfo))
            (eventInfo as EventInfo<T1, T2, T3>).actions -= action;//有这个事件就-=
    }
    /// <summary>
    /// 取消监听
    /// </summary>
    /// <typeparam name="T1">参数类型T1</typeparam>
    /// <typeparam name="T2">参数类型T2</typeparam>
    /// <param name="constcode">消息Code</param>
    /// <param name="action">消息</param>
    public void RemoveEventListener<T1, T2>(int constcode, Action<T1, T2> action)
    {
        IEventInfo eventInfo;
        if (eventDic.TryGetValue(constcode, out eventInfo))
            (eventInfo as EventInfo<T1, T2>).actions -= action;
    }
    /// <summary>
    /// 取消监听
    /// </summary>
    /// <typeparam name="T">参数类型T</typeparam>
    /// <param name="constcode">消息Code</param>
    /// <param name="action">消息</param>
    public void RemoveEventListener<T>(int constcode, Action<T> action)
    {
        IEventInfo eventInfo;
        if (eventDic.TryGetValue(constcode, out eventInfo))
            (eventInfo as EventInfo<T>).actions -= action;
    }
    /// <summary>
    /// 取消监听
    /// </summary>
    /// <param name="constcode">消息Code</param>
    /// <param name="action">消息</param>
    public void RemoveEventListener(int constcode, Action action)
    {
        IEventInfo eventInfo;
        if(eventDic.TryGetValue(constcode, out eventInfo))
        (eventInfo as EventInfo).actions-= action;
    }
    #endregion
    #region 清除注册
    /// <summary>
    /// 清除所有监听事件
    /// </summary>
    public void Clear()
    {
        // Drops every code and its holder, so after this any code may be registered again with a
        // new signature.
        eventDic.Clear();
    }
    #endregion 
}
