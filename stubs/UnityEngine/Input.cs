// Stand-in for the game engine's input (no device): the host sets this frame's axes, buttons, keys,
// touches and acceleration. Axes and acceleration hold until changed; presses, touches, the click
// and typed text last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly HashSet<string> buttonsDown = new HashSet<string>();
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static Touch[] frameTouches = new Touch[0];

        /// <summary>Host API: the device's tilt.</summary>
        public static Vector3 acceleration { get; set; }

        /// <summary>Host API: where the pointer clicks this frame, in GUI coordinates (top left is 0,0).</summary>
        public static Vector2? click;

        /// <summary>Host API: text typed this frame into the focused text field ('\b' deletes).</summary>
        public static string typed = string.Empty;

        internal static void Reset()
        {
            axes.Clear();
            acceleration = Vector3.zero;
            EndFrame();
        }

        internal static void EndFrame()
        {
            buttonsDown.Clear();
            keysDown.Clear();
            frameTouches = new Touch[0];
            click = null;
            typed = string.Empty;
        }

        /// <summary>Host API: holds an axis at a value until it is set again.</summary>
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        /// <summary>Host API: a button pressed this frame.</summary>
        public static void PressButton(string buttonName) { buttonsDown.Add(buttonName); }

        /// <summary>Host API: a key pressed this frame.</summary>
        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        /// <summary>Host API: this frame's touches.</summary>
        public static void SetTouches(params Touch[] touches) { frameTouches = touches; }

        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }

        public static bool GetButtonDown(string buttonName) { return buttonsDown.Contains(buttonName); }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        public static int touchCount { get { return frameTouches.Length; } }

        public static Touch[] touches { get { return (Touch[])frameTouches.Clone(); } }
    }
}
