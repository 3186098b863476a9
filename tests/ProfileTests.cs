// The save profiles: SLOTn.SAV written in play, read back at start into the slot labels,
// icons and level maxima, continued, and deleted after confirmation.
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ProfileTests : MenuTest
{
    static string Icon(int slot)
    {
        // Texture name of a slot's icon; slot numbers in the button names start at 1.
        return GameObject.Find("Button_Profile" + slot + "/Icon").GetComponent<RawImage>().texture.name;
    }

    [Fact]
    public void SaveAskedInPlayIsReadBackNextRunAndContinuedAtItsLevelAndDifficulty()
    {
        Boot();
        NewGame("Button_Profile2", "Button_Classic", "Button_Diff_Difficult");
        m_host.Engine("level 3");
        m_host.Engine("save");
        m_host.Frames(2);
        // The second profile button writes SLOT1.SAV, so file numbers start at 0 while button
        // numbers start at 1.
        Assert.True(File.Exists(SavePath("SLOT1.SAV")) && Shown("SaveIcon"));

        Restart();
        // After the restart only the slot with a save reads Continue, and its icon shows the saved
        // level 3.
        Assert.Equal(new[] { "New game", "Continue", "New game" }, new[] { Text("Button_Profile1/Label"), Text("Button_Profile2/Label"), Text("Button_Profile3/Label") });
        Assert.Equal(new[] { "LevelIconNew", "LevelIcon3" }, new[] { Icon(1), Icon(2) });
        m_host.Click("Button_Profile2");
        m_host.Frames(2);
        // Continue starts the saved level and difficulty directly, without the mode menu.
        Assert.Equal(new[] { "0", "3", "2" }, new[] { EngineState()["state"], EngineState()["level"], EngineState()["difficulty"] });
        Assert.False(Shown("ModeMenu"));
    }

    [Fact]
    public void SavesRaiseLevelMaximaUpToTheirDifficultyAndTheLevelScreenShowsThem()
    {
        WriteSave(0, 4, 1);
        WriteSave(2, 2, 1);
        Boot();
        // Two saves of difficulty 1 at levels 4 and 2 give Easy and Normal a maximum of 4, the
        // larger level. Hard stays 0 because no save has difficulty 2.
        Assert.Equal(new[] { 4, 4, 0 }, new[] { Options.GetKey<int>("Level_Max_Easy"), Options.GetKey<int>("Level_Max_Normal"), Options.GetKey<int>("Level_Max_Hard") });
        m_host.Click("Button_Levels");
        Assert.True(Shown("Button_Level4"));
        Assert.False(Shown("Button_Level5"));

        m_host.Click("Button_LevelsBack");
        Options.SetKey("Game_DifficultyLevel", 2);
        m_host.Click("Button_Levels");
        // At difficulty 2 the level screen offers only level 0, matching Hard's maximum of 0.
        Assert.True(Shown("Button_Level0"));
        Assert.False(Shown("Button_Level1"));
    }

    [Fact]
    public void KeyboardResetButtonShowsForASaveAndDeletesOnlyAfterConfirmation()
    {
        WriteSave(0, 1, 0);
        Boot();
        Assert.True(Shown("Button_ResetProfile1"));
        Assert.False(Shown("Button_ResetProfile2") || Shown("Button_ResetProfiles"));
        m_host.Click("Button_ResetProfile2");
        // A reset for a slot with no save opens no notification.
        Assert.Equal(0, Notifications());

        m_host.Click("Button_ResetProfile1");
        Assert.Equal("Delete this profile?", Text("ConfirmationUIForReset/Message"));
        m_host.Click("ButtonConfirm_CancelProfile");
        m_host.Frames(1);
        // Cancel keeps the file; only confirming deletes it.
        Assert.True(File.Exists(SavePath("SLOT0.SAV")));
        m_host.Click("Button_ResetProfile1");
        m_host.Click("ButtonConfirm_deleteProfile");
        m_host.Frames(1);
        Assert.False(File.Exists(SavePath("SLOT0.SAV")));
        // After deletion the slot reads New game again, with the new-game icon and no reset
        // button.
        Assert.Equal("New game", Text("Button_Profile1/Label"));
        Assert.Equal("LevelIconNew", Icon(1));
        Assert.False(Shown("Button_ResetProfile1"));
    }

    [Fact]
    public void ResetIsOffOnceTheProfileScreenIsLeft()
    {
        WriteSave(0, 1, 0);
        Boot();
        m_host.Click("Button_Settings");
        m_host.Click("Button_ResetProfile1");
        // Leaving the profile screen for the settings turns reset off, so the click opens no
        // question.
        Assert.Equal(0, Notifications());
    }

    [Fact]
    public void PadShowsOneResetButtonForTheSelectedSlotWithASave()
    {
        WriteSave(1, 2, 1);
        Boot();
        m_host.Pad("00000000-0000-0000-0000-0000000000a1");
        EventSystem.current.SetSelectedGameObject(GameObject.Find("Button_Profile1"));
        m_host.Frames(2);
        // With a pad plugged, the per-slot reset buttons are not shown. The single
        // Button_ResetProfiles appears only when the selected slot has a save.
        Assert.False(Shown("Button_ResetProfiles") || Shown("Button_ResetProfile2"));

        EventSystem.current.SetSelectedGameObject(GameObject.Find("Button_Profile2"));
        m_host.Frames(1);
        // Selecting a profile button sets m_currentProfile to its zero-based index, here 1.
        Assert.Equal(1, Game.m_currentProfile);
        Assert.True(Shown("Button_ResetProfiles"));
        m_host.Click("Button_ResetProfiles");
        m_host.Click("ButtonConfirm_deleteProfile");
        // The file is gone straight after the confirm click, with no frame run.
        Assert.False(File.Exists(SavePath("SLOT1.SAV")));
    }

    [Fact]
    public void WithoutSavesSlotsStartNewGamesAndNothingIsLoadedOrWritten()
    {
        Boot();
        m_host.Click("Button_Profile1");
        Assert.True(Shown("ModeMenu"));
        m_host.Send("Flashback", "currentProfileLoadGame", null);
        // Loading a profile with no save logs an error and leaves the engine at state 8 with
        // selection 0.
        Assert.Contains("Error while loading save file for profile 0", m_errors);
        Assert.Equal(new[] { "8", "0" }, new[] { EngineState()["state"], EngineState()["selection"] });

        m_host.Click("Button_Modern");
        m_host.Click("Button_Diff_Normal");
        m_host.Engine("state 2");
        m_host.Frames(1);
        m_host.Click("Button_AbortGame");
        m_host.Frames(16);
        m_host.Click("ButtonAbort_QuitSave");
        m_host.Frames(1);
        Assert.Equal(8, EngineInt("state"));
        // No save was made during this game, and QuitSave then writes no slot file, unlike the
        // abort theory, where a save had already been made.
        Assert.Empty(Directory.GetFiles(m_dataPath, "SLOT*"));
    }
}
