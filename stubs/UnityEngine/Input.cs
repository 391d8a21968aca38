// Stand-in for Unity's Input (not the engine): the host sets touches, the mouse button and keys per frame.
using System.Collections.Generic;

namespace UnityEngine
{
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
        None = 0,
        Escape = 27
    }

    public struct Touch
    {
        public Vector2 position { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public static class Input
    {
        static readonly List<Touch> nextTouches = new List<Touch>();
        static readonly List<Touch> touches = new List<Touch>();
        static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static bool held, wasHeld, nextHeld;

        public static int touchCount
        {
            get { return touches.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        /// <summary>
        /// Only the left button (0) is modeled, so other buttons always read false, unlike Unity.
        /// </summary>
        public static bool GetMouseButton(int button)
        {
            return button == 0 && held;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && held && !wasHeld;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && !held && wasHeld;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key);
        }

        // Stand-in extras for the host: input for the next frame.
        public static void SetTouch(Vector2 screenPos)
        {
            // Each touch set here lasts a single frame in phase Began and never moves or ends,
            // whereas a Unity touch goes through its phases over several frames.
            nextTouches.Add(new Touch { position = screenPos, phase = TouchPhase.Began });
        }

        public static void SetMouseButton(bool down)
        {
            nextHeld = down;
        }

        public static void SetKeyDown(KeyCode key)
        {
            nextKeys.Add(key);
        }

        // The input set between frames becomes the frame's input.
        internal static void BeginFrame()
        {
            touches.AddRange(nextTouches);
            nextTouches.Clear();
            keys.UnionWith(nextKeys);
            nextKeys.Clear();
            held = nextHeld;
        }

        internal static void EndFrame()
        {
            touches.Clear();
            keys.Clear();
            wasHeld = held;
        }

        internal static void ResetAll()
        {
            nextTouches.Clear();
            touches.Clear();
            nextKeys.Clear();
            keys.Clear();
            held = wasHeld = nextHeld = false;
        }
    }
}
