// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode: fed by the host per frame
// (EngineHost.SetTouches, EngineHost.PressKey); the first finger is also mouse button 0.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Menu = 319, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static Touch[] cur = new Touch[0];
        internal static Vector2[] pending = new Vector2[0];
        static bool held, wasHeld;
        static Vector3 mouse;
        internal static HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
        static HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static Touch[] touches => (Touch[])cur.Clone();
        public static int touchCount => cur.Length;
        public static Vector3 mousePosition => mouse;
        /// <summary>
        /// Only button 0 is tracked here, fed by the first finger, so buttons 1 and 2 always read
        /// false; Unity reports those buttons too.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && held && !wasHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && !held && wasHeld;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key) || key == KeyCode.Mouse0 && GetMouseButtonDown(0);

        // This frame's touches from the pending points: same index = same finger (Moved/Stationary),
        // new index = Began, a finger without a point = Ended (reported this frame, gone the next).
        internal static void NextFrame()
        {
            var prev = new List<Touch>();
            foreach (Touch t in cur) if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled) prev.Add(t);
            var used = new HashSet<int>();
            foreach (Touch t in prev) used.Add(t.fingerId);
            var now = new List<Touch>();
            for (int i = 0; i < prev.Count || i < pending.Length; i++)
            {
                Touch t = i < prev.Count ? prev[i] : new Touch();
                if (i >= pending.Length) { t.phase = TouchPhase.Ended; t.deltaPosition = Vector2.zero; }
                else if (i < prev.Count) { t.deltaPosition = pending[i] - t.position; t.position = pending[i]; t.phase = t.deltaPosition == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved; }
                else
                {
                    int id = 0; while (used.Contains(id)) id++;
                    used.Add(id);
                    // tapCount is always 1 here, while Unity raises it for quick repeated taps.
                    t.fingerId = id; t.position = t.rawPosition = pending[i]; t.deltaPosition = Vector2.zero; t.tapCount = 1; t.phase = TouchPhase.Began;
                }
                now.Add(t);
            }
            cur = now.ToArray();
            wasHeld = held; held = pending.Length > 0;
            if (held) mouse = pending[0];
            keys = keysNext; keysNext = new HashSet<KeyCode>();
        }
        internal static void Reset()
        {
            cur = new Touch[0]; pending = new Vector2[0]; held = wasHeld = false; mouse = Vector3.zero;
            keys.Clear(); keysNext.Clear();
        }
    }
}
