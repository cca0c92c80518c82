// Stand-in for the Unity player loop (Unity engine, not rebuilt): script messages, activation, destruction, coroutines, invokes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static partial class Engine
    {
        internal enum Wait
        {
            Frame,
            Seconds,
            Realtime,
            EndOfFrame,
            Coroutine,
            Operation,
        }

        private sealed class InvokeEntry
        {
            internal MonoBehaviour Owner;
            internal string Method;
            internal double Next;
            internal float Rate;
            internal bool Done;
        }

        private static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        private static readonly List<KeyValuePair<Object, double>> s_destroyQueue = new List<KeyValuePair<Object, double>>();
        private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // A script message: the parameterless instance method of that name, private or public, in base classes too.
        internal static MethodInfo FindMethod(Type type, string name)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
            if (s_methods.TryGetValue(key, out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Declared))
                {
                    if (m.Name == name && m.GetParameters().Length == 0 && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
            }
            s_methods[key] = found;
            return found;
        }

        // The method of that name taking one parameter that fits arg, else the parameterless one.
        internal static MethodInfo FindMessage(Type type, string name, object arg)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Declared))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))
                    {
                        return m;
                    }
                }
            }
            return FindMethod(type, name);
        }

        // Calls a script method; an exception is printed (as Unity's console does) and the frame goes on.
        internal static object Call(object target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                PrintException(e);
                return null;
            }
        }

        private static object CallMessage(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            return m == null ? null : Call(mb, m, null);
        }

        private static void CallAll(string name)
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (!mb.m_destroyed && mb.m_started && mb.m_enabledState)
                {
                    CallMessage(mb, name);
                }
            }
        }

        // The render: OnPostRender (also a coroutine) on the enabled scripts beside an enabled camera.
        private static void PostRender()
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (!mb.m_destroyed && mb.m_enabledState && FindMethod(mb.GetType(), "OnPostRender") != null
                    && mb.m_gameObject.GetComponent<Camera>() is Camera camera && camera.m_enabled
                    && CallMessage(mb, "OnPostRender") is IEnumerator routine)
                {
                    StartCoroutine(mb, routine);
                }
            }
        }

        private static void SendToAll(string name, object arg)
        {
            foreach (MonoBehaviour mb in s_behaviours.ToArray())
            {
                if (!mb.m_destroyed && IsLive(mb.m_gameObject))
                {
                    MethodInfo m = FindMessage(mb.GetType(), name, arg);
                    if (m != null)
                    {
                        Call(mb, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
                    }
                }
            }
        }

        // Start, before the first Update of every enabled script that has not started yet.
        private static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in s_behaviours.ToArray())
                {
                    if (mb.m_destroyed || mb.m_started || !mb.m_enabledState)
                    {
                        continue;
                    }
                    any = true;
                    mb.m_started = true;
                    if (CallMessage(mb, "Start") is IEnumerator routine)
                    {
                        StartCoroutine(mb, routine);
                    }
                }
                if (!any)
                {
                    return;
                }
            }
        }

        // Brings the scripts of go and its children in line with whether they now run: Awake/OnEnable or OnDisable.
        internal static void Refresh(GameObject go)
        {
            if (go.m_destroyed)
            {
                return;
            }
            if (IsLive(go))
            {
                foreach (Component c in go.m_components.ToArray())
                {
                    if (!IsLive(go))
                    {
                        break;
                    }
                    if (c is MonoBehaviour mb && !mb.m_destroyed)
                    {
                        Wake(mb);
                    }
                }
            }
            else
            {
                foreach (Component c in go.m_components.ToArray())
                {
                    if (c is MonoBehaviour mb)
                    {
                        if (mb.m_enabledState)
                        {
                            mb.m_enabledState = false;
                            CallMessage(mb, "OnDisable");
                        }
                        StopCoroutines(mb);
                    }
                }
            }
            foreach (Transform child in go.m_transform.m_children.ToArray())
            {
                Refresh(child.m_gameObject);
            }
        }

        private static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_awoken)
            {
                mb.m_awoken = true;
                s_behaviours.Add(mb);
                CallMessage(mb, "Awake");
                if (mb.m_destroyed || !IsLive(mb.m_gameObject))
                {
                    return;
                }
            }
            if (mb.m_enabled && !mb.m_enabledState)
            {
                mb.m_enabledState = true;
                CallMessage(mb, "OnEnable");
            }
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            b.m_enabled = value;
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.m_destroyed || !IsLive(mb.m_gameObject))
            {
                return;
            }
            if (value)
            {
                Wake(mb);
            }
            else if (mb.m_enabledState)
            {
                mb.m_enabledState = false;
                CallMessage(mb, "OnDisable");
            }
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return go.m_transform;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = go;
            go.m_components.Add(c);
            Cloner.Normalize(c);
            if (c is MonoBehaviour mb && IsLive(go))
            {
                Wake(mb);
            }
            return c;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            GameObject go = obj as GameObject ?? (obj as Component)?.m_gameObject;
            if (go != null && go.RootObject.m_scene == null && !BuildingAsset)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            s_destroyQueue.Add(new KeyValuePair<Object, double>(obj, t > 0f ? s_time + t : -1));
        }

        private static void ProcessDestroys()
        {
            for (int guard = 0; guard < 10; guard++)
            {
                List<KeyValuePair<Object, double>> due = s_destroyQueue.FindAll(d => d.Value <= s_time);
                if (due.Count == 0)
                {
                    return;
                }
                s_destroyQueue.RemoveAll(d => d.Value <= s_time);
                foreach (KeyValuePair<Object, double> d in due)
                {
                    if (!d.Key.m_destroyed)
                    {
                        DestroyNow(d.Key);
                    }
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                DestroyGameObject(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                Shutdown(c);
                c.m_gameObject.m_components.Remove(c);
                c.m_destroyed = true;
            }
            else
            {
                obj.m_destroyed = true;
            }
        }

        private static void DestroyGameObject(GameObject go)
        {
            List<GameObject> tree = new List<GameObject>();
            Gather(go, tree);
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.m_enabledState)
                    {
                        mb.m_enabledState = false;
                        CallMessage(mb, "OnDisable");
                    }
                }
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_components.ToArray())
                {
                    Shutdown(c);
                }
            }
            if (go.m_transform.m_parent != null)
            {
                go.m_transform.m_parent.m_children.Remove(go.m_transform);
            }
            foreach (GameObject g in tree)
            {
                g.m_destroyed = true;
                foreach (Component c in g.m_components)
                {
                    c.m_destroyed = true;
                }
            }
        }

        private static void Gather(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.m_transform.m_children)
            {
                Gather(child.m_gameObject, tree);
            }
        }

        private static void Shutdown(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.m_destroyed)
            {
                return;
            }
            if (mb.m_enabledState)
            {
                mb.m_enabledState = false;
                CallMessage(mb, "OnDisable");
            }
            StopCoroutines(mb);
            CancelInvoke(mb, null);
            if (mb.m_awoken)
            {
                CallMessage(mb, "OnDestroy");
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (mb.m_destroyed || !IsLive(mb.m_gameObject))
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { m_owner = mb };
            c.m_stack.Add(routine);
            s_coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in s_coroutines)
            {
                if (c.m_owner == mb)
                {
                    c.m_done = true;
                }
            }
        }

        // Runs the coroutine to its next yield and records what it waits for.
        private static void Advance(Coroutine c)
        {
            while (!c.m_done)
            {
                IEnumerator top = c.m_stack[c.m_stack.Count - 1];
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    PrintException(e);
                    Finish(c);
                    return;
                }
                if (c.m_done)
                {
                    return;
                }
                if (!moved)
                {
                    c.m_stack.RemoveAt(c.m_stack.Count - 1);
                    if (c.m_stack.Count == 0)
                    {
                        Finish(c);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    c.m_stack.Add(nested);
                    continue;
                }
                if (y is Coroutine child && !child.m_done)
                {
                    c.m_wait = Wait.Coroutine;
                    child.m_waiters.Add(c);
                    return;
                }
                if (y is Coroutine)
                {
                    continue;
                }
                c.m_frame = s_frameCount;
                c.m_yieldedAtEndOfFrame = s_atEndOfFrame;
                switch (y)
                {
                    case WaitForSeconds w:
                        c.m_wait = Wait.Seconds;
                        c.m_until = s_time + w.m_seconds;
                        break;
                    case WaitForSecondsRealtime w:
                        c.m_wait = Wait.Realtime;
                        c.m_until = s_unscaledTime + w.m_seconds;
                        break;
                    case WaitForEndOfFrame _:
                        c.m_wait = Wait.EndOfFrame;
                        break;
                    case AsyncOperation op:
                        c.m_wait = Wait.Operation;
                        c.m_operation = op;
                        break;
                    default:
                        c.m_wait = Wait.Frame;
                        break;
                }
                return;
            }
        }

        private static void Finish(Coroutine c)
        {
            c.m_done = true;
            foreach (Coroutine waiter in c.m_waiters.ToArray())
            {
                if (!waiter.m_done && waiter.m_wait == Wait.Coroutine)
                {
                    Advance(waiter);
                }
            }
            c.m_waiters.Clear();
        }

        private static bool s_atEndOfFrame;

        private static void ResumeCoroutines(bool endOfFrame)
        {
            s_atEndOfFrame = endOfFrame;
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (c.m_done)
                {
                    continue;
                }
                if (c.m_owner.m_destroyed || !IsLive(c.m_owner.m_gameObject))
                {
                    c.m_done = true;
                    continue;
                }
                bool later = s_frameCount > c.m_frame;
                bool ready;
                switch (c.m_wait)
                {
                    case Wait.Frame:
                        ready = !endOfFrame && later;
                        break;
                    case Wait.Seconds:
                        ready = !endOfFrame && later && s_time >= c.m_until - 1e-9;
                        break;
                    case Wait.Realtime:
                        ready = !endOfFrame && later && s_unscaledTime >= c.m_until - 1e-9;
                        break;
                    case Wait.EndOfFrame:
                        ready = endOfFrame && (later || !c.m_yieldedAtEndOfFrame);
                        break;
                    case Wait.Operation:
                        ready = !endOfFrame && later && c.m_operation.isDone;
                        break;
                    default:
                        ready = false;
                        break;
                }
                if (ready)
                {
                    Advance(c);
                }
            }
            s_atEndOfFrame = false;
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate)
        {
            s_invokes.Add(new InvokeEntry { Owner = mb, Method = method, Next = s_time + time, Rate = rate });
        }

        // Ends mb's pending invokes of method, or all of them when method is null.
        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            foreach (InvokeEntry entry in s_invokes)
            {
                if (entry.Owner == mb && (method == null || entry.Method == method))
                {
                    entry.Done = true;
                }
            }
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry entry in s_invokes.ToArray())
            {
                if (entry.Done || s_time < entry.Next - 1e-9)
                {
                    continue;
                }
                if (entry.Owner.m_destroyed)
                {
                    entry.Done = true;
                    continue;
                }
                if (entry.Rate > 0f)
                {
                    entry.Next += entry.Rate;
                }
                else
                {
                    entry.Done = true;
                }
                MethodInfo m = FindMethod(entry.Owner.GetType(), entry.Method);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + entry.Owner.GetType().Name + "." + entry.Method + " couldn't be called.");
                    entry.Done = true;
                    continue;
                }
                Call(entry.Owner, m, null);
            }
        }
    }
}
