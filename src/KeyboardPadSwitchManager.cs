/*
 * Tracks whether player 0 last used a keyboard or mouse or a gamepad, through a Rewired callback
 * that fires when the last active controller changes. It refreshes every I2 Localize component in
 * the scene when that mode flips, or when a pad of a different hardware type takes over.
 */
using UnityEngine;

using Rewired;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class keyboardPadSwitchManager : Singleton<keyboardPadSwitchManager>
{
    Player m_player;
    public bool m_keyboard;
    public bool m_isMouse;
    public System.Guid m_deviceGuid;
    Controller m_rewiredController;

    public GameObject m_lastSelectedObject;

    // Use this for initialization
    void Start()
    {
        m_player = ReInput.players.GetPlayer(0);
        ReInput.controllers.AddLastActiveControllerChangedDelegate(LastControllerChanged);
    }

    protected override void OnDestroy()
    {
        // Rewired may already be shut down during teardown, so the delegate is removed only while
        // it is still ready.
        if (ReInput.isReady && ReInput.controllers != null)
        {
            ReInput.controllers.RemoveLastActiveControllerChangedDelegate(LastControllerChanged);
        }
        base.OnDestroy();
    }

    void LastControllerChanged(Controller controller)
    {
        selectInterface(controller);
    }

    void selectInterface(Controller controller = null)
    {
        // Holds the mode from before this call rather than a change flag; it is compared with
        // m_keyboard below.
        bool hasModeChanged = m_keyboard;
        System.Guid previousDeviceGuid = m_deviceGuid;

        if (m_player != null)
        {
            if (controller == null)
            {
                controller = m_player.controllers.GetLastActiveController();
            }

            m_rewiredController = controller;

            if (controller != null)
            {
                if (controller.type == ControllerType.Joystick)
                {
                    m_keyboard = false;
                    m_deviceGuid = (controller as Joystick).hardwareTypeGuid;
                }
                else if (controller.type == ControllerType.Keyboard || controller.type == ControllerType.Mouse || controller.type == ControllerType.Custom)
                {
                    m_keyboard = true;
                    // Custom controllers count as mouse as well as keyboard mode.
                    m_isMouse = (controller.type == ControllerType.Mouse || controller.type == ControllerType.Custom);
                }
            }
            else
            {
                m_keyboard = true;
            }
        }
       else
        {
            m_keyboard = true;
        }

        // For example, a keyboard user picking up a pad (true to false) refreshes the texts, and
        // so does swapping one pad for another whose hardware type GUID differs; another keyboard
        // event while already in keyboard mode does not.
        if (hasModeChanged != m_keyboard || ((!m_keyboard) && m_deviceGuid != previousDeviceGuid))
        {
            I2.Loc.Localize[] r = (I2.Loc.Localize[])FindObjectsOfType(typeof(I2.Loc.Localize));

            foreach (I2.Loc.Localize localize in r)
            {
                localize.OnLocalize(false);
            }
        }
    }

}
