// Stand-in for UnityEngine's Random (Unity engine, not rebuilt): one shared generator; int Range excludes max, float Range includes it.
using System;

namespace UnityEngine
{
    public static class Random
    {
        /// <summary>
        /// This is backed by System.Random, so a given seed yields other numbers than Unity's own
        /// generator does.
        /// </summary>
        private static System.Random s_random = new System.Random();

        // Host/tests: makes runs repeatable.
        internal static void InitState(int seed)
        {
            s_random = new System.Random(seed);
        }

        public static float value
        {
            get { return (float)(s_random.Next() / (double)(int.MaxValue - 1)); }
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        public static int Range(int min, int max)
        {
            if (max > min)
            {
                return s_random.Next(min, max);
            }
            if (max == min)
            {
                return min;
            }
            return s_random.Next(max + 1, min + 1);
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                while (true)
                {
                    float x = Range(-1f, 1f), y = Range(-1f, 1f);
                    if (x * x + y * y <= 1f)
                    {
                        return new Vector2(x, y);
                    }
                }
            }
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                while (true)
                {
                    float x = Range(-1f, 1f), y = Range(-1f, 1f), z = Range(-1f, 1f);
                    if (x * x + y * y + z * z <= 1f)
                    {
                        return new Vector3(x, y, z);
                    }
                }
            }
        }
    }
}
