// Stand-in for FMODUnity's BusNotFoundException (FMOD for Unity, not rebuilt): the stand-in RuntimeManager never throws it.
using System;

namespace FMODUnity
{
    public class BusNotFoundException : Exception
    {
    }
}
