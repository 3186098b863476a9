// Replacement for the Fingers package (DigitalRubyShared): a single tap, with one or more fingers.
using System.Collections.Generic;
using UnityEngine;

namespace DigitalRubyShared
{
    /// <summary>
    /// A tap: fingers put down (at most MaximumNumberOfTouchesToTrack at once) and all lifted
    /// within ThresholdSeconds, none moving more than ThresholdPixels, with at least
    /// MinimumNumberOfTouchesToTrack down together at some point. A cancelled finger fails it.
    /// </summary>
    public class TapGestureRecognizer : GestureRecognizer
    {
        public float ThresholdSeconds = 0.5f;
        public float ThresholdPixels = 30f;

        private readonly Dictionary<int, Vector2> m_starts = new Dictionary<int, Vector2>();
        private float m_startTime;
        private int m_mostAtOnce;
        private bool m_failed;

        internal override void TouchBegan(GestureTouch touch)
        {
            if (m_starts.Count == 0)
            {
                m_startTime = Time.unscaledTime;
                m_mostAtOnce = 0;
                m_failed = false;
            }
            m_starts[touch.Id] = new Vector2(touch.X, touch.Y);
            m_mostAtOnce = Mathf.Max(m_mostAtOnce, m_starts.Count);
            if (m_starts.Count > MaximumNumberOfTouchesToTrack)
            {
                m_failed = true;
            }
        }

        internal override void TouchMoved(GestureTouch touch)
        {
            Vector2 start;
            if (m_starts.TryGetValue(touch.Id, out start) && (new Vector2(touch.X, touch.Y) - start).magnitude > ThresholdPixels)
            {
                m_failed = true;
            }
        }

        internal override bool TouchEnded(GestureTouch touch)
        {
            if (touch.TouchPhase == TouchPhase.Cancelled)
            {
                m_failed = true;
            }
            TouchMoved(touch);
            m_starts.Remove(touch.Id);
            if (m_starts.Count > 0)
            {
                return false;
            }
            bool tapped = !m_failed && m_mostAtOnce >= MinimumNumberOfTouchesToTrack && Time.unscaledTime - m_startTime <= ThresholdSeconds;
            if (!tapped)
            {
                Conclude(false);
            }
            return tapped;
        }

        internal override bool IsTracking(int touchId)
        {
            return m_starts.ContainsKey(touchId);
        }

        internal override void Clear()
        {
            m_starts.Clear();
            m_failed = false;
        }
    }
}
