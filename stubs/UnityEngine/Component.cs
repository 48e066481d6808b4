// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: messages, coroutines and Invoke.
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

        public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }

        public Component GetComponent(string type) { return m_gameObject.GetComponent(type); }

        public bool TryGetComponent<T>(out T component) { return m_gameObject.TryGetComponent(out component); }

        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }

        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }

        public T GetComponentInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }

        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }

        public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }

        public T[] GetComponentsInParent<T>() { return m_gameObject.GetComponentsInParent<T>(); }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            m_gameObject.SendMessage(methodName, value, options);
        }

        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            m_gameObject.BroadcastMessage(methodName, value, options);
        }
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

        public bool isActiveAndEnabled { get { return m_enabled && !m_destroyed && gameObject.activeInHierarchy; } }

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

        public bool useGUILayout { get; set; }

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
            CancelInvoke();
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

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, value == null ? 0 : 1);
            return StartCoroutine((IEnumerator)m.Invoke(this, value == null ? null : new[] { value }));
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            routine.Stop();
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in m_coroutines.ToArray())
            {
                if (co.m_routine == routine) co.Stop();
            }
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in m_coroutines.ToArray())
            {
                if (co.m_methodName == methodName) co.Stop();
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in m_coroutines.ToArray()) co.Stop();
        }

        #endregion

        #region Invoke

        internal readonly List<Invocation> m_invocations = new List<Invocation>();

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            m_invocations.Add(new Invocation { m_method = methodName, m_at = Time.time + time, m_repeat = repeatRate });
            World.Track(this);
        }

        public void CancelInvoke() { m_invocations.Clear(); }

        public void CancelInvoke(string methodName) { m_invocations.RemoveAll(i => i.m_method == methodName); }

        public bool IsInvoking() { return m_invocations.Count > 0; }

        public bool IsInvoking(string methodName) { return m_invocations.Any(i => i.m_method == methodName); }

        internal void RunInvocations()
        {
            foreach (Invocation inv in m_invocations.ToArray())
            {
                if (inv.m_at > Time.time || !m_invocations.Contains(inv)) continue;
                if (inv.m_repeat > 0f) inv.m_at += inv.m_repeat;
                else m_invocations.Remove(inv);
                if (isActiveAndEnabled || inv.m_repeat <= 0f) Messages.Send(this, inv.m_method);
            }
        }

        internal class Invocation
        {
            internal string m_method;
            internal float m_at;
            internal float m_repeat;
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

        internal static bool Has(Type type, string name) { return Find(type, name, 0) != null; }

        /// <summary>Calls the message if the script has it; an exception is logged and the loop goes on.</summary>
        internal static void Send(MonoBehaviour target, string name, object argument = null)
        {
            MethodInfo m = Find(target.GetType(), name, argument == null ? 0 : 1) ?? (argument != null ? Find(target.GetType(), name, 0) : null);
            if (m == null) return;
            try
            {
                object result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { argument });
                if (result is IEnumerator routine && target.gameObject.activeInHierarchy) target.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, target);
            }
        }
    }
}
