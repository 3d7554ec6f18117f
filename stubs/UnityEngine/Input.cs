// Stand-in for UnityEngine (Unity is not here): keyboard, mouse and touch input, set by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> now = new HashSet<KeyCode>();
        static HashSet<KeyCode> last = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; internal set; }
        public static Vector2 mouseScrollDelta { get; internal set; }
        public static int touchCount { get; internal set; }

        internal static void SetKey(KeyCode key, bool down)
        {
            if (down)
                held.Add(key);
            else
                held.Remove(key);
        }

        internal static void SetMouseButton(int button, bool down) => SetKey(KeyCode.Mouse0 + button, down);

        internal static void BeginFrame()
        {
            now = new HashSet<KeyCode>(held);
        }

        internal static void EndFrame()
        {
            last = now;
            mouseScrollDelta = Vector2.zero;
        }

        internal static void ResetState()
        {
            held.Clear();
            now = new HashSet<KeyCode>();
            last = new HashSet<KeyCode>();
            mousePosition = Vector3.zero;
            mouseScrollDelta = Vector2.zero;
            MouseRouter.Reset();
            Physics2DWorld.Reset();
            Camera.all.Clear();
        }

        public static bool GetKey(KeyCode key) => now.Contains(key);

        public static bool GetKeyDown(KeyCode key) => now.Contains(key) && !last.Contains(key);

        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);

        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);

        public static bool GetMouseButtonUp(int button) => last.Contains(KeyCode.Mouse0 + button) && !now.Contains(KeyCode.Mouse0 + button);

        /// <summary>
        /// Every index throws here, even one below touchCount; Unity throws only for an index
        /// outside the current touches.
        /// </summary>
        public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds.");
    }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public enum KeyCode
    {
        Backspace = 8,
        Escape = 27,
        Space = 32,
        Alpha0 = 48,
        Alpha1,
        Alpha2,
        Alpha3,
        Alpha4,
        Alpha5,
        Alpha6,
        Alpha7,
        Alpha8,
        Alpha9,
        A = 97,
        B,
        C,
        E = 101,
        H = 104,
        K = 107,
        L,
        M,
        N,
        P = 112,
        Q,
        R,
        S,
        T,
        Z = 122,
        Keypad1 = 257,
        Keypad2,
        RightControl = 305,
        LeftControl,
        LeftShift = 304,
        Mouse0 = 323,
        Mouse1,
        Mouse2
    }
}
