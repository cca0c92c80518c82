// Stand-in for UnityEngine's Color32 (Unity engine, not rebuilt): an RGBA color of bytes; the code builds two it never
// reads, so it keeps nothing.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Color32
    {
        public Color32(byte r, byte g, byte b, byte a)
        {
        }
    }
}
