// Stand-in for UnityEngine.Object: Unity's "fake null", Instantiate, Destroy and the object finders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextID;

        internal readonly int m_instanceID = ++s_nextID;
        internal bool m_destroyed;
        string m_name = "";

        public string name
        {
            get { return this is Component c && c.gameObject != null && !(this is GameObject) ? c.gameObject.name : m_name; }
            set { if (this is Component c && c.gameObject != null) c.gameObject.name = value; else m_name = value; }
        }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && m_destroyed); }

        public override int GetHashCode() { return m_instanceID; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool aIsNull = IsNull(a), bIsNull = IsNull(b);
            if (aIsNull || bIsNull) return aIsNull && bIsNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        #region Instantiate

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Instantiate((Object)original, parent, worldPositionStays);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        public static Object Instantiate(Object original) { return Instantiate(original, null, false); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Instantiate(original, position, rotation, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            Object copy = Instantiate(original, parent, false);
            Transform t = copy is GameObject g ? g.transform : (copy as Component)?.transform;
            if (t != null)
            {
                t.position = position;
                t.rotation = rotation;
            }
            return copy;
        }

        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return Cloner.CloneGameObject(go, parent, worldPositionStays);
            if (original is Component comp)
            {
                GameObject copy = Cloner.CloneGameObject(comp.gameObject, parent, worldPositionStays);
                int index = comp.gameObject.m_components.IndexOf(comp);
                return copy.m_components[index];
            }
            return Cloner.CloneAsset(original);
        }

        #endregion

        #region Destroy

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            if (t <= 0f) World.DestroyAtEndOfFrame(obj);
            else World.DestroyAfter(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) World.MarkKept(go);
        }

        #endregion

        #region Finders

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type) { return World.FindObjects(type).FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object { return World.FindObjects(typeof(T)).Cast<T>().ToArray(); }

        #endregion
    }

    /// <summary>Copies objects the way Instantiate does: serialized fields only, references inside the copied hierarchy remapped.</summary>
    static class Cloner
    {
        internal static GameObject CloneGameObject(GameObject original, Transform parent, bool worldPositionStays)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyHierarchy(original, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component source && !(pair.Key is Transform))
                {
                    CopyFields(source, (Component)pair.Value, map);
                }
            }
            copy.name = original.name + "(Clone)";
            copy.transform.SetParent(parent, worldPositionStays);
            if (parent == null)
            {
                copy.transform.localPosition = original.transform.localPosition;
                copy.transform.localRotation = original.transform.localRotation;
                copy.transform.localScale = original.transform.localScale;
            }
            World.Register(copy);
            copy.BecomeAlive();
            return copy;
        }

        static GameObject CopyHierarchy(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name, true);
            copy.m_activeSelf = original.m_activeSelf;
            copy.m_tag = original.m_tag;
            copy.layer = original.layer;
            copy.m_isPlaceholder = original.m_isPlaceholder;
            map[original] = copy;
            map[original.transform] = copy.transform;
            Transform t = copy.transform, o = original.transform;
            t.m_localPosition = o.m_localPosition;
            t.m_localRotation = o.m_localRotation;
            t.m_localScale = o.m_localScale;
            if (t is RectTransform rt && o is RectTransform ro) rt.CopyLayout(ro);
            foreach (Component c in original.m_components)
            {
                if (c is Transform) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.AttachComponent(nc);
                map[c] = nc;
            }
            foreach (Transform child in o.m_children)
            {
                GameObject childCopy = CopyHierarchy(child.gameObject, map);
                childCopy.transform.m_parent = t;
                t.m_children.Add(childCopy.transform);
            }
            return copy;
        }

        internal static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            if (source is Behaviour b) ((Behaviour)target).m_enabled = b.m_enabled;
            for (Type type = source.GetType(); type != null && type != typeof(Object) && type != typeof(Component)
                && type != typeof(Behaviour) && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialization.IsSerialized(f) && !f.DeclaringType.Assembly.Equals(typeof(Object).Assembly)) continue;
                    if (f.IsInitOnly) continue;
                    f.SetValue(target, CopyValue(f.GetValue(source), f.FieldType, map));
                }
            }
        }

        static object CopyValue(object value, Type type, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Events.UnityEventBase ev) return ev.CloneForCopy();
            if (value is string || type.IsPrimitive || type.IsEnum || value is Delegate) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), array.GetType().GetElementType(), map), i);
                return copy;
            }
            // Any generic list type is copied element by element here, while Unity's serializer
            // copies only arrays and List<T>.
            if (value is IList list && type.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                Type element = type.GetGenericArguments()[0];
                foreach (object item in list) copy.Add(CopyValue(item, element, map));
                return copy;
            }
            // A struct is returned whole, so Object references inside it still point into the
            // original hierarchy, while Unity's copy of a serializable struct remaps them to the
            // clone's own objects.
            if (type.IsValueType) return value;
            if (value.GetType().GetCustomAttribute<SerializableAttribute>() != null)
            {
                object copy = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, copy, map);
                return copy;
            }
            // The clone shares this same instance with the original, while Unity does not
            // serialize a field of a class type that lacks [Serializable], so its clone keeps that
            // field's initial value.
            return value;
        }

        internal static Object CloneAsset(Object original)
        {
            Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, new Dictionary<Object, Object>());
            copy.name = original.name + "(Clone)";
            return copy;
        }
    }

    /// <summary>Unity's serialization rules for a field: public or [SerializeField], not static, const or [NonSerialized].</summary>
    static class Serialization
    {
        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsLiteral || f.GetCustomAttribute<NonSerializedAttribute>() != null) return false;
            return f.IsPublic || f.GetCustomAttribute<SerializeField>() != null;
        }
    }
}
