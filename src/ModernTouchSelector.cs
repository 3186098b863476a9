/*
 * Shows either the modern or the classic touch interface, following the game's m_classicTouchInput
 * flag. The choice is made on enable, and Update makes it again whenever the flag differs from the
 * cached m_oldValue.
 */
using UnityEngine;

public class ModernTouchSelector : MonoBehaviour {
	public GameObject   m_modernTouchInterface;
	public GameObject   m_classicTouchInterface;

	private bool		m_oldValue;
	
	// Use this for initialization
	private void OnEnable () {
		selectInterface();
	}
	
	// Update is called once per frame
	private void Update () {
		if (Singleton<Flashback1992Game>.Instance.m_classicTouchInput != m_oldValue) {
			selectInterface();
		}
	}

	private void selectInterface() {
		if (Singleton<Flashback1992Game>.Instance.m_classicTouchInput) {
			m_modernTouchInterface.SetActive(false);
			m_classicTouchInterface.SetActive(true);
		}
		else {
			m_modernTouchInterface.SetActive(true);
			m_classicTouchInterface.SetActive(false);
		}
		// Caching the applied value keeps Update from calling SetActive every frame.
		m_oldValue = Singleton<Flashback1992Game>.Instance.m_classicTouchInput;
	}

}
