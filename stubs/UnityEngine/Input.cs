// Stand-in for UnityEngine.Input. The host (keys typed in the terminal) or a test feeds it with
// Press, SetKey and MoveMouse; the game reads it per frame as from the engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> forced = new HashSet<KeyCode>();
        static readonly Dictionary<KeyCode, float> releaseAt = new Dictionary<KeyCode, float>();
        static string[] joystickNames = new string[0];

        public static Vector3 mousePosition { get; private set; }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }

        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }

        public static string[] GetJoystickNames() { return joystickNames; }

        public static void SetJoystickNames(string[] names) { joystickNames = names ?? new string[0]; }

        /// <summary>
        /// The key goes down at the next frame and stays held for the given seconds (real time),
        /// as a key typed in a terminal that reports presses but not releases.
        /// </summary>
        public static void Press(KeyCode key, float holdSeconds = 0f)
        {
            pressed.Add(key);
            float until = Time.unscaledTime + holdSeconds;
            if (!releaseAt.TryGetValue(key, out float old) || old < until) releaseAt[key] = until;
        }

        /// <summary>
        /// Holds a key down, or lets it go, from the next frame on.
        /// </summary>
        public static void SetKey(KeyCode key, bool isHeld)
        {
            if (isHeld)
            {
                pressed.Add(key);
                forced.Add(key);
            }
            else forced.Remove(key);
        }

        public static void MoveMouse(Vector3 position) { mousePosition = position; }

        internal static void BeginFrame()
        {
            down.Clear();
            foreach (KeyCode key in new List<KeyCode>(held))
                if (!forced.Contains(key) && !pressed.Contains(key) && (!releaseAt.TryGetValue(key, out float until) || until < Time.unscaledTime))
                    held.Remove(key);
            foreach (KeyCode key in pressed)
                if (held.Add(key)) down.Add(key);
            pressed.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            down.Clear();
            pressed.Clear();
            forced.Clear();
            releaseAt.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
