// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: messages and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }

        public Transform transform { get { return m_gameObject.transform; } }

        public string tag
        {
            get { return m_gameObject.tag; }
            set { m_gameObject.tag = value; }
        }

        public bool CompareTag(string tag) { return m_gameObject.CompareTag(tag); }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }

        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }

        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }

        public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        internal bool m_awoken;
        internal bool m_onEnableSent;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (m_destroyed || gameObject == null || !gameObject.activeInHierarchy) return;
                if (value) Activated();
                else Disabled();
            }
        }

        /// <summary>The object became active in its hierarchy (or the behaviour was enabled there).</summary>
        internal virtual void Activated()
        {
            if (!m_awoken)
            {
                m_awoken = true;
                OnAwake();
                if (m_destroyed || !gameObject.activeInHierarchy) return;
            }
            if (m_enabled && !m_onEnableSent)
            {
                m_onEnableSent = true;
                OnBecameEnabled();
            }
        }

        /// <summary>The object became inactive in its hierarchy.</summary>
        internal virtual void Deactivated()
        {
            if (m_onEnableSent)
            {
                m_onEnableSent = false;
                OnBecameDisabled();
            }
        }

        internal virtual void Disabled()
        {
            if (m_onEnableSent)
            {
                m_onEnableSent = false;
                OnBecameDisabled();
            }
        }

        internal virtual void OnAwake() { }

        internal virtual void OnBecameEnabled() { }

        internal virtual void OnBecameDisabled() { }

        internal virtual void OnDestroying() { }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_started;
        internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();

        internal override void OnAwake() { Messages.Send(this, "Awake"); }

        internal override void OnBecameEnabled()
        {
            World.Track(this);
            Messages.Send(this, "OnEnable");
        }

        internal override void OnBecameDisabled() { Messages.Send(this, "OnDisable"); }

        internal override void Deactivated()
        {
            StopAllCoroutines();
            base.Deactivated();
        }

        internal override void OnDestroying()
        {
            StopAllCoroutines();
            if (m_awoken) Messages.Send(this, "OnDestroy");
        }

        public static void print(object message) { Debug.Log(message); }

        #region Coroutines

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_destroyed || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            World.Track(this);
            var co = new Coroutine(this, routine);
            m_coroutines.Add(co);
            co.Advance();
            return co;
        }

        /// <summary>
        /// Only the Coroutine overload exists here; Unity can also stop a routine by its
        /// IEnumerator or by its method name.
        /// </summary>
        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            routine.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in m_coroutines.ToArray()) co.Stop();
        }

        #endregion
    }

    /// <summary>Finds and sends Unity messages: methods found by name at any visibility, up the class chain.</summary>
    static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> s_cache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, int parameterCount)
        {
            var key = (type, name, parameterCount);
            if (s_cache.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount);
                if (found != null) break;
            }
            s_cache[key] = found;
            return found;
        }

        /// <summary>Calls the message if the script has it; an exception is logged and the loop goes on.</summary>
        internal static void Send(MonoBehaviour target, string name, object argument = null)
        {
            MethodInfo m = Find(target.GetType(), name, argument == null ? 0 : 1) ?? (argument != null ? Find(target.GetType(), name, 0) : null);
            if (m == null) return;
            try
            {
                object result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { argument });
                // Here any message that returns an IEnumerator runs as a coroutine; Unity allows
                // this for Start and some event messages but reports an error for messages such as
                // Awake or OnEnable.
                if (result is IEnumerator routine && target.gameObject.activeInHierarchy) target.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, target);
            }
        }
    }
}
