// Stand-in for the Unity engine (not the engine): Input, whose state the host sets before a frame.
// Keys and mouse buttons held this frame go in held; down and up come from the frame before.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        L = 108,
        RightShift = 303,
        LeftShift = 304,
        Mouse0 = 323
    }

    public static class Input
    {
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static Vector3 mousePosition;
        public static float scrollWheel;
        static HashSet<KeyCode> previous = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        internal static void BeginFrame()
        {
            down = held.Except(previous).ToHashSet();
            up = previous.Except(held).ToHashSet();
            previous = held.ToHashSet();
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? scrollWheel : 0;
    }
}
