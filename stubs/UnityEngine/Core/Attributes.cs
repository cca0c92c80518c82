// Stand-in for UnityEngine's script attributes (Unity engine, not rebuilt): SerializeField marks serialized fields; the rest are inspector hints.
using System;

namespace UnityEngine
{
    public sealed class SerializeField : Attribute
    {
    }

    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped; Unity keeps it in a field for the inspector.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute
    {
        public SpaceAttribute()
        {
        }
    }

    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// min and max are discarded; Unity keeps them as fields for the inspector slider.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }

    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public CreateAssetMenuAttribute()
        {
        }

        public string fileName { get; set; }

        public string menuName { get; set; }

        public int order { get; set; }
    }

    public sealed class ExecuteInEditMode : Attribute
    {
        public ExecuteInEditMode()
        {
        }
    }
}
