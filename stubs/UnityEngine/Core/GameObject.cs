// Stand-in for UnityEngine.GameObject (Unity engine, not rebuilt): active state, tag, layer, scene, components, Find.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal readonly Transform m_transform;
        internal bool m_activeSelf = true;
        internal string m_tag = "Untagged";
        internal int m_layer;
        internal SceneData m_scene;
        internal bool m_deferred;

        public GameObject() : this("New Game Object")
        {
        }

        internal GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform in this stub, whereas Unity gives a GameObject
            // made this way a plain Transform.
            m_transform = new RectTransform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            Engine.Register(this);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_transform; t != null; t = t.m_parent)
                {
                    if (!t.m_gameObject.m_activeSelf)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public int layer
        {
            get { return m_layer; }
            // Any value is stored in this stub, while Unity rejects a layer outside 0 to 31 with
            // an error.
            set { m_layer = value; }
        }

        internal string tag
        {
            get { return m_tag; }
            // Any string is stored in this stub, while Unity rejects a tag that is not defined in
            // its tag manager.
            set { m_tag = value; }
        }

        internal bool CompareTag(string tag)
        {
            return m_tag == tag;
        }

        public Scene scene
        {
            get { return new Scene(RootObject.m_scene); }
        }

        internal GameObject RootObject
        {
            get { return m_transform.root.m_gameObject; }
        }

        public void SetActive(bool value)
        {
            if (m_destroyed || m_activeSelf == value)
            {
                return;
            }
            m_activeSelf = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)Engine.AddComponent(this, typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            return Engine.AddComponent(this, type);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> found = new List<T>();
            foreach (Component c in m_components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>(false);
            return found.Length > 0 ? found[0] : default(T);
        }

        internal T GetComponentInParent<T>()
        {
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                if (t.m_gameObject.activeInHierarchy)
                {
                    T found = t.m_gameObject.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        internal T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.m_components)
            {
                if (c is T t)
                {
                    found.Add(t);
                }
            }
            foreach (Transform child in go.m_transform.m_children)
            {
                Collect(child.m_gameObject, includeInactive, found);
            }
        }

        public static GameObject Find(string name)
        {
            string[] path = name.Split('/');
            bool rooted = name.StartsWith("/");
            foreach (GameObject go in Engine.s_objects)
            {
                if (Engine.Findable(go) && MatchesPath(go, path, rooted))
                {
                    return go;
                }
            }
            return null;
        }

        private static bool MatchesPath(GameObject go, string[] path, bool rooted)
        {
            Transform t = go.m_transform;
            int i = path.Length - 1;
            for (; i >= 0 && path[i].Length > 0; i--)
            {
                if (t == null || t.m_gameObject.name != path[i])
                {
                    return false;
                }
                t = t.m_parent;
            }
            return !rooted || t == null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // The tag is compared with no check in this stub, while Unity's FindGameObjectWithTag
            // throws a UnityException for a tag that is not defined.
            foreach (GameObject go in Engine.s_objects)
            {
                if (go.m_tag == tag && Engine.Findable(go))
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in Engine.s_objects)
            {
                if (go.m_tag == tag && Engine.Findable(go))
                {
                    found.Add(go);
                }
            }
            return found.ToArray();
        }

        // What UnitySendMessage / the physics messages do: calls the named method on every MonoBehaviour here.
        internal void Dispatch(string method, object arg)
        {
            if (m_destroyed)
            {
                return;
            }
            foreach (Component c in m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_destroyed)
                {
                    continue;
                }
                MethodInfo m = Engine.FindMessage(mb.GetType(), method, arg);
                if (m == null)
                {
                    continue;
                }
                object result = Engine.Call(mb, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (result is System.Collections.IEnumerator routine)
                {
                    mb.StartCoroutine(routine);
                }
            }
        }
    }
}
