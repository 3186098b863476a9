// Replacement for the Fingers package (DigitalRubyShared): a finger on the screen, as the host
// reports it.
using UnityEngine;

namespace DigitalRubyShared
{
    /// <summary>
    /// Position in screen pixels; Target is the object under the finger as the host found it
    /// (null when it named none).
    /// </summary>
    public struct GestureTouch
    {
        public int Id;
        public float X;
        public float Y;
        public TouchPhase TouchPhase;
        public GameObject Target;

        public GestureTouch(int id, float x, float y, TouchPhase touchPhase, GameObject target)
        {
            Id = id;
            X = x;
            Y = y;
            TouchPhase = touchPhase;
            Target = target;
        }
    }
}
