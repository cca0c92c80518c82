// Stand-in for UnityEngine.JsonUtility (Unity engine, not rebuilt): Newtonsoft.Json over public and [SerializeField] fields only.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings s_settings = new JsonSerializerSettings { ContractResolver = new FieldResolver() };

        public static string ToJson(object o)
        {
            return o == null ? "" : JsonConvert.SerializeObject(o, s_settings);
        }

        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, s_settings);
        }

        private sealed class FieldResolver : DefaultContractResolver
        {
            /// <summary>
            /// Only object contracts pass through this member list, so Newtonsoft.Json still writes
            /// Dictionary fields as JSON objects, whereas Unity's JsonUtility skips them.
            /// </summary>
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                        {
                            members.Add(f);
                        }
                    }
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                if (property.PropertyType == typeof(string))
                {
                    property.ValueProvider = new NullAsEmpty(property.ValueProvider);
                }
                return property;
            }
        }

        // Unity writes a null string field as "".
        private sealed class NullAsEmpty : IValueProvider
        {
            private readonly IValueProvider m_inner;

            internal NullAsEmpty(IValueProvider inner)
            {
                m_inner = inner;
            }

            public object GetValue(object target)
            {
                return m_inner.GetValue(target) ?? "";
            }

            public void SetValue(object target, object value)
            {
                m_inner.SetValue(target, value);
            }
        }
    }
}
