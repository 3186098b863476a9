/*
 * Shows or hides a reset-profile button each frame, based on the input device and whether a
 * profile has a save. An instance with m_profileId of 0 or more shows the button only with
 * keyboard or mouse input and a save for that profile. An instance with a negative id serves
 * gamepad use: it finds the m_buttonList entry currently selected in the EventSystem and shows the
 * button if that entry's profile has a save.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Rewired;

public class ResetProfileButtonEnabler : MonoBehaviour {
	public GameObject                       m_resetButton;
    private Flashback1992Game               m_game;
    public ResetProfileButtonEnabler[]      m_buttonList;
    public int                              m_profileId = -1;

	private Player				            m_player;
	private Controller			            m_rewiredController;

    // Use this for initialization
    void Start () {
        m_game = Singleton<Flashback1992Game>.Instance;
		m_player = ReInput.players.GetPlayer(0);
	}

	/// <summary>
	/// Returns true only when the last active controller is a joystick; no controller, or any other
	/// type, gives false.
	/// </summary>
	private bool checkJoystick() {
		bool    joyStickPresent = false;

		m_rewiredController = m_player.controllers.GetLastActiveController();
		if (m_rewiredController != null) {
		        if (m_rewiredController.type == ControllerType.Joystick) {
		                joyStickPresent = true;
		        } 
		        else if (m_rewiredController.type == ControllerType.Keyboard || 
		                    m_rewiredController.type == ControllerType.Mouse || 
		                    m_rewiredController.type == ControllerType.Custom) {
		            joyStickPresent = false;
		        }
	    }
	    return joyStickPresent;
	}
	
	// Update is called once per frame
	void Update () {
        // Does nothing while the game singleton is missing.
        if (m_game != null) {
            bool joyStickPresent = this.checkJoystick();

            if (m_profileId >= 0) {
                if (joyStickPresent == false) {
                    if (m_profileId >= 0 && m_game.ProfileHasSave(m_profileId)) {
                        m_resetButton.SetActive(true);
                    } else {
                        m_resetButton.SetActive(false);
                    }
                } else {
                    m_resetButton.SetActive(false);                     
                }
            } else {
                if (joyStickPresent) {
                    // The first selected entry whose profile has a save shows the button and
                    // returns early; every other outcome falls through and hides it.
                    for (int i = 0; i < m_buttonList.Length; i++) {
                        if (m_buttonList[i].gameObject == EventSystem.current.currentSelectedGameObject) {
                            int profileId = m_buttonList[i].m_profileId;
                            if (profileId >= 0 && m_game.ProfileHasSave(profileId)) {
                                m_resetButton.SetActive(true);
                                return;
                            }
                        }
                    }                   
                    m_resetButton.SetActive(false); 
                } else {
                    m_resetButton.SetActive(false);
                }
            }
        }
    }
}
