// Stand-in for UnityEngine's Animator (Unity engine, not rebuilt): keeps its parameters and update mode; no state
// machine runs (animation events are fired by the host).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<int, object> m_parameters = new Dictionary<int, object>();
        private AnimatorUpdateMode m_updateMode;

        internal Animator()
        {
        }

        public AnimatorUpdateMode updateMode
        {
            get { return m_updateMode; }
            set { m_updateMode = value; }
        }

        // FNV-1a: stable across runs.
        public static int StringToHash(string name)
        {
            uint h = 2166136261u;
            foreach (char c in name)
            {
                h = (h ^ c) * 16777619u;
            }
            return (int)h;
        }

        public void SetBool(int id, bool v)
        {
            m_parameters[id] = v;
        }

        public void SetTrigger(string n)
        {
            m_parameters[StringToHash(n)] = true;
        }

        // Host/tests: a parameter's value by name (a set trigger reads true), or null when never set.
        internal object GetParameter(string name)
        {
            object v;
            return m_parameters.TryGetValue(StringToHash(name), out v) ? v : null;
        }
    }
}
