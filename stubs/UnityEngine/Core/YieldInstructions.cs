// Stand-in for UnityEngine's yield instructions, Coroutine and AsyncOperation (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    /// <summary>A running coroutine; EngineLoop resumes it according to what it last yielded.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal EngineLoop.WaitKind m_WaitKind;
        internal object m_Wait;
        internal double m_WaitUntil;
        internal int m_YieldFrame;
        internal long m_YieldTick;

        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
        public WaitForEndOfFrame() { }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
        public WaitForFixedUpdate() { }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext() { return keepWaiting; }

        public virtual void Reset() { }
    }

    /// <summary>Waits unscaled (stepped) time: Time.realtimeSinceStartup.</summary>
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_WaitUntilTime = -1f;

        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntilTime < 0f) m_WaitUntilTime = Time.realtimeSinceStartup + waitTime;
                bool wait = Time.realtimeSinceStartup < m_WaitUntilTime - 1E-05f;
                if (!wait) m_WaitUntilTime = -1f;
                return wait;
            }
        }

        public override void Reset() { m_WaitUntilTime = -1f; }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;

        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }

        public override bool keepWaiting { get { return !m_Predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;

        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }

        public override bool keepWaiting { get { return m_Predicate(); } }
    }

    /// <summary>
    /// An operation finishing on a later frame. Subclasses either override isDone/progress (the engine
    /// then raises completed on the first frame isDone is true) or call Complete().
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        bool m_IsDone;
        float m_Progress;
        bool m_CompletedRaised;
        Action<AsyncOperation> m_Completed;

        public AsyncOperation() { }

        public virtual bool isDone { get { return m_IsDone; } }

        public virtual float progress { get { return m_IsDone ? 1f : m_Progress; } }

        /// <summary>
        /// allowSceneActivation and priority are only stored and read by nothing in this stub; in
        /// Unity, setting allowSceneActivation to false on a scene load holds it at progress 0.9
        /// with isDone false, and priority orders pending asynchronous operations.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;

        public int priority { get; set; }

        /// <summary>Raised once when done; a handler added after that runs at once.</summary>
        public event Action<AsyncOperation> completed
        {
            add
            {
                if (m_CompletedRaised)
                {
                    value(this);
                    return;
                }
                m_Completed += value;
                EngineLoop.WatchOperation(this);
            }
            remove { m_Completed -= value; }
        }

        /// <summary>Stand-in only: sets the progress shown before the operation is done.</summary>
        protected internal void SetProgress(float value) { m_Progress = value; }

        /// <summary>Stand-in only: marks the operation done and raises completed.</summary>
        protected internal void Complete()
        {
            m_IsDone = true;
            m_Progress = 1f;
            RaiseCompleted();
        }

        internal void RaiseCompleted()
        {
            if (m_CompletedRaised) return;
            m_CompletedRaised = true;
            Action<AsyncOperation> handlers = m_Completed;
            m_Completed = null;
            if (handlers != null)
            {
                try
                {
                    handlers(this);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal bool CompletedRaised { get { return m_CompletedRaised; } }
    }
}
