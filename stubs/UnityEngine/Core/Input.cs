// Stand-in for UnityEngine.Input, Gyroscope and KeyCode (Unity engine, not rebuilt): mouse and keys fed by the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static bool s_held;
        private static bool s_pendingDown;
        private static bool s_down;
        private static Vector3 s_position;
        private static readonly HashSet<KeyCode> s_pendingKeys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
        private static readonly Gyroscope s_gyro = new Gyroscope();

        public static Vector3 mousePosition
        {
            get { return s_position; }
        }

        public static Gyroscope gyro
        {
            get { return s_gyro; }
        }

        public static bool GetMouseButton(int b)
        {
            // Only button 0 ever reads as pressed in this stub, while Unity also reports buttons 1
            // and 2.
            return b == 0 && (s_held || s_down);
        }

        public static bool GetMouseButtonDown(int b)
        {
            return b == 0 && s_down;
        }

        public static bool GetKeyDown(KeyCode k)
        {
            return s_keysDown.Contains(k);
        }

        // The host's finger: button 0 down or up at a screen position (pixels, origin bottom left).
        internal static void SetMouse(bool down, Vector3 position)
        {
            s_position = position;
            if (down && !s_held)
            {
                s_pendingDown = true;
            }
            s_held = down;
        }

        // The key reads as down during the next frame only.
        internal static void PressKey(KeyCode key)
        {
            s_pendingKeys.Add(key);
        }

        internal static void BeginFrame()
        {
            s_down = s_pendingDown;
            s_pendingDown = false;
            s_keysDown.Clear();
            s_keysDown.UnionWith(s_pendingKeys);
            s_pendingKeys.Clear();
        }

        internal static void Reset()
        {
            s_held = false;
            s_pendingDown = false;
            s_down = false;
            s_position = new Vector3(0f, 0f, 0f);
            s_pendingKeys.Clear();
            s_keysDown.Clear();
        }
    }

    public class Gyroscope
    {
        internal Gyroscope()
        {
        }

        public Vector3 rotationRate
        {
            // Always zero in this stub, unlike Unity, which reports the device's rotation rate.
            get { return new Vector3(0f, 0f, 0f); }
        }
    }

    public enum KeyCode
    {
        Escape = 27,
        Space = 32,
    }
}
