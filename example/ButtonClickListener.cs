// Stands in for the scene's wiring of DoozyUI's button clicks: each click sent through UIManager
// reaches the game's UI_Button, as the listener on the game object passes it on in the scene.
using DoozyUI;
using UnityEngine;

public class ButtonClickListener : MonoBehaviour
{
    public Flashback1992Game m_game;

    void OnEnable()
    {
        UIManager.OnButtonClick += OnButtonClick;
    }

    void OnDisable()
    {
        UIManager.OnButtonClick -= OnButtonClick;
    }

    void OnButtonClick(string buttonName)
    {
        if (m_game)
        {
            m_game.UI_Button(buttonName);
        }
    }
}
