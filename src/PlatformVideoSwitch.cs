/*
 * Implements PlatformVideo with empty methods. Play never invokes its callback, and IsPlaying
 * returns false.
 */
using UnityEngine;
using System;

public class PlatformVideoSwitch : PlatformVideo {

	public override void Initialize() {
	}

	public override void Play(string name, Action<bool> OnPlayFinished) {
	}

	public override void Stop() {			
	}

	public override bool IsPlaying() {
		return false;
	}

	public override void Pause() {
	}
}
