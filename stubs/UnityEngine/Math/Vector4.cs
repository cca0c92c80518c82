// Stand-in for UnityEngine's Vector4 (Unity engine, not rebuilt): four floats, as passed to shader globals.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Vector4
    {
        internal float x;
        internal float y;
        internal float z;
        internal float w;

        public Vector4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }
    }
}
