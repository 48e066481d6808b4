// Stand-in for UnityEngine.GameObject: components, activation, tags and the finders by tag.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal string m_tag = "Untagged";
        internal bool m_isPlaceholder;
        internal SceneManagement.SceneData m_scene;
        internal bool m_registered;

        public GameObject(string name) : this(name, true)
        {
            World.Register(this);
        }

        internal GameObject(string name, bool unregistered)
        {
            this.name = name;
            // Every object gets a RectTransform here, even one made with new GameObject; Unity
            // gives such an object a plain Transform.
            AttachComponent(new RectTransform());
        }

        public Transform transform { get { return (Transform)m_components[0]; } }

        public GameObject gameObject { get { return this; } }

        /// <summary>
        /// Any integer is stored here; Unity accepts only layers 0 to 31 and logs an error for
        /// anything else.
        /// </summary>
        public int layer { get; set; }

        public string tag
        {
            get { return m_tag; }
            // Any string is taken as a tag here, and the tag finders below return nothing for an
            // unknown tag; Unity throws when the tag is not defined in the project's tag list.
            set { m_tag = value; }
        }

        public bool CompareTag(string tag) { return m_tag == tag; }

        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed || !m_registered) return false;
                for (Transform t = transform; t != null; t = t.m_parent)
                {
                    if (!t.gameObject.m_activeSelf) return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            if (value)
            {
                m_activeSelf = true;
                if (activeInHierarchy) BecomeAlive();
            }
            else
            {
                bool wasActive = activeInHierarchy;
                List<Behaviour> affected = wasActive ? ActiveBehavioursInHierarchy() : null;
                m_activeSelf = false;
                if (wasActive)
                {
                    foreach (Behaviour b in affected) b.Deactivated();
                }
            }
        }

        internal void AttachComponent(Component c)
        {
            c.m_gameObject = this;
            m_components.Add(c);
        }

        /// <summary>Sends Awake/OnEnable to every behaviour of this active hierarchy that has not had them.</summary>
        internal void BecomeAlive()
        {
            if (!activeInHierarchy) return;
            foreach (Component c in m_components.ToArray())
            {
                if (c is Behaviour b && !c.m_destroyed) b.Activated();
            }
            foreach (Transform child in transform.m_children.ToArray())
            {
                if (child.gameObject.m_activeSelf) child.gameObject.BecomeAlive();
            }
        }

        internal List<Behaviour> ActiveBehavioursInHierarchy()
        {
            var list = new List<Behaviour>();
            Collect(this, list);
            return list;
        }

        static void Collect(GameObject go, List<Behaviour> list)
        {
            if (!go.m_activeSelf) return;
            list.AddRange(go.m_components.OfType<Behaviour>());
            foreach (Transform child in go.transform.m_children) Collect(child.gameObject, list);
        }

        #region Components

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform) || componentType == typeof(RectTransform)) return transform;
            Component c = (Component)Activator.CreateInstance(componentType, true);
            AttachComponent(c);
            if (m_isPlaceholder) Placeholders.Fill(c, m_scene);
            if (c is Behaviour b && activeInHierarchy && World.s_buildingScene == null) b.Activated();
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            Component found = m_components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.m_destroyed);
            // A placeholder object creates and returns a missing component here; Unity's
            // GetComponent returns null when none is attached.
            if (found == null && m_isPlaceholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) return AddComponent(type);
            return found;
        }

        public T[] GetComponents<T>() { return m_components.Where(c => c is T && !c.m_destroyed).Cast<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T found = GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
            if (found == null && m_isPlaceholder && typeof(Component).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract)
            {
                return (T)(object)AddComponent(typeof(T));
            }
            return found;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.m_parent)
            {
                if (!t.gameObject.activeInHierarchy && t.gameObject.m_registered) continue;
                T found = t.gameObject.GetComponents<T>().FirstOrDefault();
                if (found != null) return found;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectComponents(this, includeInactive, list);
            return list.ToArray();
        }

        static void CollectComponents<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.m_activeSelf) return;
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.m_children) CollectComponents(child.gameObject, includeInactive, list);
        }

        #endregion

        #region Finders

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return World.LiveGameObjects().FirstOrDefault(g => g.activeInHierarchy && g.m_tag == tag);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return World.LiveGameObjects().Where(g => g.activeInHierarchy && g.m_tag == tag).ToArray();
        }

        #endregion
    }
}
