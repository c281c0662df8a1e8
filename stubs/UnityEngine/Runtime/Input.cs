// Stand-in for Unity (UnityEngine.Input, KeyCode): keys and mouse typed by the host, queued for the next frame; see README.md.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly object Gate = new object();
        private static readonly List<KeyCode> Queued = new List<KeyCode>();
        private static readonly Dictionary<KeyCode, int> HeldFrames = new Dictionary<KeyCode, int>();
        private static HashSet<KeyCode> _held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> _down = new HashSet<KeyCode>();
        private static HashSet<KeyCode> _up = new HashSet<KeyCode>();
        private static float _queuedScroll;
        private static float _scroll;

        /// <summary>Stand-in only: the key is down for exactly the next frame (held that frame), up the frame after.</summary>
        public static void QueueKeyDown(KeyCode key)
        {
            lock (Gate)
            {
                Queued.Add(key);
            }
        }

        /// <summary>Stand-in only: the key is down the next frame and held for that many frames in all, then up.</summary>
        public static void QueueKeyHold(KeyCode key, int frames)
        {
            lock (Gate)
            {
                Queued.Add(key);
                HeldFrames[key] = frames - 1;
            }
        }

        /// <summary>Stand-in only: mouse button 0, 1 or 2, like QueueKeyDown.</summary>
        public static void QueueMouseButtonDown(int button) => QueueKeyDown(MouseKey(button));

        /// <summary>Stand-in only: the mouse position in screen pixels (origin bottom left), kept until set again.</summary>
        public static void SetMousePosition(Vector3 pos) => mousePosition = pos;

        /// <summary>Stand-in only: the mouse wheel delta of the next frame ("Mouse ScrollWheel" axis).</summary>
        public static void QueueScroll(float delta)
        {
            lock (Gate)
            {
                _queuedScroll += delta;
            }
        }

        // Frame step 2.
        internal static void BeginFrame()
        {
            lock (Gate)
            {
                var previous = _held;
                _down = new HashSet<KeyCode>(Queued);
                _held = new HashSet<KeyCode>(Queued);
                foreach (KeyCode key in new List<KeyCode>(HeldFrames.Keys))
                {
                    if (_down.Contains(key))
                    {
                        continue;
                    }
                    if (HeldFrames[key]-- > 0)
                    {
                        _held.Add(key);
                    }
                    else
                    {
                        HeldFrames.Remove(key);
                    }
                }
                _up = new HashSet<KeyCode>(previous);
                _up.ExceptWith(_held);
                Queued.Clear();
                _scroll = _queuedScroll;
                _queuedScroll = 0f;
            }
        }

        public static Vector3 mousePosition { get; private set; }

        public static bool anyKeyDown => _down.Count > 0;

        public static bool GetKey(KeyCode key) => _held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => _down.Contains(key);

        public static bool GetKeyDown(string name) => _down.Contains(KeyFromName(name));

        public static bool GetMouseButton(int button) => _held.Contains(MouseKey(button));

        public static bool GetMouseButtonDown(int button) => _down.Contains(MouseKey(button));

        public static bool GetMouseButtonUp(int button) => _up.Contains(MouseKey(button));

        public static float GetAxisRaw(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal":
                    return Axis(KeyCode.RightArrow, KeyCode.D, KeyCode.LeftArrow, KeyCode.A);
                case "Vertical":
                    return Axis(KeyCode.UpArrow, KeyCode.W, KeyCode.DownArrow, KeyCode.S);
                case "Mouse ScrollWheel":
                    return _scroll;
                default:
                    throw new ArgumentException($"Input Axis {axisName} is not setup.");
            }
        }

        private static float Axis(KeyCode positive, KeyCode altPositive, KeyCode negative, KeyCode altNegative)
        {
            float value = 0f;
            if (GetKey(positive) || GetKey(altPositive))
            {
                value += 1f;
            }
            if (GetKey(negative) || GetKey(altNegative))
            {
                value -= 1f;
            }
            return value;
        }

        private static KeyCode MouseKey(int button)
        {
            if (button < 0 || button > 2)
            {
                throw new ArgumentException($"Invalid mouse button index {button}.");
            }
            return KeyCode.Mouse0 + button;
        }

        // Unity's key names: "a", "1", "space", "left shift", "up", "f1", "mouse 0", ...
        private static KeyCode KeyFromName(string name)
        {
            // Fewer names are known here than in Unity: names such as "right alt", "delete" or
            // keypad keys like "[1]" are valid in Unity but throw in this stub.
            string n = (name ?? "").Trim().ToLowerInvariant();
            if (n.Length == 1 && n[0] >= 'a' && n[0] <= 'z')
            {
                return KeyCode.A + (n[0] - 'a');
            }
            if (n.Length == 1 && n[0] >= '0' && n[0] <= '9')
            {
                return KeyCode.Alpha0 + (n[0] - '0');
            }
            if (n.Length >= 2 && n[0] == 'f' && int.TryParse(n.Substring(1), out int f) && f >= 1 && f <= 12)
            {
                return KeyCode.F1 + (f - 1);
            }
            switch (n)
            {
                case "space": return KeyCode.Space;
                case "escape": return KeyCode.Escape;
                case "return": return KeyCode.Return;
                case "tab": return KeyCode.Tab;
                case "backspace": return KeyCode.Backspace;
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "left shift": return KeyCode.LeftShift;
                case "right shift": return KeyCode.RightShift;
                case "left ctrl": return KeyCode.LeftControl;
                case "right ctrl": return KeyCode.RightControl;
                case "left alt": return KeyCode.LeftAlt;
                case "-": return KeyCode.Minus;
                case "+": return KeyCode.Plus;
                case "mouse 0": return KeyCode.Mouse0;
                case "mouse 1": return KeyCode.Mouse1;
                case "mouse 2": return KeyCode.Mouse2;
                default: throw new ArgumentException($"Input Key named: {name} is unknown");
            }
        }
    }

    // Unity's names and numeric values.
    public enum KeyCode
    {
        /// <summary>
        /// Only a subset of Unity's KeyCode members is defined, so casting other Unity key values
        /// gives undefined members here.
        /// </summary>
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Plus = 43,
        Comma = 44,
        Minus = 45,
        Period = 46,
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
        KeypadEnter = 271,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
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
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        LeftAlt = 308,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325,
    }
}
