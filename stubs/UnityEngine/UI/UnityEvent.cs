// Stand-in for UnityEngine.Events (UnityEvent and UnityAction; engine not available here).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    // Listeners added in code, and the persistent calls a view stores (ViewLoader): a target's method with at most one
    // fixed argument, run before the listeners; RemoveAllListeners leaves them.
    public abstract class UnityEventBase
    {
        [Serializable]
        private sealed class PersistentCall
        {
            public Object target;
            public MethodInfo method;
            public object[] arguments;
        }

        private readonly List<Delegate> m_Listeners = new List<Delegate>();
        private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        internal void AddPersistentCall(Object target, MethodInfo method, object[] arguments)
        {
            m_PersistentCalls.Add(new PersistentCall { target = target, method = method, arguments = arguments });
        }

        protected void InvokePersistentCalls()
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                // A stored call only ever receives its stored arguments, never the value handed to
                // Invoke. Unity's persistent calls can also be dynamic and take that value.
                if (call.target)
                    call.method.Invoke(call.target, call.arguments);
            }
        }

        protected void AddDelegate(Delegate call)
        {
            if (call != null)
                m_Listeners.Add(call);
        }

        protected void RemoveDelegate(Delegate call)
        {
            m_Listeners.RemoveAll(d => d.Equals(call));
        }

        // A copy, so a listener may add or remove listeners while the event runs.
        protected Delegate[] GetListeners()
        {
            return m_Listeners.ToArray();
        }

        public void RemoveAllListeners()
        {
            m_Listeners.Clear();
        }

        public int GetPersistentEventCount()
        {
            return m_PersistentCalls.Count;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddDelegate(call); }
        public void RemoveListener(UnityAction call) { RemoveDelegate(call); }

        public void Invoke()
        {
            InvokePersistentCalls();
            foreach (Delegate d in GetListeners())
                ((UnityAction)d)();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddDelegate(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveDelegate(call); }

        public void Invoke(T0 arg0)
        {
            InvokePersistentCalls();
            foreach (Delegate d in GetListeners())
                ((UnityAction<T0>)d)(arg0);
        }
    }

    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { AddDelegate(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { RemoveDelegate(call); }

        public void Invoke(T0 arg0, T1 arg1)
        {
            InvokePersistentCalls();
            foreach (Delegate d in GetListeners())
                ((UnityAction<T0, T1>)d)(arg0, arg1);
        }
    }

    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) { AddDelegate(call); }
        public void RemoveListener(UnityAction<T0, T1, T2> call) { RemoveDelegate(call); }

        public void Invoke(T0 arg0, T1 arg1, T2 arg2)
        {
            InvokePersistentCalls();
            foreach (Delegate d in GetListeners())
                ((UnityAction<T0, T1, T2>)d)(arg0, arg1, arg2);
        }
    }
}
