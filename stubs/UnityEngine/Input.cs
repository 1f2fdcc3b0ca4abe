// Stand-in for the Unity engine: no rendering, no sound output, input from the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Unity's key codes for the keys the game reads (plus the arrow keys behind the axes).
    public enum KeyCode
    {
        Tab = 9, Escape = 27, Space = 32,
        Alpha1 = 49, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, G = 103, H, L = 108, M, Q = 113, R, S, T, W = 119,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, LeftControl = 306
    }

    /// <summary>Keys and mouse as the host sets them before each frame.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        internal static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetKeyDown(string name) { return Enum.TryParse(name, true, out KeyCode k) && down.Contains(k); }
        public static bool GetMouseButton(int button) { return mouseHeld[button]; }
        public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return mouseUp[button]; }

        /// <summary>Raw axis: -1, 0 or 1 from the arrow keys or WASD.</summary>
        public static float GetAxis(string axis)
        {
            bool horizontal = axis == "Horizontal";
            float v = 0;
            if (held.Contains(horizontal ? KeyCode.RightArrow : KeyCode.UpArrow) || held.Contains(horizontal ? KeyCode.D : KeyCode.W)) v += 1;
            if (held.Contains(horizontal ? KeyCode.LeftArrow : KeyCode.DownArrow) || held.Contains(horizontal ? KeyCode.A : KeyCode.S)) v -= 1;
            return v;
        }
    }
}
