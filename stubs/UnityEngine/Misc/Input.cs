// Stand-in for UnityEngine's Input, Touch, TouchPhase and KeyCode (no device here): the state is set by the host and tests through Input.Set...
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52,
        Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        KeypadEnter = 271,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }

    /// <summary>
    /// Held state set by the host (stand-in only: Set...). A Down or Up answer is true only in the frame in
    /// which the change was made and the frame after it (Time.frameCount), so a change made between two
    /// frames is seen by every Update of the next frame. Axes named "Mouse ..." are per-frame deltas (they
    /// count only in the same two frames); other axes hold their value until set again.
    /// </summary>
    public static class Input
    {
        const int kNever = -100;

        sealed class Button
        {
            public bool Held;
            public int DownFrame = kNever;
            public int UpFrame = kNever;
        }

        static readonly Dictionary<int, Button> s_Mouse = new Dictionary<int, Button>();
        static readonly Dictionary<KeyCode, Button> s_Keys = new Dictionary<KeyCode, Button>();
        static readonly Dictionary<string, KeyValuePair<float, int>> s_Axes = new Dictionary<string, KeyValuePair<float, int>>();
        static Vector3 s_MousePosition;
        static Touch[] s_Touches = new Touch[0];

        static bool Recent(int frame)
        {
            int now = Time.frameCount;
            return now == frame || now == frame + 1;
        }

        static Button Get<TKey>(Dictionary<TKey, Button> map, TKey key)
        {
            Button b;
            if (!map.TryGetValue(key, out b))
            {
                b = new Button();
                map[key] = b;
            }
            return b;
        }

        static void Set(Button b, bool down)
        {
            if (b.Held == down) return;
            b.Held = down;
            if (down) b.DownFrame = Time.frameCount;
            else b.UpFrame = Time.frameCount;
        }

        public static Vector3 mousePosition { get { return s_MousePosition; } }

        public static bool GetMouseButton(int button) { return Get(s_Mouse, button).Held; }
        public static bool GetMouseButtonDown(int button) { return Recent(Get(s_Mouse, button).DownFrame); }
        public static bool GetMouseButtonUp(int button) { return Recent(Get(s_Mouse, button).UpFrame); }

        public static bool GetKey(KeyCode key) { return Get(s_Keys, key).Held; }
        public static bool GetKeyDown(KeyCode key) { return Recent(Get(s_Keys, key).DownFrame); }
        public static bool GetKeyUp(KeyCode key) { return Recent(Get(s_Keys, key).UpFrame); }

        public static float GetAxis(string axisName)
        {
            KeyValuePair<float, int> v;
            if (!s_Axes.TryGetValue(axisName, out v)) return 0f;
            if (axisName.StartsWith("Mouse") && !Recent(v.Value)) return 0f;
            return v.Key;
        }

        public static int touchCount { get { return s_Touches.Length; } }

        public static Touch GetTouch(int index) { return s_Touches[index]; }

        /// <summary>Stand-in only: moves the pointer and sets the left button (0).</summary>
        public static void SetMouse(Vector3 position, bool down)
        {
            s_MousePosition = position;
            SetMouseButton(0, down);
        }

        /// <summary>Stand-in only: presses (true) or releases a mouse button (0 left, 1 right, 2 middle).</summary>
        public static void SetMouseButton(int button, bool down) { Set(Get(s_Mouse, button), down); }

        /// <summary>Stand-in only: presses (true) or releases a key.</summary>
        public static void SetKey(KeyCode key, bool down) { Set(Get(s_Keys, key), down); }

        /// <summary>Stand-in only: an axis value ("Mouse X", "Mouse ScrollWheel", "Horizontal"...).</summary>
        public static void SetAxis(string axisName, float value)
        {
            s_Axes[axisName] = new KeyValuePair<float, int>(value, Time.frameCount);
        }

        /// <summary>Stand-in only: the fingers on the screen now (none: no arguments).</summary>
        public static void SetTouches(params Touch[] touches)
        {
            s_Touches = touches ?? new Touch[0];
        }

        /// <summary>Stand-in only: releases everything (for a fresh engine state).</summary>
        public static void ResetState()
        {
            s_Mouse.Clear();
            s_Keys.Clear();
            s_Axes.Clear();
            s_MousePosition = Vector3.zero;
            s_Touches = new Touch[0];
        }
    }
}
