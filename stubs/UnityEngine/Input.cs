// Stand-in for the Unity engine (UnityEngine.Input). The setters (SetKey, SetKeyDown,
// SetMouseButtonDown, touches, acceleration) are not Unity API: they are for hosts and tests.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Space,
        I,
        Escape,
        RightArrow
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
        private static readonly HashSet<int> _mouseDown = new HashSet<int>();
        private static int _downFrame = -1;

        public static Vector3 acceleration { get; set; }
        public static Touch[] touches { get; set; } = new Touch[0];

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Current() && _down.Contains(key);
        }

        public static bool GetKey(KeyCode key)
        {
            return _held.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return Current() && _mouseDown.Contains(button);
        }

        /// <summary>
        /// Presses a key for the next frame only (GetKeyDown), as a tap does. Host control.
        /// </summary>
        public static void SetKeyDown(KeyCode key)
        {
            Mark();
            _down.Add(key);
        }

        /// <summary>
        /// Holds a key down or lets it go (GetKey). Host control.
        /// </summary>
        public static void SetKey(KeyCode key, bool held)
        {
            if (held)
            {
                _held.Add(key);
            }
            else
            {
                _held.Remove(key);
            }
        }

        /// <summary>
        /// Clicks a mouse button for the next frame only. Host control.
        /// </summary>
        public static void SetMouseButtonDown(int button)
        {
            Mark();
            _mouseDown.Add(button);
        }

        private static void Mark()
        {
            if (_downFrame != EngineLoop.FrameCount + 1)
            {
                _down.Clear();
                _mouseDown.Clear();
            }
            _downFrame = EngineLoop.FrameCount + 1;
        }

        private static bool Current()
        {
            return _downFrame == EngineLoop.FrameCount;
        }

        internal static void Reset()
        {
            _held.Clear();
            _down.Clear();
            _mouseDown.Clear();
            _downFrame = -1;
            acceleration = Vector3.zero;
            touches = new Touch[0];
        }
    }
}
