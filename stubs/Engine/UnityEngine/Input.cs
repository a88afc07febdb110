// Stand-in for Unity's UnityEngine.Input (keys, mouse buttons and touches set by the host or a test through StandIn).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only a few of Unity's key codes are defined here, and they have the same numbers Unity gives
    /// them.
    /// </summary>
    public enum KeyCode
    {
        Return = 13,
        Space = 32,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        B = 98,
        P = 112,
        Q = 113,
        W = 119,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        /// <summary>
        /// Unity's TouchPhase also has Stationary, with the value 2, between Moved and Ended; this
        /// stub leaves it out.
        /// </summary>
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
