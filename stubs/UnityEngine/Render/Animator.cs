// Stand-in for UnityEngine's Animator (Unity engine, not rebuilt): keeps its update mode; parameters are not kept, as no
// state machine runs (animation events are fired by the host).

namespace UnityEngine
{
    public class Animator : Behaviour
    {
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
        }

        public void SetTrigger(string n)
        {
        }
    }
}
