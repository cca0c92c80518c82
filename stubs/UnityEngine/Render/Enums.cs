// Stand-in for UnityEngine's rendering enums and SortingLayer (Unity engine, not rebuilt): the values the game names,
// numbered as in Unity.
namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
        ARGB32 = 5,
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
    }

    public enum FilterMode
    {
        Bilinear = 1,
    }

    public enum TextureWrapMode
    {
        Clamp = 1,
    }

    public enum TextAnchor
    {
        MiddleCenter = 4,
    }

    public enum SpriteMaskInteraction
    {
        VisibleInsideMask = 1,
    }

    public enum MotionVectorGenerationMode
    {
        ForceNoMotion = 2,
    }

    public enum AnimatorUpdateMode
    {
        UnscaledTime = 2,
    }

    public struct SortingLayer
    {
    }
}
