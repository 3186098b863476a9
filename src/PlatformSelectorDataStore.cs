/*
 * A MonoBehaviour with an empty Awake and no fields or other members.
 */
using UnityEngine;
 
public class PlatformSelectorDataStore : MonoBehaviour {

	void Awake () {

	}
}
