// The game FSM's actions (GetGameState, PlatformCheck, HideAllElements) and the relaunch.
using DarkTonic.MasterAudio;
using DoozyUI;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

public class PlayMakerTests : CoreTest
{
    static T Action<T>() where T : FsmStateAction
    {
        // Returns the first action of type T in the "Game" state of the game's FSM, or null when
        // there is none.
        foreach (FsmStateAction action in Game.GetComponent<PlayMakerFSM>().Fsm.GetState("Game").Actions)
        {
            if (action is T)
            {
                return (T)action;
            }
        }
        return null;
    }

    [Fact]
    public void FsmFollowsTheGameHidesEveryPanelAndRelaunchRestartsIt()
    {
        Boot();
        Assert.Equal(GamePlatform.STANDALONE_WIN, Action<PlatformCheck>().m_platform.Value);
        // At the menu, GetGameState reads kStateMenu; after engine state 2 it follows to
        // kStateConfigurationPanel.
        Assert.Equal(Flashback1992Game.GameState.kStateMenu, Action<GetGameState>().state.Value);
        Play();
        Run("state 2");
        Assert.Equal(Flashback1992Game.GameState.kStateConfigurationPanel, Action<GetGameState>().state.Value);
        UIManager.ShowUiElement("PauseMenu");
        Assert.Equal(new[] { "PauseMenu" }, UIManager.GetVisibleUIElementElementNames());
        Game.SendMessage("SendEvent", "HIDE_ALL");
        // The HIDE_ALL event hides every visible UI element, and the FSM stays in its Game state.
        Assert.Empty(UIManager.GetVisibleUIElementElementNames());
        Assert.Equal("Game", Game.GetComponent<PlayMakerFSM>().ActiveStateName);
        // Relaunch with a confirmation open, music, options and a profile: all back to the start.
        m_host.Click("Button_AbortGame");
        Run("cmd 1 12", 20);
        Assert.NotNull(Object.FindObjectOfType<UINotification>());
        Singleton<OptionsManager>.Instance.SetKey("Player_kills", 7);
        // The platform value is cleared so the assert after the relaunch shows that it is set
        // again.
        Action<PlatformCheck>().m_platform.Value = null;
        m_host.Send("Flashback", "ApplicationRelaunch", null);
        // The relaunch closes the open notification, stops the music, resets Player_kills to 0 and
        // returns the engine to state 8.
        Assert.Null(Object.FindObjectOfType<UINotification>());
        Assert.Empty(MasterAudio.PlayingGroups);
        Assert.Equal(0, Singleton<OptionsManager>.Instance.GetKey<int>("Player_kills"));
        Assert.Equal(8, EngineInt("state"));
        Assert.Equal(GamePlatform.STANDALONE_WIN, Action<PlatformCheck>().m_platform.Value);
        m_host.Frames(1);
        // GetGameState reads kStateMenu only after one more frame.
        Assert.Equal(Flashback1992Game.GameState.kStateMenu, Action<GetGameState>().state.Value);
    }

    [Fact]
    public void GetGameStateOnceStopsFollowingAndAMissingTargetKeepsTheEnum()
    {
        Play();
        PlayMakerFSM fsm = new GameObject("Probe").AddComponent<PlayMakerFSM>();
        // Two probe actions on a new FSM: one reads only once from the game; the other points at a
        // target object but has none set.
        GetGameState once = fsm.AddAction<GetGameState>("Read");
        once.everyFrame = false;
        once.gameObject.OwnerOption = OwnerDefaultOption.SpecifyGameObject;
        once.gameObject.GameObject = Game.gameObject;
        GetGameState lost = fsm.AddAction<GetGameState>("Read");
        lost.gameObject.OwnerOption = OwnerDefaultOption.SpecifyGameObject;
        m_host.Frames(1);
        Run("state 9");
        // The read-once action keeps the state from its first frame after the engine moves to
        // state 9. The game's own action follows to kStateRewind, and the action with no object
        // stays null.
        Assert.Equal(Flashback1992Game.GameState.kStateGame, once.state.Value);
        Assert.Null(lost.state.Value);
        Assert.Equal(Flashback1992Game.GameState.kStateRewind, Action<GetGameState>().state.Value);
    }
}
