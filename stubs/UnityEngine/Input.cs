// Stand-in for Unity's Input and Touch (engine; not rebuilt): holds the touches the host sets with Input.SetTouches.
using System;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
    public enum TouchType { Direct = 0, Indirect = 1, Stylus = 2 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public TouchPhase phase { get; set; }
        public TouchType type { get; set; }
    }

    public static class Input
    {
        static Touch[] s_touches = Array.Empty<Touch>();

        /// Host-facing: the touches the game reads until the next call (none = no finger down).
        public static void SetTouches(params Touch[] touches) { s_touches = touches ?? Array.Empty<Touch>(); }

        public static int touchCount => s_touches.Length;
        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_touches.Length) throw new ArgumentException("Index out of bounds.");
            return s_touches[index];
        }
        public static Touch[] touches => (Touch[])s_touches.Clone();
        internal static void Reset() { s_touches = Array.Empty<Touch>(); }
    }
}
