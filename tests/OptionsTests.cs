// The options: OptionsManager's keys reaching what they drive, the settings controls bound
// by UIOptionItem, UIDisplaySelector, and the OPTIONS file written with Easy Save 2 and read back.
using System.IO;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class OptionsTests : MenuTest
{
    static float Bus(string name)
    {
        // Volume of the MasterAudio bus with that name, looked up in m_buses by m_name.
        return MasterAudio.Instance.m_buses.Find(b => b.m_name == name).m_volume;
    }

    static bool IsOn(string toggle)
    {
        // Reads a settings toggle; the settings must be shown, since Find returns only active
        // objects.
        return GameObject.Find(toggle).GetComponent<Toggle>().isOn;
    }

    void ShowSettings()
    {
        m_host.Click("Button_Settings");
        m_host.Frames(1);
    }

    [Fact]
    public void SettingsControlsApplyAndAreSavedThenLoadedBackNextRun()
    {
        Boot();
        // Before any option is saved, classic touch input is on.
        Assert.True(Game.m_classicTouchInput);
        ShowSettings();
        m_host.Set("Option_ModernTouchMode", "on");
        m_host.Set("Option_Graphics_Bloom", "off");
        m_host.Set("Option_Graphics_SidePanels", "off");
        m_host.Set("Option_Sound_MusicVolume", "0.5");
        // The Difficult toggle sets the engine's difficulty to 2 at once.
        m_host.Set("Difficult", "on");
        Assert.False(Camera.main.GetComponent<Bloom>().enabled || Shown("SidePanels"));
        // The music slider drives both the MUSIC bus and the playlist master volume.
        Assert.Equal(new[] { 0.5f, 0.5f }, new[] { Bus("MUSIC"), MasterAudio.PlaylistMasterVolume });
        Assert.Equal(2, EngineInt("difficulty"));
        // After 31 frames the OPTIONS file exists. The test further down shows that setting an
        // unchanged value writes nothing even after 40 frames.
        m_host.Frames(31);
        Assert.True(File.Exists(SavePath("OPTIONS")));

        // Restart boots again on the same data folder, so every value checked below comes from the
        // OPTIONS file.
        Restart();
        Assert.False(Camera.main.GetComponent<Bloom>().enabled || Shown("SidePanels"));
        Assert.Equal(new[] { 0.5f, 0.5f }, new[] { Bus("MUSIC"), MasterAudio.PlaylistMasterVolume });
        // After the reload the engine keeps difficulty 2 and also reads nohitfall 1.
        Assert.Equal(new[] { 2, 1 }, new[] { EngineInt("difficulty"), EngineInt("nohitfall") });
        Assert.False(Game.m_classicTouchInput);
        ShowSettings();
        // With Difficult on after the reload, the Normal toggle reads off.
        Assert.False(IsOn("Option_Graphics_Bloom") || IsOn("Normal"));
        Assert.True(IsOn("Difficult"));
        Assert.Equal(0.5f, GameObject.Find("Option_Sound_MusicVolume").GetComponent<Slider>().value);
    }

    [Fact]
    public void EveryKeyReachesWhatItDrives()
    {
        Boot();
        // Key/value pairs; the loop steps by two, so each key is followed by the value it is set
        // to.
        object[] values = { "Game_DifficultyLevel", 0, "Rewind_mode", true, "Tutorials", false, "ModernTouchMode", true,
            "Sound_SfxVolume", 0.3f, "Sound_MusicVolume", 0.5f, "Sound_GlobalVolume", 0.8f, "Sound_Classic", true,
            "Graphics_TubeSimulator", false, "Graphics_Noise", true, "Graphics_SidePanels", false, "Graphics_Filters", false,
            "Graphics_AntiAlias", false, "Graphics_Bloom", false, "DirectorsCut", true, "WhiteTeeShirt", true,
            "Level_Max_Easy", 5, "Level_Max_Normal", 4, "Level_Max_Hard", 2, "Haptic Feedback", true, "Cutscene_3", true, "Gallery_Credits", 7 };
        for (int i = 0; i < values.Length; i += 2)
        {
            Options.SetKey((string)values[i], values[i + 1]);
        }
        System.Collections.Generic.Dictionary<string, string> engine = EngineState();
        Assert.Equal(new[] { "0", "1", "1", "1", "1" }, new[] { engine["difficulty"], engine["rewind"], engine["nohitfall"], engine["disabledcutscenes"], engine["whitetee"] });
        Assert.False(Game.GetComponent<TutorialManager>().m_active || Game.m_tutorialIsEnabled || Game.m_classicTouchInput || Game.m_useShader);
        Assert.True(Game.m_classicSoundMode && Game.m_useHapticFeedback && Game.m_cutsceneUnlocked[3]);
        // Global volume sets the master level to 0.8. The playlist master reads 0.4, which equals
        // music 0.5 times global 0.8.
        Assert.Equal(new[] { 0.3f, 0.5f, 0.8f, 0.4f }, new[] { Bus("SFX"), Bus("MUSIC"), MasterAudio.MasterVolumeLevel, MasterAudio.PlaylistMasterVolume });
        GameObject ui = GameObject.Find("UI Camera");
        // With Noise on and TubeSimulator off, OLDTVScreen is enabled and OLDTVTube disabled.
        Assert.True(ui.GetComponent<OLDTVScreen>().enabled);
        Assert.False(ui.GetComponent<OLDTVTube>().enabled || Shown("SidePanels"));
        Assert.False(Camera.main.GetComponent<Antialiasing>().enabled || Camera.main.GetComponent<Bloom>().enabled);
        // The three level maxima land in m_levelMax in Easy, Normal, Hard order: 5, 4, 2.
        Assert.Equal(new[] { 5, 4, 2 }, Game.m_levelMax);
        Assert.Equal(7, Options.m_galleryManager.m_credits);
    }

    [Fact]
    public void LoadLogsTypeAndNameMismatchesAsCodedAndAppliesTheRest()
    {
        // Builds an OPTIONS stream by hand: a count of 5, then name, type name and value for each
        // entry.
        ES2Writer writer = ES2Writer.Create(new ES2Settings());
        writer.Write(5);
        writer.Write("Gallery_Gone");
        writer.Write("System.Boolean");
        writer.Write(true);
        writer.Write("Rewind_mode");
        writer.Write("System.Int32");
        writer.Write(5);
        writer.Write("WhiteTeeShirt");
        writer.Write("System.Boolean");
        writer.Write(true);
        writer.Write("Graphics_Bloom");
        writer.Write("System.String");
        writer.Write("x");
        writer.Write("Nope");
        writer.Write("System.Boolean");
        writer.Write(true);
        writer.Save();
        // Written before Boot, so the start of the game loads this file.
        new PlatformSaveStandalone().Save("OPTIONS", writer.stream.ReadAllBytes());
        Boot();
        // The log names "x" as an option, so after the unknown String type the value "x" is read
        // as the next name.
        Assert.Equal(new[]
        {
            "Option Gallery_Gone not found!",
            "Mismatch type System.Int32 for option Rewind_mode. Expected type :System.Boolean",
            "Unknow type System.String for option Graphics_Bloom",
            "Option x not found!"
        }, m_errors);
        // The one well-formed entry, WhiteTeeShirt, is still applied despite the errors around it.
        Assert.Equal(1, EngineInt("whitetee"));
        // The rejected entries leave Rewind_mode and Graphics_Bloom at true.
        Assert.True(Options.GetKey<bool>("Rewind_mode") && Options.GetKey<bool>("Graphics_Bloom"));
    }

    [Fact]
    public void SameValueRunsItsHandlerButIsNotSavedAndResetRestoresDefaultsSilently()
    {
        Boot();
        GameObject panels = GameObject.Find("SidePanels");
        panels.SetActive(false);
        Options.SetKey("Graphics_SidePanels", true);
        // Setting the value the option already holds still runs its handler, which turns the
        // panels back on.
        Assert.True(panels.activeSelf);
        m_host.Frames(40);
        // Yet no OPTIONS file is written, even after 40 frames.
        Assert.False(File.Exists(SavePath("OPTIONS")));

        Options.SetKey("Graphics_SidePanels", false);
        // ResetOptions restores the default true, but the panels stay off, so the reset does not
        // run the handlers.
        Options.ResetOptions();
        Assert.True(Options.GetKey<bool>("Graphics_SidePanels"));
        Assert.False(panels.activeSelf);
    }

    [Fact]
    public void ControlsShowTheOptionsWhenShownAndAfterALoad()
    {
        Boot();
        Options.SetKey("Game_DifficultyLevel", 0);
        Options.SetKey("Graphics_Bloom", false);
        ShowSettings();
        Assert.True(IsOn("Easy"));
        Assert.False(IsOn("Normal") || IsOn("Option_Graphics_Bloom"));
        // 31 frames let the file be written with Easy and Bloom off. The changes that follow are
        // then undone by doLoad, which also updates the toggles and the engine.
        m_host.Frames(31);

        Options.SetKey("Graphics_Bloom", true);
        m_host.Set("Difficult", "on");
        Options.doLoad();
        Assert.True(IsOn("Easy"));
        Assert.False(IsOn("Difficult") || IsOn("Option_Graphics_Bloom"));
        Assert.Equal(0, EngineInt("difficulty"));
    }

    [Fact]
    public void DisplaySelectorsFollowDifficultyAndRewindEachTimeTheyAreShown()
    {
        Boot();
        Options.SetKey("Rewind_mode", false);
        Options.SetKey("Game_DifficultyLevel", 0);
        ShowSettings();
        string[] types = { "Difficulty_Easy", "Difficulty_Normal", "Difficulty_Difficult", "Difficulty_Rewind", "RewindEnabled" };
        Assert.Equal(new[] { true, false, false, false, false }, System.Array.ConvertAll(types, t => Shown("Display_" + t + "/Shown")));

        Options.SetKey("Rewind_mode", true);
        Options.SetKey("Game_DifficultyLevel", 2);
        // Changing options while the settings are shown does not update the selectors.
        Assert.False(Shown("Display_RewindEnabled/Shown"));
        m_host.Click("Button_SettingsBack");
        ShowSettings();
        // Leaving and reopening the settings shows the selectors for difficulty 2 with rewind on.
        Assert.Equal(new[] { false, false, true, true, true }, System.Array.ConvertAll(types, t => Shown("Display_" + t + "/Shown")));
    }
}
