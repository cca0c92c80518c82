// Stand-in for FMODUnity's RuntimeManager (FMOD for Unity, not rebuilt): creates event instances and buses that keep their mute flag, records one-shots; no sound.
using System.Collections.Generic;
using FMOD.Studio;
using UnityEngine;

namespace FMODUnity
{
    public class RuntimeManager
    {
        internal static readonly List<string> OneShots = new List<string>();
        private static readonly Dictionary<string, BusState> s_buses = new Dictionary<string, BusState>();

        public static void PlayOneShot(string path, Vector3 position = default(Vector3))
        {
            OneShots.Add(path);
        }

        public static EventInstance CreateInstance(string path)
        {
            return new EventInstance(new EventState());
        }

        public static Bus GetBus(string path)
        {
            BusState state;
            if (!s_buses.TryGetValue(path, out state))
            {
                state = new BusState();
                s_buses.Add(path, state);
            }
            return new Bus(state);
        }

        internal static void Reset()
        {
            OneShots.Clear();
            s_buses.Clear();
        }
    }
}
