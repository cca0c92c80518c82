// Stand-in for UnityEngine's Color32 (Unity engine, not rebuilt): an RGBA color of bytes.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Color32
    {
        internal byte r;
        internal byte g;
        internal byte b;
        internal byte a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }
}
