// Stand-in for Unity's UnityEngine.Input (keys, mouse buttons and touches set by the host or a test through StandIn).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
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
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276
    }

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

        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDownThisFrame = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysDownNextFrame = new HashSet<KeyCode>();
        internal static readonly bool[] mouseHeld = new bool[3];
        internal static Touch[] touchList = new Touch[0];

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDownThisFrame.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return button >= 0 && button < 3 && mouseHeld[button];
        }

        public static Touch[] touches
        {
            get { return (Touch[])touchList.Clone(); }
        }

        public static int touchCount
        {
            get { return touchList.Length; }
        }

        // At the start of a frame: keys pressed since the last frame are "down" for this frame only.
        internal static void BeginFrame()
        {
            keysDownThisFrame.Clear();
            keysDownThisFrame.UnionWith(keysDownNextFrame);
            keysDownNextFrame.Clear();
        }

        internal static void Reset()
        {
            keysDownThisFrame.Clear();
            keysDownNextFrame.Clear();
            for (int i = 0; i < 3; i++)
            {
                mouseHeld[i] = false;
            }
            touchList = new Touch[0];
        }
    }
}
