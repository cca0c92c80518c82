// Stand-in for UnityEngine's LayerMask (Unity engine, not rebuilt): layer names from the game's fixed layer table.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        internal const int NoCollision = 8;

        /// <summary>
        /// Layer names come from this fixed table, unlike Unity, which reads them from the
        /// project's layer settings.
        /// </summary>
        private static readonly Dictionary<int, string> s_names = new Dictionary<int, string>
        {
            { 0, "Default" },
            { 1, "TransparentFX" },
            { 2, "Ignore Raycast" },
            { 4, "Water" },
            { 5, "UI" },
            { 8, "NoCollision" },
            { 9, "LoadingScene" },
        };

        public static int NameToLayer(string n)
        {
            foreach (KeyValuePair<int, string> entry in s_names)
            {
                if (entry.Value == n)
                {
                    return entry.Key;
                }
            }
            return -1;
        }

        public static string LayerToName(int l)
        {
            string name;
            return s_names.TryGetValue(l, out name) ? name : "";
        }
    }
}
