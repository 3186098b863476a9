// The Flashback scene's menu wiring, as the scene file holds it: the profile screen's events and
// reset-button enablers, the settings' display selectors, and the menus that follow the game state.
using System;
using DoozyUI;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    static void BuildMenuWiring(Flashback1992Game game, Transform ui)
    {
        Transform main = ui.Find("MainMenu");
        ElementEvents profiles = main.gameObject.AddComponent<ElementEvents>();
        profiles.m_onFirstShow.AddListener(game.preloadAllSaves);
        profiles.m_onShow.AddListener(game.profileScreenOpened);
        profiles.m_onShow.AddListener(() => game.UI_GameEvent("CheckProfiles"));
        profiles.m_onHide.AddListener(game.profileScreenClosed);
        // A slot with a save continues it, an empty one goes on to the mode menu; the level screen
        // shows the levels reached.
        profiles.m_onClick.AddListener(name =>
        {
            if (name.StartsWith("Button_Profile") && game.currentProfileHasSave())
            {
                game.currentProfileLoadGame();
            }
            else if (name.StartsWith("Button_Profile"))
            {
                UIManager.ShowUiElement("ModeMenu");
            }
            else if (name == "Button_Levels")
            {
                game.refreshLevelUI();
            }
        });
        // A slot selected (with a pad) is the current profile.
        profiles.m_onSelect.AddListener(selected =>
        {
            int slot = Array.IndexOf(game.m_SlotButtons, selected != null ? selected.GetComponent<Button>() : null);
            if (slot >= 0)
            {
                game.selectProfile(slot);
            }
        });

        // Keyboard and mouse: a reset button beside each slot with a save; pad: one for the selected slot.
        ResetProfileButtonEnabler[] slots = new ResetProfileButtonEnabler[3];
        for (int i = 0; i < 3; i++)
        {
            game.m_SlotButtons[i].GetComponent<UIButton>().m_showElements = null;
            slots[i] = game.m_SlotButtons[i].gameObject.AddComponent<ResetProfileButtonEnabler>();
            slots[i].m_profileId = i;
            slots[i].m_resetButton = main.Find("Button_ResetProfile" + (i + 1)).gameObject;
        }
        ResetProfileButtonEnabler pad = main.gameObject.AddComponent<ResetProfileButtonEnabler>();
        pad.m_buttonList = slots;
        pad.m_resetButton = main.Find("Button_ResetProfiles").gameObject;

        foreach (UIDisplayType type in Enum.GetValues(typeof(UIDisplayType)))
        {
            UIDisplaySelector selector = Ui<UIDisplaySelector>("Display_" + type, ui.Find("SettingsMenu"));
            selector.m_displayType = type;
            selector.m_objectToControl = MakeText("Shown", selector.transform, null).gameObject;
        }
    }
}

/// <summary>
/// Stands in for the events the scene wires on a DoozyUI panel: its show and hide events, its
/// buttons' clicks and its items' Select triggers, each calling what the scene hands it. The first
/// show waits for Start, once the scene's scripts have started.
/// </summary>
public class ElementEvents : MonoBehaviour
{
    public UnityEvent m_onFirstShow = new UnityEvent();
    public UnityEvent m_onShow = new UnityEvent();
    public UnityEvent m_onHide = new UnityEvent();
    public UnityEvent<string> m_onClick = new UnityEvent<string>();
    public UnityEvent<GameObject> m_onSelect = new UnityEvent<GameObject>();

    bool m_started;
    GameObject m_selected;

    void Start()
    {
        m_started = true;
        m_onFirstShow.Invoke();
        m_onShow.Invoke();
    }

    void OnEnable()
    {
        UIManager.OnButtonClick += m_onClick.Invoke;
        if (m_started)
        {
            m_onShow.Invoke();
        }
    }

    void OnDisable()
    {
        UIManager.OnButtonClick -= m_onClick.Invoke;
        m_onHide.Invoke();
    }

    void Update()
    {
        GameObject selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
        if (selected != m_selected)
        {
            m_selected = selected;
            m_onSelect.Invoke(selected);
        }
    }
}

/// <summary>
/// Stands in for the scene FSM's switch on the game state: PauseMenu is shown when the game enters
/// its configuration panel and hidden when it leaves it; MainMenu is shown again when the game
/// comes back to its menu.
/// </summary>
public class MenusByGameState : FsmStateAction
{
    public FsmEnum m_state;

    Enum m_last;

    public override void OnEnter()
    {
        m_last = m_state.Value;
    }

    public override void OnUpdate()
    {
        Enum state = m_state.Value;
        if (Equals(state, m_last))
        {
            return;
        }
        if (Equals(m_last, Flashback1992Game.GameState.kStateConfigurationPanel))
        {
            UIManager.HideUiElement("PauseMenu");
        }
        if (Equals(state, Flashback1992Game.GameState.kStateConfigurationPanel))
        {
            UIManager.ShowUiElement("PauseMenu");
        }
        else if (Equals(state, Flashback1992Game.GameState.kStateMenu))
        {
            UIManager.ShowUiElement("MainMenu");
        }
        m_last = state;
    }
}
