/*
 * On enable, activates the children of this object whose names contain the platform key and
 * deactivates the rest. If none match, it falls back to the children whose names contain
 * "default". Each activated child offers its FirstSelectedButton to the parent's UIElement as the
 * selected button.
 */
using UnityEngine;
using DoozyUI;

public class PlatformSelectorUI : MonoBehaviour {
	
	public PlatformSelectorUI() {
		
	}

	void OnEnable() {
		bool childEnabled = false;
		bool enableTouch = false;
		string platformKey = "STANDALONE_WIN";
		bool bFound=false;

		for (int i = 0; i < transform.childCount; i++) {
			GameObject c = transform.GetChild(i).gameObject;
			// This is a substring match, so several children can be enabled at once, and each one
			// calls setUISelection in turn.
			childEnabled = c.name.Contains(platformKey);
			if (childEnabled) {
				bFound = true;
			}
			if (SROptions.Current.debugVerbose)
				Debug.Log( "PlaformSelecter (" + platformKey + ") -> " +  c.name + " = " + childEnabled);
			c.SetActive(childEnabled);

			if (childEnabled) {
				setUISelection(c);
			}
		}
		if (!bFound && enableTouch) {
			for (int i = 0; i < transform.childCount; i++) {
				GameObject c = transform.GetChild(i).gameObject;
				childEnabled = c.name.Contains("PLATFORM_TOUCH");
				if (childEnabled) {
					bFound = true;
				}
				if (SROptions.Current.debugVerbose)
					Debug.Log( "PlaformSelecter (" + platformKey + ") -> " +  c.name + " = " + childEnabled);
				c.SetActive(childEnabled);

				if (childEnabled) {
					setUISelection(c);
				}
			}
		}
		// This pass sets the state of every child again, so when nothing matched, only children
		// named with "default" end up active.
		if (!bFound) {
			string defaultKey = "default";
			for (int i = 0; i < transform.childCount; i++) {
				GameObject c = transform.GetChild(i).gameObject;
				childEnabled = c.name.Contains(defaultKey);
				if (SROptions.Current.debugVerbose)
					Debug.Log( "PlaformSelecter (" + platformKey + ") -> " +  c.name + " = " + childEnabled);
				c.SetActive(childEnabled);

				if (childEnabled) {
					setUISelection(c);
				}
			}
		}
	}

	/// <summary>
	/// This needs a parent with a UIElement and a FirstSelectedButton on the child; if any piece is
	/// missing, the selection is left unchanged.
	/// </summary>
	private void setUISelection(GameObject go) {
		if (transform.parent) {
			UIElement uiParent = transform.parent.gameObject.GetComponent<UIElement>();
			if (uiParent) {
				FirstSelectedButton first = go.GetComponent<FirstSelectedButton>();
				if (first) {
					uiParent.changeSelectedButton(first.m_button);
				}
			}
		}
	}
}
