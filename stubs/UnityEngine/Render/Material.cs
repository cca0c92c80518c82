// Stand-in for UnityEngine's Material, MaterialPropertyBlock and Shader (Unity engine, not rebuilt): a property block keeps
// its values; nothing reads shader globals back, so they are not kept; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        internal Material()
        {
        }
    }

    public class MaterialPropertyBlock
    {
        internal readonly Dictionary<int, float> m_floats = new Dictionary<int, float>();

        public MaterialPropertyBlock()
        {
        }

        public void SetFloat(int id, float v)
        {
            m_floats[id] = v;
        }

        internal void CopyFrom(MaterialPropertyBlock other)
        {
            m_floats.Clear();
            foreach (KeyValuePair<int, float> entry in other.m_floats)
            {
                m_floats[entry.Key] = entry.Value;
            }
        }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, int> s_ids = new Dictionary<string, int>();

        internal Shader()
        {
        }

        public static int PropertyToID(string name)
        {
            int id;
            if (!s_ids.TryGetValue(name, out id))
            {
                id = s_ids.Count + 1;
                s_ids[name] = id;
            }
            return id;
        }

        public static void SetGlobalColor(int id, Color c)
        {
        }

        public static void SetGlobalVector(int id, Vector4 v)
        {
        }
    }
}
