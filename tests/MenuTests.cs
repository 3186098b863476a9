// The menus by UI buttons (UI_Button), their notifications and the back button. MenuTest is the
// base of the tests of the menus, profiles and options: saves and lookups.
using System;
using System.Collections.Generic;
using System.IO;
using DoozyUI;
using UnityEngine;
using Xunit;

public abstract class MenuTest : GameTest
{
    protected string SavePath(string file)
    {
        // Saves land in this test's own data folder, which the base creates and deletes around
        // each test.
        return Path.Combine(m_dataPath, file);
    }

    /// <summary>A save of the engine's layout (version, level, difficulty, room, x, y) in SLOTn.SAV.</summary>
    protected void WriteSave(int slot, int level, int difficulty)
    {
        // Level and difficulty are each cast to a single byte, so values above 255 wrap. Every
        // other byte is fixed, so each written save differs only in those two.
        File.WriteAllBytes(SavePath("SLOT" + slot + ".SAV"), new byte[] { 8, 0, 0, 0, 1, (byte)level, (byte)difficulty, 1, 32, 0, 142, 0 });
    }

    protected static bool Shown(string path)
    {
        // True only for an active object, since GameObject.Find does not return inactive ones.
        return GameObject.Find(path) != null;
    }

    protected static int Notifications()
    {
        // Counts the open notifications. FindObjectsOfType returns only active objects by default,
        // so closed notifications are not counted.
        return UnityEngine.Object.FindObjectsOfType<UINotification>().Length;
    }

    /// <summary>A game in play: a profile, a preset and a difficulty chosen on the menus.</summary>
    protected void NewGame(string profile, string preset, string difficulty)
    {
        m_host.Click(profile);
        m_host.Click(preset);
        m_host.Click(difficulty);
        // Two frames after the last click let the game start play before the caller reads the
        // engine.
        m_host.Frames(2);
    }
}

public class MenuTests : MenuTest
{
    [Fact]
    public void ProfileModernAndDifficultStartPlayThenThePauseMenuFollowsPauseResumeAndAbort()
    {
        Boot();
        NewGame("Button_Profile1", "Button_Modern", "Button_Diff_Difficult");
        Dictionary<string, string> engine = EngineState();
        // Difficult with the Modern preset starts level 0 at difficulty 2, with rewind on and a
        // rewind budget of 1500.
        Assert.Equal(new[] { "0", "0", "2", "1500", "1" }, new[] { engine["state"], engine["level"], engine["difficulty"], engine["rewindremaining"], engine["rewind"] });
        // The first profile button selects profile index 0.
        Assert.Equal(0, Game.m_currentProfile);
        Assert.True(Options.GetKey<bool>("Tutorials") && Options.GetKey<bool>("Graphics_Bloom"));
        Assert.False(Shown("ModeMenu") || Shown("DifficultyMenu"));

        // Escape is held for two frames before release, and the pause menu opens from that press.
        m_host.Press("kEscape");
        m_host.Frames(2);
        m_host.Release("kEscape");
        Assert.True(Shown("PauseMenu"));
        m_host.Click("Button_Resume");
        m_host.Frames(2);
        Assert.Equal(0, EngineInt("state"));
        Assert.False(Shown("PauseMenu"));

        // The engine entering state 2 on its own also opens the pause menu, with no key pressed.
        m_host.Engine("state 2");
        m_host.Frames(2);
        Assert.True(Shown("PauseMenu"));
        m_host.Click("Button_AbortGame");
        // Twenty frames give the abort confirmation time to open; the abort theory shows it
        // arrives between 12 and 16 frames.
        m_host.Frames(20);
        m_host.Click("ButtonAbort_Quit");
        m_host.Frames(2);
        Assert.Equal(8, EngineInt("state"));
        Assert.True(Shown("MainMenu") && !Shown("PauseMenu"));
    }

    [Fact]
    public void ClassicPresetTurnsModernOptionsOffKeepsDifficultyAndEasyGetsTheNormalBudget()
    {
        Boot();
        m_host.Click("Button_Profile2");
        m_host.Click("Button_Modern");
        m_host.Click("Button_Classic");
        // Switching from Modern to Classic before choosing a difficulty leaves the engine at
        // difficulty 1.
        Assert.Equal(1, EngineInt("difficulty"));
        m_host.Click("Button_Diff_Easy");
        m_host.Frames(2);
        foreach (string key in new[] { "Rewind_mode", "Tutorials", "Graphics_TubeSimulator", "Graphics_SidePanels", "Graphics_Filters", "Graphics_AntiAlias", "Graphics_Bloom" })
        {
            Assert.False(Options.GetKey<bool>(key), key);
        }
        Assert.True(Options.GetKey<bool>("Sound_Classic") && Options.GetKey<bool>("Music_Classic") && Game.m_classicSoundMode);
        // With Easy chosen, the engine's rewind budget reads 600, against 1500 for Difficult in
        // the test above.
        Assert.Equal(new[] { "0", "0", "600" }, new[] { EngineState()["state"], EngineState()["difficulty"], EngineState()["rewindremaining"] });
    }

