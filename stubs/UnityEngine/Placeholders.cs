// Stand-in for a scene's wiring: every serialized field a scene script leaves empty gets a blank placeholder, as blank art would give it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Placeholders
    {
        static readonly Assembly s_engine = typeof(Object).Assembly;

        /// <summary>Fills the empty serialized fields of a script; engine components fill their own.</summary>
        internal static void Fill(Component script)
        {
            if (script.GetType().Assembly == s_engine) return;
            FillFields(script, script.gameObject, 0);
        }

        internal static void Fill(Component script, SceneManagement.SceneData scene) { Fill(script); }

        static void FillFields(object target, GameObject owner, int depth)
        {
            for (Type type = target.GetType(); type != null && type.Assembly != s_engine; type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialization.IsSerialized(f) || f.IsInitOnly) continue;
                    object current = f.GetValue(target);
                    if (current != null && !(current is Object o && !o)) continue;
                    object value = Blank(f.FieldType, f.Name, owner, depth);
                    if (value != null) f.SetValue(target, value);
                }
            }
        }

        static object Blank(Type type, string name, GameObject owner, int depth)
        {
            if (type == typeof(string)) return "";
            // Unity leaves an unassigned GameObject, component or asset field null, and only this
            // stub fills it, so a script's null check on such a field does not see null here.
            if (type == typeof(GameObject)) return NewPlaceholder(name, owner);
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return null;
                if (type.Assembly != s_engine)
                {
                    // A scene holds one of each of its scripts: a field of a script type points at the scene's own.
                    SceneManagement.SceneData scene = owner.transform.root.gameObject.m_scene;
                    Component existing = scene == null ? null : World.ComponentsOfScene(scene).FirstOrDefault(type.IsInstanceOfType);
                    if (existing != null) return existing;
                }
                if (type == typeof(Transform) || type == typeof(RectTransform)) return NewPlaceholder(name, owner).transform;
                return NewPlaceholder(name, owner).AddComponent(type);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return null;
                var asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                return asset;
            }
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            // Unity's serializer creates nested [Serializable] classes down to a depth of 10,
            // while this stub fills only three nested levels and leaves fields below those null.
            if (type.IsClass && !type.IsAbstract && type.GetCustomAttribute<SerializableAttribute>() != null && depth < 3
                && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object instance = Activator.CreateInstance(type, true);
                if (!(instance is IEnumerable) && !(instance is Delegate)) FillFields(instance, owner, depth + 1);
                return instance;
            }
            return null;
        }

        static GameObject NewPlaceholder(string name, GameObject owner)
        {
            var go = new GameObject(name);
            go.m_isPlaceholder = true;
            go.transform.SetParent(owner.transform, false);
            return go;
        }
    }
}
