// Stand-in for UnityEngine's MonoBehaviour (engine not available here); the frame loop is EngineLoop.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_OnEnableCalled;
        internal Action m_Update;
        internal Action m_LateUpdate;
        internal Action m_FixedUpdate;
        internal Action m_OnGUI;
        internal bool m_DelegatesMade;

        public MonoBehaviour() { }

        public bool useGUILayout { get; set; } = true;
        public bool runInEditMode { get; set; }

        public static void print(object message) { Debug.Log(message); }

        // ---- coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            return EngineLoop.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        /// <summary>Starts the coroutine method of that name (0 or 1 parameter); StopCoroutine(name) stops it.</summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            // No null or empty name check comes before this lookup in this stub, unlike Unity,
            // which throws NullReferenceException ("methodName is null or empty") for such a name.
            MethodInfo m = EngineLoop.FindMessageMethod(GetType(), methodName, value);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
            IEnumerator routine;
            try
            {
                routine = (IEnumerator)m.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
            return EngineLoop.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine) { EngineLoop.StopCoroutines(this, routine, null, null); }
        public void StopCoroutine(Coroutine routine) { EngineLoop.StopCoroutines(this, null, routine, null); }
        public void StopCoroutine(string methodName) { EngineLoop.StopCoroutines(this, null, null, methodName); }
        public void StopAllCoroutines() { EngineLoop.StopAllCoroutines(this); }

        // ---- invoke ----

        public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time, -1f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            if (repeatRate <= 1E-05f && repeatRate != 0f)
            {
                throw new UnityException("Invoke repeat rate has to be larger than 0.00001F");
            }
            EngineLoop.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke() { EngineLoop.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { EngineLoop.CancelInvoke(this, methodName); }
        public bool IsInvoking() { return EngineLoop.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return EngineLoop.IsInvoking(this, methodName); }
    }
}
