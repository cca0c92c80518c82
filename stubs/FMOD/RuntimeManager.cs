// Stand-in for FMODUnity's RuntimeManager (FMOD for Unity, not rebuilt): creates event instances and buses that keep state, records one-shots; no sound.
using System.Collections.Generic;
using FMOD.Studio;
using UnityEngine;

namespace FMODUnity
{
    public class RuntimeManager
    {
        internal static readonly List<string> OneShots = new List<string>();
        internal static readonly List<EventInstance> Instances = new List<EventInstance>();
        private static readonly Dictionary<string, BusState> s_buses = new Dictionary<string, BusState>();

        public static void PlayOneShot(string path, Vector3 position = default(Vector3))
        {
            OneShots.Add(path);
        }

        public static EventInstance CreateInstance(string path)
        {
            EventInstance instance = new EventInstance(new EventState { Path = path });
            Instances.Add(instance);
            return instance;
        }

        public static Bus GetBus(string path)
        {
            BusState state;
            if (!s_buses.TryGetValue(path, out state))
            {
                state = new BusState { Path = path };
                s_buses.Add(path, state);
            }
            return new Bus(state);
        }

        internal static void Reset()
        {
            OneShots.Clear();
            Instances.Clear();
            s_buses.Clear();
        }
    }
}
