// Stand-in for UnityEngine's Gradient (Unity engine, not rebuilt): only held and passed along by the game.
using System;

namespace UnityEngine
{
    [Serializable]
    public class Gradient
    {
    }
}
