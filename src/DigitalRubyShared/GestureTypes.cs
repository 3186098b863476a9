/*
 * Shared enums, delegates and a serializable settings struct for the DigitalRubyShared gesture
 * recognizers. Both delegates hand the gesture back to listeners, one also with its touches;
 * TouchPhase here shadows UnityEngine.TouchPhase inside this namespace.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DigitalRubyShared
{
    /// <summary>
    /// Each value is its own bit, so pressed items combine with |, e.g. Up | Right is 3; None (0)
    /// means nothing pressed.
    /// </summary>
    [Flags]
    public enum FingersDPadItem
    {
        None = 0,
        Up = 1,
        Right = 2,
        Down = 4,
        Left = 8,
        Center = 16
    }

    /// <summary>
    /// Also one bit per state, though not marked Flags, so values can be tested as masks.
    /// </summary>
    public enum GestureRecognizerState
    {
        Possible = 1,
        Began = 2,
        Executing = 4,
        Ended = 8,
        EndPending = 16,
        Failed = 32
    }

    public delegate void GestureRecognizerStateUpdatedDelegate(GestureRecognizer gesture);

    public delegate void GestureRecognizerUpdated(GestureRecognizer gesture, ICollection<GestureTouch> touches);

    [Serializable]
    public struct ImageGestureRecognizerComponentScriptImageEntry
    {
        [Tooltip("Key")]
        public string Key;

        [Tooltip("Score padding, makes it easier to match")]
        [Range(0.0f, 0.5f)]
        public float ScorePadding;

        [TextArea(1, 8)]
        [Tooltip("Comma separated list of hex format ulong for each row, separated by newlines.")]
        public string Images;
    }

    public enum SwipeGestureRecognizerDirection
    {
        Left = 0,
        Right = 1,
        Down = 2,
        Up = 3,
        Any = 4
    }

    public enum SwipeGestureRecognizerEndMode
    {
        EndImmediately = 0,
        EndContinusously = 1,
        EndWhenTouchEnds = 2
    }

    public enum TouchPhase
    {
        Unknown = 0,
        Began = 1,
        Stationary = 2,
        Moved = 3,
        Ended = 4,
        Cancelled = 5
    }
}
