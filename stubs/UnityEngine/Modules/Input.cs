// Stand-in for the Unity engine: Input (mouse, keys and one touch mirroring mouse button 0),
// set by the host between frames; a change shows as Down/Up in the next frame Engine.Step() runs.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private struct Button
        {
            public bool Pressed;
            public int ChangedFrame;
        }

        private static readonly Dictionary<int, Button> _mouse = new Dictionary<int, Button>();
        private static readonly Dictionary<KeyCode, Button> _keys = new Dictionary<KeyCode, Button>();
        private static Vector3 _previousMousePosition;
        private static int _mouseMovedFrame = -1;

        public static Vector3 mousePosition { get; private set; }

        public static void SetMousePosition(Vector3 screenPosition)
        {
            if (_mouseMovedFrame != Time.frameCount + 1)
            {
                _previousMousePosition = mousePosition;
            }
            mousePosition = screenPosition;
            _mouseMovedFrame = Time.frameCount + 1;
        }

        public static void SetMouseButton(int button, bool pressed) => Set(_mouse, button, pressed);

        public static void SetKey(KeyCode key, bool pressed) => Set(_keys, key, pressed);

        public static void Reset()
        {
            _mouse.Clear();
            _keys.Clear();
            mousePosition = _previousMousePosition = Vector3.zero;
            _mouseMovedFrame = -1;
        }

        private static void Set<T>(Dictionary<T, Button> buttons, T id, bool pressed)
        {
            if (!buttons.TryGetValue(id, out var state) || state.Pressed != pressed)
            {
                buttons[id] = new Button { Pressed = pressed, ChangedFrame = Time.frameCount + 1 };
            }
        }

        private static bool Is<T>(Dictionary<T, Button> buttons, T id, bool pressed, bool thisFrame) =>
            buttons.TryGetValue(id, out var state) && state.Pressed == pressed && (!thisFrame || state.ChangedFrame == Time.frameCount);

        public static bool GetMouseButton(int button) => Is(_mouse, button, true, false);
        public static bool GetMouseButtonDown(int button) => Is(_mouse, button, true, true);
        public static bool GetMouseButtonUp(int button) => Is(_mouse, button, false, true);
        public static bool GetKey(KeyCode key) => Is(_keys, key, true, false);
        public static bool GetKeyDown(KeyCode key) => Is(_keys, key, true, true);
        public static bool GetKeyUp(KeyCode key) => Is(_keys, key, false, true);

        public static Touch[] touches
        {
            get
            {
                if (!GetMouseButton(0) && !GetMouseButtonUp(0))
                {
                    return new Touch[0];
                }
                var moved = _mouseMovedFrame == Time.frameCount;
                var phase = GetMouseButtonDown(0) ? TouchPhase.Began
                    : GetMouseButtonUp(0) ? TouchPhase.Ended
                    : moved ? TouchPhase.Moved : TouchPhase.Stationary;
                var delta = moved && phase != TouchPhase.Began ? mousePosition - _previousMousePosition : Vector3.zero;
                return new[] { new Touch { fingerId = 0, position = mousePosition, deltaPosition = delta, phase = phase } };
            }
        }
    }

    /// <summary>
    /// Only finger id, position, delta and phase exist here; Unity's Touch also has members such as
    /// tapCount and deltaTime.
    /// </summary>
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Mouse0 = 323, Mouse1, Mouse2
    }
}
