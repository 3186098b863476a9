/*
 * Contract for playing an AnimatedClip, with optional start delay, looping, pause, resume, stop
 * and scale mode.
 */
using UnityEngine;

namespace EasyMobile
{
    public interface IClipPlayer
    {
        void Play(AnimatedClip clip, float startDelay = 0f, bool loop = true);
        void Pause();
        void Resume();
        void Stop();
        ClipPlayerScaleMode ScaleMode { get; set; }
    }
}
