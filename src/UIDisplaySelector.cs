/*
 * On enable, turns m_objectToControl on or off according to a display type. The rewind type
 * follows the saved Rewind_mode option, and the other types follow the game's difficulty level.
 * Levels 0, 1 and 2 match the Easy, Normal and Difficult types, and Difficulty_Rewind shows for
 * any non-zero level.
 */
using UnityEngine;

public class UIDisplaySelector : MonoBehaviour
{
    public UIDisplayType    m_displayType;
    public Flashback1992Game m_game;
    public GameObject		m_objectToControl;

    private void OnEnable()
    {
        if (m_game == null)
        {
            // Falls back to searching the scene for the game; if none is found, the object's state
            // is left as it is.
            m_game = FindObjectOfType<Flashback1992Game>();
        }   
        if (m_game) {
            if (m_displayType == UIDisplayType.RewindEnabled) {
                bool isRewindEnabled = OptionsManager.Instance.GetKey<bool>("Rewind_mode");
                m_objectToControl.SetActive(isRewindEnabled);
            } else {
                int difficulty = m_game.getDifficultyLevel();

                if (m_displayType == UIDisplayType.Difficulty_Rewind && difficulty != 0) {
                    m_objectToControl.SetActive(true);
                } else if (difficulty == 1 && m_displayType == UIDisplayType.Difficulty_Normal) {
                    m_objectToControl.SetActive(true);
                } else if (difficulty == 2 && m_displayType == UIDisplayType.Difficulty_Difficult) {
                    m_objectToControl.SetActive(true);
                } else if (difficulty == 0 && m_displayType == UIDisplayType.Difficulty_Easy) {
                    m_objectToControl.SetActive(true);
                } else {
                    m_objectToControl.SetActive(false);
                }
            }
        }

    }
}
