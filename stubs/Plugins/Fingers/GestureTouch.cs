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
        public float PreviousX;
        public float PreviousY;
        public TouchPhase TouchPhase;
        public GameObject Target;

        public GestureTouch(int id, float x, float y, float previousX, float previousY, TouchPhase touchPhase, GameObject target)
        {
            Id = id;
            X = x;
            Y = y;
            PreviousX = previousX;
            PreviousY = previousY;
            TouchPhase = touchPhase;
            Target = target;
        }
    }
}
