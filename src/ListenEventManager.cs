/*
 * Keeps two tables that map an int event code to a list of handlers, and dispatches notifications
 * through them. Handlers added with isListenAsyncThread false are called inside the notify call.
 * Handlers added with true are wrapped in closures that capture the argument and appended to a
 * pending list, which only UpdateAction drains, oldest first. Notify and Remove check both tables,
 * so one handler registered both ways runs once now and once later. A code's list is created on
 * the first add and dropped when its last handler is removed, so notifying a code with no handlers
 * does nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// 监听事件、通知监听事件
/// </summary>
public class ListenEventManager
{

    /// <summary>
    /// Maps an event code to a list of handlers that are invoked immediately. Each code holds one
    /// list type, either List&lt;Action&lt;T&gt;&gt; or List&lt;UserInfoChangeDelegate&gt;;
    /// registering the same code with another type makes the later casts throw.
    /// </summary>
    private Hashtable m_listenerMap=new Hashtable();


    /// <summary>
    /// Same shape as m_listenerMap, but notifications for these handlers are queued instead of
    /// called.
    /// </summary>
    private Hashtable m_AsyncListenerMap = new Hashtable();

    /// <summary>
    /// Pending calls in arrival order; the notify methods add entries, and they are consumed one at
    /// a time from index 0.
    /// </summary>
    private List<Action> AsyncThreadAction = new List<Action>(); 

    

    /// <summary>
    /// 更新线程中的方法
    /// </summary>
    public void UpdateAction(int nMaxAction = -1)
    {
        int nCurCount = 0;
        // With nMaxAction -1 this drains until the list is empty; otherwise at most nMaxAction
        // calls run, e.g. 3 runs three actions, and 0 runs none.
        while (nMaxAction == -1 || nCurCount++ < nMaxAction)
        {
            //如果执行方法不存在，则跳出
            if (UpdateAction() == false)
                break;
        }
    }

    /// <summary>
    /// 执行线程中的action
    /// </summary>
    bool UpdateAction()
    {
        // Runs the head entry, then removes it; removal comes after the call, so an action that
        // throws stays at the head. Returns false once nothing is left, which stops the outer
        // loop.
        if (AsyncThreadAction.Count <= 0)
            return false;

        if ((AsyncThreadAction[0] != null))
        {
            
            AsyncThreadAction[0]();

            //既然已经执行了，那么在队列中把它移除
            AsyncThreadAction.Remove(AsyncThreadAction[0]);
            
        }

        if (AsyncThreadAction.Count <= 0)
            return false;

        return true;

    }

    /// <summary>
    ///  添加事件数据监听
    /// </summary>
    /// <param name="constCode">事件常量</param>
    /// <param name="handler">监听事件回调</param>
    /// <typeparam name="T">监听事件参数类型</typeparam>
    public void AddListener<T>(int constCode, Action<T> handler, bool isListenAsyncThread = false)
    {
        // Null handlers are ignored. Unlike the UserInfoChangeDelegate overload, this one does not
        // check for duplicates, so adding the same handler twice makes it run twice per
        // notification.
        if (handler == null)
        {
            return;
        }

        Hashtable pTargetMap = (isListenAsyncThread == false) ? m_listenerMap : m_AsyncListenerMap;

        List<System.Action<T>> listDelegate = null;
        if (!pTargetMap.ContainsKey(constCode))
        {
            listDelegate = new List<System.Action<T>>();
            listDelegate.Add(handler);
            pTargetMap.Add(constCode, listDelegate);
        }
        else
        {
            listDelegate = (List<System.Action<T>>)pTargetMap[constCode];
            listDelegate.Add(handler);
        }
    }

    /// <summary>
    /// 添加无参数事件监听
    /// </summary>
    /// <param name="constCode">事件常量</param>
    /// <param name="changeCallback">监听事件回调</param>
    public void AddListener(int constCode, UserInfoChangeDelegate changeCallback, bool isListenAsyncThread = false)
    {
        if (changeCallback == null)
        {
            return;
        }

        Hashtable pTargetMap = (isListenAsyncThread == false) ? m_listenerMap : m_AsyncListenerMap;

        List<UserInfoChangeDelegate> listDelegate = null;
        if (!pTargetMap.ContainsKey(constCode))
        {
            listDelegate = new List<UserInfoChangeDelegate>();
            listDelegate.Add(changeCallback);
            pTargetMap.Add(constCode, listDelegate);
        }
        else
        {
            listDelegate = (List<UserInfoChangeDelegate>)pTargetMap[constCode];

            // Duplicate registrations of the same delegate are dropped here.
            if (listDelegate.Contains(changeCallback))
            {
                return;
            }
            listDelegate.Add(changeCallback);
        }
    }

    /// <summary>
    /// 移除无参数事件监听
    /// </summary>
    /// <param name="constCode">事件常量</param>
    /// <param name="changeCallback">监听事件回调</param>
    public void RemoveListener(int constCode, UserInfoChangeDelegate changeCallback)
    {
        if (changeCallback == null)
        {
            return;
        }

        if (m_listenerMap.ContainsKey(constCode))
        {
            RemoveListener(constCode, changeCallback, m_listenerMap);
        }
        if(m_AsyncListenerMap.ContainsKey(constCode))
        {
            RemoveListener(constCode, changeCallback, m_AsyncListenerMap);
        }
    }

    /// <summary>
    /// 移除事件监听
    /// </summary>
    /// <param name="constCode">事件常量</param>
    /// <param name="handler">监听事件回调</param>
    public void RemoveListener<T>(int constCode, Action<T> handler)
    {
        if (handler == null)
        {
            return;
        }

        if (m_listenerMap.ContainsKey(constCode))
        {
            RemoveListener(constCode, handler, m_listenerMap);
        }

        if (m_AsyncListenerMap.ContainsKey(constCode))
        {
            RemoveListener(constCode, handler, m_AsyncListenerMap);
        }
    }

    /// <summary>
    ///  移除监听
    /// </summary>
    /// <param name="constCode">监听事件回调</param>
    /// <param name="changeCallback">监听事件回调</param>
    /// <param name="map">判断main线程和子线程的map</param>
    private void RemoveListener(int constCode, UserInfoChangeDelegate changeCallback, Hashtable map)
    {
        // Callers check ContainsKey before calling, so the list cast here is present.
        List<UserInfoChangeDelegate> listDelegate = (List<UserInfoChangeDelegate>)map[constCode];
        if (listDelegate.Contains(changeCallback))
        {
            listDelegate.Remove(changeCallback);
            // Removing the last handler drops the code, so later notifies skip it through their
            // ContainsKey check.
            if (listDelegate.Count <= 0)
            {
                map.Remove(constCode);
            }
        }
    }

    /// <summary>
    ///  移除监听
    /// </summary>
    /// <param name="constCode">监听事件回调</param>
    /// <param name="handler">监听事件回调</param>
    /// <param name="map">判断main线程和子线程的map</param>
    private void RemoveListener<T>(int constCode, Action<T> handler, Hashtable map)
    {
        // Same removal rule as the UserInfoChangeDelegate version: an emptied list takes its code
        // out of the map.
        List<System.Action<T>> listDelegate = (List<System.Action<T>>)map[constCode];
        if (listDelegate.Contains(handler))
        {
            listDelegate.Remove(handler);
            if (listDelegate.Count <= 0)
            {
                map.Remove(constCode);
            }
        }
    }
    /// <summary>
    /// 无参数事件通知
    /// </summary>
    /// <param name="constCode">事件常量</param>
    public void NotifyListenerHasChange(int constCode)
    {
        if (m_listenerMap.ContainsKey(constCode))
        {
            NotifyListenerHasChange(constCode, m_listenerMap);
        }

        if (m_AsyncListenerMap.ContainsKey(constCode))
        {
            NotifyListenerHasChange(constCode, m_AsyncListenerMap);
        }
    }

    /// <summary>
    ///  事件通知
    /// </summary>
    /// <param name="constCode">事件常量</param>
    /// <param name="arg1">交互数据</param>
    public void NotifyListenerHasChange<T>(int constCode, T arg1)
    {
        if(m_listenerMap.ContainsKey(constCode))
        {
            NotifyListenerHasChange(constCode, arg1, m_listenerMap);
        }
        if (m_AsyncListenerMap.ContainsKey(constCode))
        {
            NotifyListenerHasChange(constCode, arg1, m_AsyncListenerMap);
        }
    }

    /// <summary>
    /// 无参数事件通知
    /// </summary>
    /// <param name="constCode">事件常量</param>
    /// <param name="map">判断main线程和子线程的map</param>
    private void NotifyListenerHasChange(int constCode, Hashtable map)
    {
        List<UserInfoChangeDelegate> listDelegate = new List<UserInfoChangeDelegate>((List<UserInfoChangeDelegate>)map[constCode]);
        for (int i = 0; i < listDelegate.Count; i++)
        {
            UserInfoChangeDelegate selfEvent = listDelegate[i];
            if (selfEvent != null)
            {
                // The map reference decides the mode: for the queued map each handler is captured
                // in a closure and left for UpdateAction; otherwise it runs now, inside this loop.
                if (map == m_AsyncListenerMap)
                {
                    AsyncThreadAction.Add( () => selfEvent());
                    
                }
                else
                {
                    selfEvent();
                }
            }

        }
    }


    /// <summary>
    ///  事件通知
    /// </summary>
    /// <param name="constCode">事件常量</param>
    ///  <param name="map">判断main线程和子线程的map</param>
    /// <param name="arg1">交互数据</param>
    private void NotifyListenerHasChange<T>(int constCode, T arg1, Hashtable map)
    {
        List<Action<T>> listDelegate = new List<Action<T>>((List<Action<T>>)map[constCode]);
        for (int i = 0; i < listDelegate.Count; i++)
        {
            Action<T> selfEvent = listDelegate[i];
            if (selfEvent != null)
            {
                if(map == m_AsyncListenerMap)
                {

                    // arg1 is captured along with the handler, so the queued call later receives
                    // the value given at notify time.
                    AsyncThreadAction.Add(() => selfEvent(arg1));
                }
                else
                {
                    selfEvent(arg1);
                }

            }
        }
    }
}
