// Stand-in for UnityEngine.JsonUtility: Newtonsoft.Json reading with Unity's rules (public and [SerializeField] fields of serializable types, no properties; a missing key keeps the field's value).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings s_settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFieldsResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            DateParseHandling = DateParseHandling.None
        };

        /// <summary>Null for an empty text; a text that is not JSON throws ArgumentException, as in Unity.</summary>
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default(T);
            try
            {
                return JsonConvert.DeserializeObject<T>(json, s_settings);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        sealed class UnityFieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                {
                    members.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => Serialization.IsSerialized(f) && !f.IsInitOnly && IsSerializable(f.FieldType)));
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = property.Writable = true;
                return property;
            }

            /// <summary>Unity's field types: a one-dimensional array or List of an element type.</summary>
            static bool IsSerializable(Type type)
            {
                if (type.IsArray) return type.GetArrayRank() == 1 && IsElement(type.GetElementType());
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return IsElement(type.GetGenericArguments()[0]);
                return IsElement(type);
            }

            /// <summary>Primitives, strings, enums and [Serializable] classes and structs that are not collections.</summary>
            static bool IsElement(Type type)
            {
                if (type.IsPrimitive || type.IsEnum || type == typeof(string)) return true;
                return type.IsDefined(typeof(SerializableAttribute), false) && !typeof(IEnumerable).IsAssignableFrom(type);
            }
        }
    }
}
