// Stand-in for the Unity engine (UnityEngine): Input (mouse, keys, touches), fed by the player through its setters.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>
    /// Only None and Escape exist here, with Unity's numeric values, while Unity's KeyCode has many
    /// more keys.
    /// </summary>
    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        private static readonly bool[] buttonHeld = new bool[3];
        private static readonly bool[] buttonQueued = new bool[3];
        private static readonly bool[] buttonDown = new bool[3];
        private static readonly bool[] buttonUp = new bool[3];
        private static readonly HashSet<KeyCode> keysQueued = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static Touch[] touches = Array.Empty<Touch>();

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount => touches.Length;

        public static bool GetMouseButton(int button) => buttonHeld[button];
        public static bool GetMouseButtonDown(int button) => buttonDown[button];
        public static bool GetMouseButtonUp(int button) => buttonUp[button];
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static Touch GetTouch(int index) => touches[index];

        // ---- setters for the player and tests ----

        public static void SetMousePosition(Vector3 position) => mousePosition = position;
        public static void SetMouseButton(int button, bool down) => buttonQueued[button] = down;
        public static void PressKey(KeyCode key) => keysQueued.Add(key);
        /// <summary>
        /// Touches stay exactly as last given here, with nothing advancing their phases between
        /// frames, unlike Unity, which reports the device's touches afresh each frame.
        /// </summary>
        public static void SetTouches(params Touch[] current) => touches = current ?? Array.Empty<Touch>();

        internal static void BeginFrame()
        {
            for (int i = 0; i < 3; i++)
            {
                buttonDown[i] = buttonQueued[i] && !buttonHeld[i];
                buttonUp[i] = !buttonQueued[i] && buttonHeld[i];
                buttonHeld[i] = buttonQueued[i];
            }
            keysDown.UnionWith(keysQueued);
            keysQueued.Clear();
        }

        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++) buttonDown[i] = buttonUp[i] = false;
            keysDown.Clear();
        }

        internal static void ResetState()
        {
            for (int i = 0; i < 3; i++) buttonHeld[i] = buttonQueued[i] = buttonDown[i] = buttonUp[i] = false;
            keysQueued.Clear();
            keysDown.Clear();
            touches = Array.Empty<Touch>();
            mousePosition = Vector3.zero;
        }
    }
}
