// Stand-in for FMODUnity's EventRefAttribute (FMOD for Unity, not rebuilt): marks a string field as an event path; no effect.
using System;

namespace FMODUnity
{
    [AttributeUsage(AttributeTargets.Field)]
    public class EventRefAttribute : Attribute
    {
    }
}
