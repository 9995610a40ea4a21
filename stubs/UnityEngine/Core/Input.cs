// Stand-in for UnityEngine.Input: axes, keys, buttons, mouse and touches as set by the host
// (StandIn.EngineHost.SetAxis / SetKey / SetMouse / SetMouseButton / SetTouches). A key or button is
// "down" in the frames after it was pressed until the end of the next frame that ran.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly HashSet<string> keys = new HashSet<string>();
        private static HashSet<string> previousKeys = new HashSet<string>();
        private static readonly bool[] mouse = new bool[7];
        private static readonly bool[] previousMouse = new bool[7];
        private static Touch[] touchList = new Touch[0];

        public static Vector3 mousePosition { get; internal set; }
        public static Vector2 mouseScrollDelta { get; internal set; }

        /// <summary>
        /// An axis the host never set reads as 0 here; Unity throws an ArgumentException for an
        /// axis name that is not set up in its input manager.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            float v;
            return axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        /// <summary>
        /// An unknown key name simply reads as not pressed here, where Unity throws an
        /// ArgumentException.
        /// </summary>
        public static bool GetKey(string name) { return keys.Contains(Norm(name)); }
        public static bool GetKeyDown(string name) { string n = Norm(name); return keys.Contains(n) && !previousKeys.Contains(n); }
        public static bool GetKeyUp(string name) { string n = Norm(name); return !keys.Contains(n) && previousKeys.Contains(n); }
        public static bool GetKey(KeyCode key) { return GetKey(KeyName(key)); }
        public static bool GetKeyDown(KeyCode key) { return GetKeyDown(KeyName(key)); }
        public static bool GetKeyUp(KeyCode key) { return GetKeyUp(KeyName(key)); }

        public static bool GetMouseButton(int button) { return mouse[button]; }
        public static bool GetMouseButtonDown(int button) { return mouse[button] && !previousMouse[button]; }
        public static bool GetMouseButtonUp(int button) { return !mouse[button] && previousMouse[button]; }

        public static int touchCount
        {
            get { return touchList.Length; }
        }

        public static Touch[] touches
        {
            get { return (Touch[])touchList.Clone(); }
        }

        // ---- host side ----

        internal static void SetAxis(string name, float value) { axes[name] = value; }

        internal static void SetKey(string name, bool down)
        {
            if (down)
            {
                keys.Add(Norm(name));
            }
            else
            {
                keys.Remove(Norm(name));
            }
        }

        internal static void SetKey(KeyCode key, bool down) { SetKey(KeyName(key), down); }
        internal static void SetMouseButton(int button, bool down) { mouse[button] = down; }
        internal static void SetTouches(Touch[] value) { touchList = value ?? new Touch[0]; }

        internal static void EndFrame()
        {
            previousKeys = new HashSet<string>(keys);
            Array.Copy(mouse, previousMouse, mouse.Length);
        }

        internal static void Reset()
        {
            axes.Clear();
            keys.Clear();
            previousKeys.Clear();
            Array.Clear(mouse, 0, mouse.Length);
            Array.Clear(previousMouse, 0, previousMouse.Length);
            touchList = new Touch[0];
            mousePosition = Vector3.zero;
            mouseScrollDelta = Vector2.zero;
        }

        private static string Norm(string name)
        {
            return name.Trim().ToLowerInvariant();
        }

        // Unity's key names ("space", "a", "1", "up", "left shift", "mouse 0" ...).
        internal static string KeyName(KeyCode key)
        {
            if (key >= KeyCode.A && key <= KeyCode.Z)
            {
                return ((char)key).ToString();
            }
            if (key >= KeyCode.Alpha0 && key <= KeyCode.Alpha9)
            {
                return ((char)('0' + (key - KeyCode.Alpha0))).ToString();
            }
            if (key >= KeyCode.Keypad0 && key <= KeyCode.Keypad9)
            {
                return "[" + (key - KeyCode.Keypad0) + "]";
            }
            if (key >= KeyCode.F1 && key <= KeyCode.F15)
            {
                return "f" + (key - KeyCode.F1 + 1);
            }
            if (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse6)
            {
                return "mouse " + (key - KeyCode.Mouse0);
            }
            switch (key)
            {
                case KeyCode.UpArrow: return "up";
                case KeyCode.DownArrow: return "down";
                case KeyCode.LeftArrow: return "left";
                case KeyCode.RightArrow: return "right";
                case KeyCode.LeftShift: return "left shift";
                case KeyCode.RightShift: return "right shift";
                case KeyCode.LeftControl: return "left ctrl";
                case KeyCode.RightControl: return "right ctrl";
                case KeyCode.LeftAlt: return "left alt";
                case KeyCode.RightAlt: return "right alt";
                case KeyCode.PageUp: return "page up";
                case KeyCode.PageDown: return "page down";
                // Names not listed above are the enum name in lower case, so the punctuation keys
                // come out as "comma", "minus", "period", "slash" and "equals", while Unity names
                // them by their character (",", "-", ".", "/", "=").
                default: return key.ToString().ToLowerInvariant();
            }
        }
    }

    // Stand-in for UnityEngine.Touch: one finger on the screen.
    public struct Touch
    {
        /// <summary>
        /// Only position and deltaTime are modelled; Unity's Touch also carries fingerId, phase,
        /// deltaPosition, tapCount and more, none of which exist here.
        /// </summary>
        public Vector2 position { get; set; }
        public float deltaTime { get; set; }
    }

    // Stand-in for UnityEngine.KeyCode (Unity's values).
    public enum KeyCode
    {
        /// <summary>
        /// Only a subset of Unity's key codes is declared.
        /// </summary>
        None = 0,
        Backspace = 8,
        Tab = 9,
        Clear = 12,
        Return = 13,
        Pause = 19,
        Escape = 27,
        Space = 32,
        Comma = 44,
        Minus = 45,
        Period = 46,
        Slash = 47,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57,
        Equals = 61,
        A = 97,
        B = 98,
        C = 99,
        D = 100,
        E = 101,
        F = 102,
        G = 103,
        H = 104,
        I = 105,
        J = 106,
        K = 107,
        L = 108,
        M = 109,
        N = 110,
        O = 111,
        P = 112,
        Q = 113,
        R = 114,
        S = 115,
        T = 116,
        U = 117,
        V = 118,
        W = 119,
        X = 120,
        Y = 121,
        Z = 122,
        Delete = 127,
        Keypad0 = 256,
        Keypad1 = 257,
        Keypad2 = 258,
        Keypad3 = 259,
        Keypad4 = 260,
        Keypad5 = 261,
        Keypad6 = 262,
        Keypad7 = 263,
        Keypad8 = 264,
        Keypad9 = 265,
        KeypadEnter = 271,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Insert = 277,
        Home = 278,
        End = 279,
        PageUp = 280,
        PageDown = 281,
        F1 = 282,
        F2 = 283,
        F3 = 284,
        F4 = 285,
        F5 = 286,
        F6 = 287,
        F7 = 288,
        F8 = 289,
        F9 = 290,
        F10 = 291,
        F11 = 292,
        F12 = 293,
        F13 = 294,
        F14 = 295,
        F15 = 296,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325,
        Mouse3 = 326,
        Mouse4 = 327,
        Mouse5 = 328,
        Mouse6 = 329
    }
}
