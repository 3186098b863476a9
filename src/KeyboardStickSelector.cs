/*
 * Each frame, reads which Rewired controller player 0 used last and shows one of three interface
 * objects to match it: gamepad, keyboard or mouse. Start hides all three, and Update lets
 * selectInterface choose. The mouse interface is optional; when it is absent, mouse and custom
 * controllers fall back to the keyboard interface. Objects are toggled only when the wanted one is
 * inactive, so a steady controller causes no repeated SetActive calls.
 */
using UnityEngine;
using Rewired;

public class KeyboardStickSelector : MonoBehaviour {
	public GameObject   m_keyboarInterface;
	public GameObject   m_gamepadInterface;
	public GameObject   m_mouseInterface;

	private Player      m_player;
	private bool        m_keyboard;
	private bool        m_mouse;
	private Controller  m_rewiredController;

	/// <summary>
	/// Realtime stamp of the frame on which keyboard input took over from the mouse; it delays
	/// hiding the mouse interface.
	/// </summary>
	private float 		m_lastUseMouseTime;

	// Use this for initialization
	private void Start () {
		m_player = ReInput.players.GetPlayer(0);
		m_gamepadInterface.SetActive(false);
		m_keyboarInterface.SetActive(false);
		if (m_mouseInterface) {
			m_mouseInterface.SetActive(false);
		}
	}
	
	// Update is called once per frame
	private void Update () {
		selectInterface();
	}

	private void selectInterface() {
		if (m_player != null) {
			m_rewiredController = m_player.controllers.GetLastActiveController();
			if (m_rewiredController != null) {
				if (m_rewiredController.type == ControllerType.Joystick) {
					m_keyboard = false;
					m_mouse = false;
					// This is written on every frame while a joystick stays the last active
					// controller, not only when the controller changes.
					OptionsManager.Instance.SetKey("ModernTouchMode", false);
				} else if (m_mouseInterface != null && (m_rewiredController.type == ControllerType.Mouse || m_rewiredController.type == ControllerType.Custom)) {
					m_mouse = true;
					m_keyboard = false;
				} else if (m_rewiredController.type == ControllerType.Keyboard 
					|| (m_mouseInterface == null && (m_rewiredController.type == ControllerType.Mouse || m_rewiredController.type == ControllerType.Custom))) {
					m_keyboard = true;
					if (m_mouse) {
						// This is set only on the first keyboard frame after mouse use, because
						// m_mouse is cleared just below.
						m_lastUseMouseTime = Time.realtimeSinceStartup;
					}
					m_mouse = false;
				}
			} else {
				// With no last active controller, the keyboard flag comes from
				// keyboardPadSwitchManager, and m_mouse keeps its previous value.
				m_keyboard = keyboardPadSwitchManager.Instance.m_keyboard;          
			}
		} else {
			// Without a Rewired player, the keyboard interface is the fallback.
			m_keyboard = true;
			m_mouse = false;
		}

		if ( m_keyboard || m_mouse) {
			if (m_mouseInterface==null) {
				if (m_keyboarInterface.activeInHierarchy == false) {
					m_keyboarInterface.SetActive(true);
					m_gamepadInterface.SetActive(false);
					if (m_mouseInterface) {
						m_mouseInterface.SetActive(false);
					}
				}
			}
			else if (m_mouse) {  
				if (m_mouseInterface.activeInHierarchy == false) {
					m_keyboarInterface.SetActive(false);
					m_gamepadInterface.SetActive(false);
					m_mouseInterface.SetActive(true);
				}
			}
			else if (m_keyboard) {  
				// Keyboard input while the mouse interface shows switches only after 10 seconds.
				// For example, if the keyboard took over at t=100, the mouse interface stays until
				// the time passes 110.
				if (m_mouseInterface.activeInHierarchy == true && m_lastUseMouseTime + 10f < Time.realtimeSinceStartup) {
					if (m_keyboarInterface.activeInHierarchy == false) {
						m_keyboarInterface.SetActive(true);
						m_gamepadInterface.SetActive(false);
						m_mouseInterface.SetActive(false);
					}
				}
				else if (m_mouseInterface.activeInHierarchy == false && m_keyboarInterface.activeInHierarchy == false) {
					// When neither the keyboard nor the mouse interface is showing, as after
					// gamepad use, keyboard input switches at once without the delay.
					m_keyboarInterface.SetActive(true);
					m_gamepadInterface.SetActive(false);
					m_mouseInterface.SetActive(false);
				}
			}
		} else {
			if (m_gamepadInterface.activeInHierarchy == false) {
				m_gamepadInterface.SetActive(true);
				m_keyboarInterface.SetActive(false);
				if (m_mouseInterface) {
					m_mouseInterface.SetActive(false);
				}
			}
		}
	}
}
