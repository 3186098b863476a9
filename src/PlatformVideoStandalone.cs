/*
 * Implements PlatformVideo without playing anything. Play reports completion at once with false,
 * IsPlaying returns false, and the other calls do nothing.
 */
using UnityEngine;
using System;

public class PlatformVideoStandalone : PlatformVideo {

	public override void Initialize() {
	}

	public override void Play(string name, Action<bool> OnPlayFinished) {
		if (OnPlayFinished != null) {
			OnPlayFinished(false);
		}
	}

	public override void Stop() {			
	}

	public override bool IsPlaying() {
		return false;
	}

	public override void Pause() {
	}
}
