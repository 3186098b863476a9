/*
 * Sets the UIElement's selected button to m_uiButton when a gamepad is in use, and clears it
 * otherwise. OnEnable checks the last active controller and subscribes to Rewired's
 * controller-changed event; OnDisable unsubscribes. Each selection runs in a coroutine that waits
 * for the optional start delay and two end-of-frame yields before calling changeSelectedButton.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;
using System.Collections;
using DoozyUI;

public class SelectFirstButtonForGamepad : MonoBehaviour {
    public GameObject       m_uiButton;
    public float            m_startDelay = -1f;
    public UIElement        m_uiElement;
    
    private void OnEnable() {
        Player m_player = ReInput.players.GetPlayer(0);
        Controller	m_controller = m_player.controllers.GetLastActiveController();

        if (m_controller != null) {
            if (m_controller.type == ControllerType.Joystick) {
                StartCoroutine(setUISelection(m_uiButton));
            } else {
                // Non-joystick input clears the selection by passing null.
                StartCoroutine(setUISelection(null));
            }
        }
        ReInput.controllers.AddLastActiveControllerChangedDelegate(ControllerChanged);
    }

    private void OnDisable() {
        if (ReInput.controllers != null) {
            ReInput.controllers.RemoveLastActiveControllerChangedDelegate(ControllerChanged);
        }
    }

    /// <summary>
    /// A later switch to keyboard or mouse does not clear the selection; only a change to a
    /// joystick triggers a reaction here.
    /// </summary>
    private void ControllerChanged(Controller controller) {
        if (controller.type == ControllerType.Joystick) {
            StartCoroutine(setUISelection(m_uiButton));
        }
    }

    private IEnumerator setUISelection(GameObject obj) {
        // A negative delay, such as the default -1, skips the timed wait.
        if (m_startDelay >= 0f) {
            yield return new WaitForSeconds(m_startDelay);
        }
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        if (m_uiElement==null) {
            m_uiElement = gameObject.GetComponent<UIElement>();
        }

        if (m_uiElement) {
            m_uiElement.changeSelectedButton(obj);
        }
    }
}
