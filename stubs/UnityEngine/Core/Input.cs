// Stands in for Unity's legacy Input: the host feeds mouse, axes and touches; down/up last the frame of the change.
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
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        const int Buttons = 3;
        static readonly bool[] s_held = new bool[Buttons];
        static readonly bool[] s_heldFrame = new bool[Buttons];
        static readonly bool[] s_downPending = new bool[Buttons];
        static readonly bool[] s_upPending = new bool[Buttons];
        static readonly bool[] s_down = new bool[Buttons];
        static readonly bool[] s_up = new bool[Buttons];
        static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();
        static readonly Dictionary<string, float> s_axesFrame = new Dictionary<string, float>();

        sealed class TouchState
        {
            internal int m_id;
            internal Vector2 m_position;
            internal TouchPhase m_phase;
            internal bool m_fed;
        }
        static readonly List<TouchState> s_touchFeed = new List<TouchState>();
        static Touch[] s_touches = new Touch[0];

        // ---- read by the scripts (values of the current frame) ----
        public static bool GetMouseButton(int button) { return Valid(button) && s_heldFrame[button]; }
        public static bool GetMouseButtonDown(int button) { return Valid(button) && s_down[button]; }
        public static bool GetMouseButtonUp(int button) { return Valid(button) && s_up[button]; }
        /// <summary>
        /// An axis the host never fed reads 0 here, and a fed value comes back unchanged. Unity
        /// throws an ArgumentException for an axis name not set up in the Input Manager.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            float v;
            return s_axesFrame.TryGetValue(axisName, out v) ? v : 0f;
        }
        public static int touchCount { get { return s_touches.Length; } }
        public static Touch GetTouch(int index) { return s_touches[index]; }

        static bool Valid(int button) { return button >= 0 && button < Buttons; }

        // ---- fed by the host between frames; applied when the next frame starts ----
        public static void SetMouseButton(int button, bool pressed)
        {
            if (!Valid(button) || s_held[button] == pressed)
            {
                return;
            }
            s_held[button] = pressed;
            if (pressed)
            {
                s_downPending[button] = true;
            }
            else
            {
                s_upPending[button] = true;
            }
        }

        // Axes named "Mouse ..." (Mouse ScrollWheel, Mouse X, Mouse Y) are deltas: the value lasts one frame. Others stay.
        public static void SetAxis(string axisName, float value) { s_axes[axisName] = value; }

        // A touch of that finger at that position in that phase next frame; untouched fingers go Stationary, ended ones vanish.
        public static void SetTouch(int fingerId, Vector2 position, TouchPhase phase)
        {
            TouchState t = s_touchFeed.Find(x => x.m_id == fingerId);
            if (t == null)
            {
                t = new TouchState();
                t.m_id = fingerId;
                s_touchFeed.Add(t);
            }
            t.m_position = position;
            t.m_phase = phase;
            t.m_fed = true;
        }

        internal static void BeginFrame()
        {
            for (int b = 0; b < Buttons; b++)
            {
                s_down[b] = s_downPending[b];
                s_up[b] = s_upPending[b];
                s_downPending[b] = s_upPending[b] = false;
                s_heldFrame[b] = s_held[b] || s_down[b];
            }
            s_axesFrame.Clear();
            foreach (KeyValuePair<string, float> a in new List<KeyValuePair<string, float>>(s_axes))
            {
                s_axesFrame[a.Key] = a.Value;
                if (a.Key.StartsWith("Mouse "))
                {
                    s_axes.Remove(a.Key);
                }
            }
            List<Touch> touches = new List<Touch>();
            foreach (TouchState t in s_touchFeed.ToArray())
            {
                if (!t.m_fed)
                {
                    if (t.m_phase == TouchPhase.Ended || t.m_phase == TouchPhase.Canceled)
                    {
                        s_touchFeed.Remove(t);
                        continue;
                    }
                    t.m_phase = TouchPhase.Stationary;
                }
                Touch touch = new Touch();
                touch.fingerId = t.m_id;
                touch.position = t.m_position;
                touch.phase = t.m_phase;
                touches.Add(touch);
                t.m_fed = false;
            }
            s_touches = touches.ToArray();
        }

        internal static void Clear()
        {
            for (int b = 0; b < Buttons; b++)
            {
                s_held[b] = s_heldFrame[b] = s_downPending[b] = s_upPending[b] = s_down[b] = s_up[b] = false;
            }
            s_axes.Clear();
            s_axesFrame.Clear();
            s_touchFeed.Clear();
            s_touches = new Touch[0];
        }
    }
}
