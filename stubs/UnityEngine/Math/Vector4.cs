// Stand-in for UnityEngine's Vector4 (Unity engine, not rebuilt): four floats passed to shader globals, which keep
// nothing, so it keeps nothing either.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Vector4
    {
        public Vector4(float x, float y, float z, float w)
        {
        }
    }
}