    [Theory]
    [InlineData("ButtonAbort_QuitSave", 8, true)]
    [InlineData("ButtonAbort_Quit", 8, false)]
    [InlineData("ButtonAbort_Cancel", 2, false)]
    public void AbortAsksAfterHalfASecondWithBackDisabledAndEachAnswerEndsIt(string answer, int state, bool saved)
    {
        Boot();
        NewGame("Button_Profile1", "Button_Modern", "Button_Diff_Normal");
        // A save made in play writes SLOT0.SAV. Deleting it lets the last assert tell whether the
        // chosen answer wrote a new one.
        m_host.Engine("save");
        m_host.Frames(1);
        File.Delete(SavePath("SLOT0.SAV"));
        m_host.Engine("state 2");
        m_host.Frames(1);

        m_host.Click("Button_AbortGame");
        // Twelve frames after the click the back button is already disabled but no notification is
        // open. Four frames later the question shows, so the wait ends between 12 and 16 frames.
        m_host.Frames(12);
        Assert.True(UIManager.backButtonDisabled);
        Assert.Equal(0, Notifications());
        m_host.Frames(4);
        Assert.Equal("Leave this game?", Text("ConfirmationUI/Message"));

        m_host.Click(answer);
        m_host.Frames(2);
        Assert.Equal(0, Notifications());
        Assert.False(UIManager.backButtonDisabled);
        Assert.Equal(state, EngineInt("state"));
        // Only QuitSave writes the save again. Cancel returns the engine to state 2, and both
        // quits go to state 8.
        Assert.Equal(saved, File.Exists(SavePath("SLOT0.SAV")));
    }

    [Fact]
    public void LevelButtonAsksOnceAndContinueStartsThatLevelAndRecordsIt()
    {
        Boot();
        Options.SetKey("Level_Max_Normal", 5);
        m_host.Click("Button_Levels");
        m_host.Click("Button_Level3");
        // Button_Level3 starts engine level 3 (checked below), while its title names "Level four".
        Assert.Equal("Start level\n\"Level four\"", Text("ChangeLevelUI/Title"));
        m_host.Click("Button_Level3");
        // A second click on the same level does not open a second notification.
        Assert.Equal(1, Notifications());
        m_host.Click("ButtonLevel_Cancel");
        m_host.Frames(2);
        Assert.Equal(0, Notifications());
        // Cancel closes the question and leaves the engine at its menu state 8, with no level
        // started.
        Assert.Equal(8, EngineInt("state"));

        m_host.Click("Button_Level3");
        m_host.Click("ButtonLevel_Continue");
        m_host.Frames(2);
        Assert.Equal(new[] { "0", "3" }, new[] { EngineState()["state"], EngineState()["level"] });
        // An earlier level raises the easier maxima and lowers none.
        Assert.Equal(new[] { 3, 5 }, new[] { Options.GetKey<int>("Level_Max_Easy"), Options.GetKey<int>("Level_Max_Normal") });
    }

    [Fact]
    public void ContinueOrAbortNotificationOpensWithTheEngineStateAndItsButtonsAnswer()
    {
        Boot();
        NewGame("Button_Profile1", "Button_Classic", "Button_Diff_Normal");
        // The player line is set before state 5, so the Continue choice has a player to restore;
        // it resumes with life 4.
        m_host.Engine("player 40 142 1 0");
        m_host.Engine("state 5");
        m_host.Frames(1);
        Assert.Equal("Try again?", Text("ContinueOrAbortUI/Message"));
        m_host.Click("ContinueAbort_Continue");
        m_host.Frames(2);
        Assert.Equal(new[] { "0", "4" }, new[] { EngineState()["state"], EngineState()["life"] });
        Assert.Equal(0, Notifications());

        m_host.Engine("state 5");
        m_host.Frames(1);
        m_host.Click("ContinueAbort_Quit");
        m_host.Frames(2);
        // Quit from the same question takes the engine to state 8 and closes the notification.
        Assert.Equal(8, EngineInt("state"));
        Assert.Equal(0, Notifications());
    }

    [Theory]
    [InlineData("cutscene 40", "ButtonSkipCine", "6")]
    [InlineData("state 7", "ButtonSkipCine", "5")]
    [InlineData("cutscene 40", "ButtonNextCine", "8")]
    public void CutsceneButtonsSendSkipOrNextKey(string engine, string button, string key)
    {
        Boot();
        m_host.Engine(engine);
        m_host.Frames(1);
        m_host.Click(button);
        // The key is read straight after the click, with no frame run, so the button sets it at
        // once.
        Assert.Equal(key, EngineState()["keys"]);
    }

    [Fact]
    public void ExitAsksTheApplicationToQuitThroughTheEngine()
    {
        Boot();
        // Without QuitGuard, the quit request would reach OnApplicationQuit and end the test
        // process.
        Game.gameObject.AddComponent<QuitGuard>();
        m_host.Click("Button_ExitGame");
        m_host.Frames(5);
        Assert.True(PlayerLoop.QuitRequested);
    }

    [Fact]
    public void TrophyButtonOpensTheTrophyUiAndAnUnknownNameDoesNothing()
    {
        Boot();
        m_host.Click("Button_ShowTrophys");
        // The trophy UI is checked only by the line it logs.
        Assert.Contains("TROPHY SHOW UI", m_log);
        string before = m_host.Engine("show");
        // An unknown button name leaves the engine's state line unchanged, selects no profile (-1)
        // and logs no error.
        m_host.Click("Button_Nope");
        Assert.Equal(before, m_host.Engine("show"));
        Assert.Equal(-1, Game.m_currentProfile);
        Assert.Empty(m_errors);
    }
}
