using System;
using UnityEngine;

/// <summary>
/// PlatformVideo abstracts video playing on different platforms.
/// </summary>
abstract public class PlatformVideo : MonoBehaviour {
	/// <summary>
	/// Per-platform video back end; Play reports completion through the callback's bool.
	/// </summary>
	public abstract void Initialize();
	public abstract void Play(string name, Action<bool> OnPlayFinished);
	public abstract void Stop();
	public abstract void Pause();
	public abstract bool IsPlaying();
}
