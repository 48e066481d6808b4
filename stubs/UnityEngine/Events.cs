// Stand-in for UnityEngine.Events: UnityEvent and UnityAction as in Unity (a class with AddListener, RemoveListener, RemoveAllListeners, Invoke).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> m_listeners = new List<Delegate>();

        /// <summary>Listeners added at run time are not copied by Instantiate: the copy starts empty.</summary>
        internal UnityEventBase CloneForCopy() { return (UnityEventBase)Activator.CreateInstance(GetType(), true); }

        /// <summary>Calls every listener in the order they were added, skipping those whose object is destroyed; an exception goes on to the caller.</summary>
        protected void InvokeAll(Action<Delegate> call)
        {
            foreach (Delegate listener in m_listeners.ToArray())
            {
                if (!(listener.Target is Object target) || target) call(listener);
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { m_listeners.Add(call); }

        public void RemoveListener(UnityAction call) { m_listeners.Remove(call); }
        public void RemoveAllListeners() { m_listeners.Clear(); }

        public void Invoke() { InvokeAll(d => ((UnityAction)d)()); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { m_listeners.Add(call); }

        public void RemoveListener(UnityAction<T0> call) { m_listeners.Remove(call); }

        public void Invoke(T0 arg0) { InvokeAll(d => ((UnityAction<T0>)d)(arg0)); }
    }
}
