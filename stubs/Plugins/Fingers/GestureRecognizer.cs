// Replacement for the Fingers package (DigitalRubyShared): the base of gestures.
using UnityEngine;

namespace DigitalRubyShared
{
    /// <summary>
    /// A gesture gets the touches that FingersScript passes it: all of them, or with a
    /// PlatformSpecificView only those that start on that object or one of its children.
    /// StateUpdated is raised on every change of State but the return to Possible.
    /// </summary>
    public abstract class GestureRecognizer
    {
        private GestureRecognizerState m_state = GestureRecognizerState.Possible;
        private int m_minimumTouches = 1;
        private int m_maximumTouches = 1;
        private bool m_simultaneousWithAll;

        public event GestureRecognizerStateUpdatedDelegate StateUpdated;

        public GestureRecognizerState State
        {
            get { return m_state; }
        }

        public int MinimumNumberOfTouchesToTrack
        {
            get { return m_minimumTouches; }
            set { m_minimumTouches = Mathf.Max(1, value); }
        }

        public int MaximumNumberOfTouchesToTrack
        {
            get { return m_maximumTouches; }
            set { m_maximumTouches = Mathf.Max(1, value); }
        }

        public GameObject PlatformSpecificView { get; set; }

        /// <summary>
        /// Lets this gesture end on a touch that another gesture also ended on. Without it, only
        /// the first gesture added that recognizes the touch ends, unless every gesture that ended
        /// before it allows it.
        /// </summary>
        public void AllowSimultaneousExecutionWithAllGestures()
        {
            m_simultaneousWithAll = true;
        }

        internal bool SimultaneousWithAll
        {
            get { return m_simultaneousWithAll; }
        }

        internal bool Accepts(GestureTouch touch)
        {
            GameObject view = PlatformSpecificView;
            if ((object)view == null)
            {
                return true;
            }
            if (view == null || !view.activeInHierarchy || touch.Target == null)
            {
                return false;
            }
            for (Transform t = touch.Target.transform; t != null; t = t.parent)
            {
                if (t == view.transform)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sets the state, tells the listeners, and for an end state goes back to Possible.
        /// </summary>
        protected void SetState(GestureRecognizerState state)
        {
            if (state == m_state)
            {
                return;
            }
            m_state = state;
            if (state != GestureRecognizerState.Possible && StateUpdated != null)
            {
                StateUpdated(this);
            }
            if (state == GestureRecognizerState.Ended || state == GestureRecognizerState.Failed)
            {
                m_state = GestureRecognizerState.Possible;
            }
        }

        internal abstract void TouchBegan(GestureTouch touch);

        internal abstract void TouchMoved(GestureTouch touch);

        /// <summary>
        /// True when the touch ending completes the gesture; FingersScript then decides, with the
        /// other gestures that completed on it, whether it ends or fails (Conclude).
        /// </summary>
        internal abstract bool TouchEnded(GestureTouch touch);

        internal abstract bool IsTracking(int touchId);

        internal abstract void Clear();

        internal void Conclude(bool ended)
        {
            SetState(ended ? GestureRecognizerState.Ended : GestureRecognizerState.Failed);
        }
    }
}
