// Replacement for the Fingers package (DigitalRubyShared): the component that feeds touches to
// the gestures.
using System.Collections.Generic;
using UnityEngine;

namespace DigitalRubyShared
{
    /// <summary>
    /// One per game, made on first use on its own object that survives scene loads. Touches come
    /// from the host, not from UnityEngine.Input (whose touches the host feeds apart, for
    /// CollisionGrid, which reads them there): the host calls AddTouch (or Tap) and the touches
    /// queued are given to the gestures, in order, at this component's next Update. The host names
    /// the object under the finger, as it knows its scene; a gesture with a PlatformSpecificView
    /// only sees touches on it.
    /// </summary>
    public class FingersScript : MonoBehaviour
    {
        private static FingersScript s_instance;

        private readonly List<GestureRecognizer> m_gestures = new List<GestureRecognizer>();
        private readonly Queue<GestureTouch> m_queued = new Queue<GestureTouch>();
        private readonly Dictionary<int, GestureTouch> m_down = new Dictionary<int, GestureTouch>();
        private int m_nextTapId = 1000000;

        static FingersScript()
        {
            PlayerLoop.OnReset += () => s_instance = null;
        }

        public static FingersScript Instance
        {
            get
            {
                if (s_instance == null)
                {
                    GameObject go = new GameObject("FingersScript");
                    DontDestroyOnLoad(go);
                    s_instance = go.AddComponent<FingersScript>();
                }
                return s_instance;
            }
        }

        public bool AddGesture(GestureRecognizer gesture)
        {
            if (gesture == null || m_gestures.Contains(gesture))
            {
                return false;
            }
            m_gestures.Add(gesture);
            return true;
        }

        public bool RemoveGesture(GestureRecognizer gesture)
        {
            if (gesture == null || !m_gestures.Remove(gesture))
            {
                return false;
            }
            gesture.Clear();
            return true;
        }

        /// <summary>
        /// The host's touch: a finger id, its screen position in pixels, its phase (Began, Moved,
        /// Stationary, Ended or Cancelled) and the object under it, if any.
        /// </summary>
        public void AddTouch(int id, float x, float y, TouchPhase phase, GameObject target = null)
        {
            m_queued.Enqueue(new GestureTouch(id, x, y, phase, target));
        }

        /// <summary>
        /// A finger put down on target and lifted at once.
        /// </summary>
        public void Tap(GameObject target, float x = 0f, float y = 0f)
        {
            int id = m_nextTapId++;
            AddTouch(id, x, y, TouchPhase.Began, target);
            AddTouch(id, x, y, TouchPhase.Ended, target);
        }

        private void Update()
        {
            while (m_queued.Count > 0)
            {
                Process(m_queued.Dequeue());
            }
        }

        private void Process(GestureTouch touch)
        {
            GestureTouch previous;
            bool wasDown = m_down.TryGetValue(touch.Id, out previous);
            if (wasDown && touch.Target == null)
            {
                touch.Target = previous.Target;
            }
            GestureRecognizer[] gestures = m_gestures.ToArray();
            switch (touch.TouchPhase)
            {
                case TouchPhase.Began:
                    if (wasDown)
                    {
                        Debug.LogWarning("[Fingers] touch " + touch.Id + " began twice");
                        return;
                    }
                    m_down[touch.Id] = touch;
                    foreach (GestureRecognizer gesture in gestures)
                    {
                        if (gesture.Accepts(touch))
                        {
                            gesture.TouchBegan(touch);
                        }
                    }
                    break;
                case TouchPhase.Moved:
                case TouchPhase.Stationary:
                    if (!wasDown)
                    {
                        return;
                    }
                    m_down[touch.Id] = touch;
                    foreach (GestureRecognizer gesture in gestures)
                    {
                        if (gesture.IsTracking(touch.Id))
                        {
                            gesture.TouchMoved(touch);
                        }
                    }
                    break;
                case TouchPhase.Ended:
                case TouchPhase.Cancelled:
                    if (!wasDown)
                    {
                        return;
                    }
                    m_down.Remove(touch.Id);
                    List<GestureRecognizer> completed = new List<GestureRecognizer>();
                    foreach (GestureRecognizer gesture in gestures)
                    {
                        if (gesture.IsTracking(touch.Id) && gesture.TouchEnded(touch))
                        {
                            completed.Add(gesture);
                        }
                    }
                    Conclude(completed);
                    break;
            }
        }

        /// <summary>
        /// Of the gestures completed by one touch, in the order added, the first ends; each later
        /// one ends too if it, or every one that ended before it, allows simultaneous execution.
        /// The rest fail.
        /// </summary>
        private static void Conclude(List<GestureRecognizer> completed)
        {
            List<GestureRecognizer> ended = new List<GestureRecognizer>();
            foreach (GestureRecognizer gesture in completed)
            {
                bool allowed = ended.Count == 0 || gesture.SimultaneousWithAll || ended.TrueForAll(g => g.SimultaneousWithAll);
                if (allowed)
                {
                    ended.Add(gesture);
                }
                gesture.Conclude(allowed);
            }
        }

        private void OnDestroy()
        {
            if (s_instance == this)
            {
                s_instance = null;
            }
        }
    }
}
