// Stand-in for Unity's Instantiate and serialization (Unity engine, not rebuilt): clones hierarchies, remaps inner references, fills serialized nulls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private const int MaxDepth = 10;
        private static readonly string[] s_standInNamespaces = { "UnityEngine", "FMOD", "FMODUnity", "CodeStage", "GoogleMobileAds", "Facebook", "DG", "SA", "Stores", "OBDEZA", "TMPro" };

        internal static Object Instantiate(Object original, Transform parent, bool posed, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject ?? (original as Component)?.m_gameObject;
            if (source == null)
            {
                Object copy = (Object)Create(original.GetType());
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(source, map, pairs);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, map);
                if (pair.Key is Behaviour b)
                {
                    ((Behaviour)pair.Value).m_enabled = b.m_enabled;
                }
            }
            Transform t = root.m_transform;
            // When a parent is given, position and rotation go unused and the clone is only
            // attached, unlike Unity, whose Instantiate overload with a position, rotation and
            // parent places the clone at that position and rotation in world space.
            if (parent != null)
            {
                t.Attach(parent);
            }
            else if (posed)
            {
                t.m_localPosition = position;
                t.m_localRotation = rotation;
            }
            else
            {
                t.m_localPosition = source.m_transform.position;
                t.m_localRotation = source.m_transform.rotation;
            }
            Engine.Refresh(root);
            return (Object)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(source.name);
            go.m_deferred = false;
            go.m_activeSelf = source.m_activeSelf;
            go.m_tag = source.m_tag;
            go.m_layer = source.m_layer;
            map[source] = go;
            Transform from = source.m_transform;
            Transform to = go.m_transform;
            map[from] = to;
            to.m_localPosition = from.m_localPosition;
            to.m_localRotation = from.m_localRotation;
            to.m_localScale = from.m_localScale;
            if (from is RectTransform fromRect && to is RectTransform toRect)
            {
                toRect.m_anchorMin = fromRect.m_anchorMin;
                toRect.m_anchorMax = fromRect.m_anchorMax;
                toRect.m_sizeDelta = fromRect.m_sizeDelta;
                toRect.m_pivot = fromRect.m_pivot;
            }
            foreach (Component c in source.m_components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component copy = (Component)Create(c.GetType());
                copy.m_gameObject = go;
                go.m_components.Add(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (Transform child in from.m_children)
            {
                GameObject childCopy = CloneTree(child.m_gameObject, map, pairs);
                childCopy.m_transform.m_parent = to;
                to.m_children.Add(childCopy.m_transform);
            }
            return go;
        }

        // Unity fills a new project object's serialized nulls: "" strings, empty lists/arrays, new [Serializable] objects.
        internal static void Normalize(Object target)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            for (Type t = target.GetType(); !IsEngineBase(t); t = t.BaseType)
            {
                if (IsStandIn(t))
                {
                    continue;
                }
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (IsSerialized(f))
                    {
                        f.SetValue(target, CopySerialized(f.GetValue(target), f.FieldType, map, 0));
                    }
                }
            }
        }

        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); !IsEngineBase(t); t = t.BaseType)
            {
                bool standIn = IsStandIn(t);
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (standIn)
                    {
                        f.SetValue(target, CopyAll(f.GetValue(source), map));
                    }
                    else if (IsSerialized(f))
                    {
                        f.SetValue(target, CopySerialized(f.GetValue(source), f.FieldType, map, 0));
                    }
                }
            }
        }

        private static bool IsEngineBase(Type t)
        {
            return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);
        }

        internal static bool IsStandIn(Type t)
        {
            string ns = t.Namespace;
            if (ns == null)
            {
                return false;
            }
            foreach (string prefix in s_standInNamespaces)
            {
                if (ns == prefix || ns.StartsWith(prefix + "."))
                {
                    return true;
                }
            }
            return false;
        }

        private static object Create(Type type)
        {
            if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(type, true);
            }
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        // Stand-in (engine and library) fields: everything is copied, collections and plain objects deeply.
        private static object CopyAll(object value, Dictionary<object, object> map)
        {
            if (value == null)
            {
                return null;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is decimal)
            {
                return value;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out object mapped) ? mapped : o;
            }
            if (value is Delegate d)
            {
                return RemapDelegate(d, map);
            }
            if (type.IsValueType)
            {
                if (!HasReferences(type))
                {
                    return value;
                }
                object boxed = Create(type);
                CopyAllFields(value, boxed, type, map);
                return boxed;
            }
            if (map.TryGetValue(value, out object existing))
            {
                return existing;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyAll(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (type.IsGenericType && IsCopiedCollection(type.GetGenericTypeDefinition()))
            {
                object copy = Activator.CreateInstance(type);
                map[value] = copy;
                if (value is IDictionary dict)
                {
                    foreach (DictionaryEntry e in dict)
                    {
                        ((IDictionary)copy)[CopyAll(e.Key, map)] = CopyAll(e.Value, map);
                    }
                }
                else
                {
                    MethodInfo add = type.GetMethod("Add", new[] { type.GetGenericArguments()[0] });
                    foreach (object item in (IEnumerable)value)
                    {
                        add.Invoke(copy, new[] { CopyAll(item, map) });
                    }
                }
                return copy;
            }
            if (IsStandIn(type) || IsMarkedSerializable(type) && !IsSystem(type))
            {
                object copy = Create(type);
                map[value] = copy;
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    CopyAllFields(value, copy, t, map);
                }
                return copy;
            }
            return value;
        }

        private static bool IsCopiedCollection(Type definition)
        {
            return definition == typeof(List<>) || definition == typeof(Dictionary<,>) || definition == typeof(HashSet<>);
        }

        private static void CopyAllFields(object source, object target, Type t, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in t.GetFields(Declared))
            {
                f.SetValue(target, CopyAll(f.GetValue(source), map));
            }
        }

        private static readonly Dictionary<Type, bool> s_hasReferences = new Dictionary<Type, bool>();

        private static bool HasReferences(Type type)
        {
            if (s_hasReferences.TryGetValue(type, out bool has))
            {
                return has;
            }
            s_hasReferences[type] = false;
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                Type ft = f.FieldType;
                if (!(ft.IsPrimitive || ft.IsEnum) && (!ft.IsValueType || HasReferences(ft)))
                {
                    has = true;
                    break;
                }
            }
            s_hasReferences[type] = has;
            return has;
        }

        private static Delegate RemapDelegate(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (Delegate single in d.GetInvocationList())
            {
                Delegate part = single;
                if (single.Target is Object target && map.TryGetValue(target, out object mapped))
                {
                    part = Delegate.CreateDelegate(single.GetType(), mapped, single.Method);
                }
                result = Delegate.Combine(result, part);
            }
            return result;
        }

        // Unity's rule for a field of a project type: public or [SerializeField], not static/readonly/[NonSerialized], of a type Unity serializes.
        private static bool IsSerialized(FieldInfo f)
        {
            return !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                && IsSerializableType(f.FieldType);
        }

        private static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            Type element = ElementType(t);
            if (element != null)
            {
                return ElementType(element) == null && IsSerializableType(element);
            }
            if (t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t))
            {
                return false;
            }
            if (IsStandIn(t))
            {
                return t.IsValueType || IsStandInSerializable(t);
            }
            return !IsSystem(t) && IsMarkedSerializable(t);
        }

        private static bool IsMarkedSerializable(Type t)
        {
            return (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        private static bool IsSystem(Type t)
        {
            return t.Namespace != null && (t.Namespace == "System" || t.Namespace.StartsWith("System."));
        }

        private static bool IsStandInSerializable(Type t)
        {
            for (Type b = t; b != null; b = b.BaseType)
            {
                if (IsMarkedSerializable(b) || b.Name == "AnimationCurve" || b.Name == "Gradient" || b.Name == "UnityEventBase")
                {
                    return true;
                }
            }
            return false;
        }

        private static Type ElementType(Type t)
        {
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 ? t.GetElementType() : typeof(void);
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return t.GetGenericArguments()[0];
            }
            return null;
        }

        // A serialized value as Unity's load gives it back: a fresh copy of the declared type, nulls filled.
        private static object CopySerialized(object value, Type declared, Dictionary<object, object> map, int depth)
        {
            if (typeof(Object).IsAssignableFrom(declared))
            {
                return value != null && map.TryGetValue(value, out object mapped) ? mapped : value;
            }
            if (declared == typeof(string))
            {
                return value ?? "";
            }
            if (declared.IsPrimitive || declared.IsEnum)
            {
                return value;
            }
            if (depth >= MaxDepth)
            {
                return declared.IsValueType ? value : null;
            }
            Type element = ElementType(declared);
            if (element != null)
            {
                IList source = value as IList;
                int count = source == null ? 0 : source.Count;
                IList copy = declared.IsArray ? Array.CreateInstance(element, count) : (IList)Activator.CreateInstance(declared);
                for (int i = 0; i < count; i++)
                {
                    object item = CopySerialized(source[i], element, map, depth + 1);
                    if (declared.IsArray)
                    {
                        copy[i] = item;
                    }
                    else
                    {
                        copy.Add(item);
                    }
                }
                return copy;
            }
            if (IsStandIn(declared))
            {
                if (value == null)
                {
                    return declared.IsValueType ? null : Create(declared);
                }
                return CopyAll(value, map);
            }
            object result = Create(declared);
            for (Type t = declared; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (IsSerialized(f))
                    {
                        f.SetValue(result, CopySerialized(value == null ? f.GetValue(result) : f.GetValue(value), f.FieldType, map, depth + 1));
                    }
                }
            }
            return result;
        }
    }
}
