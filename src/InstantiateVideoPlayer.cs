/*
 * Attaches a standalone video player component to this object during Awake.
 */
using UnityEngine;

public class InstantiateVideoPlayer : MonoBehaviour {
    private void Awake () {
		gameObject.AddComponent<PlatformVideoStandalone>();
	}
}
