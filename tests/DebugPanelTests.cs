// The debug options panel (SROptions), its initializer and the bug-report screenshot.
using System;
using System.IO;
using SRDebugger;
using SRDebugger.Services;
using SRF.Service;
using Xunit;

/// <summary>
/// Calls SRDebugger option members through the host's Sr and checks that cheats reach the engine
/// only in play, that the trophy and info options act on the game, that touch settings reach the
/// touch grid, and that the debugger starts at load unless its settings disable it. The screenshot
/// test reads back the PNG signature and size fields.
/// </summary>
public class DebugPanelTests : CoreTest
{
    void Sr(string member, string value = null)
    {
        m_host.Sr(member, value);
    }

    [Fact]
    public void CheatsReachTheGameInPlayAndTheScreenshotIsAPng()
    {
        Play();
        Sr("GodMode", "on");
        Assert.Equal("1", EngineState()["god"]);
        Run("save");
        string slot = Path.Combine(m_dataPath, "SLOT0.SAV");
        File.Delete(slot);
        Sr("SaveGame");
        Assert.True(File.Exists(slot));
        Run("level 1");
        // From level 1, NextLevel lands on level 3; the next one forces level 5, which is logged
        // only once Verbose is on.
        Sr("NextLevel");
        Assert.Equal(3, EngineInt("level"));
        Assert.DoesNotContain("[Game] Force Change Level 5", m_log);
        Sr("Verbose", "true");
        try
        {
            Sr("NextLevel");
            Assert.Contains("[Game] Force Change Level 5", m_log);
        }
        finally
        {
            // The options object outlives the world: the next tests must not log verbosely.
            Sr("Verbose", "false");
        }
        Sr("ActivateRewind");
        Assert.Equal(9, EngineInt("state"));
        string png = Path.Combine(m_dataPath, "shot.png");
        m_host.Shot(png);
        byte[] bytes = File.ReadAllBytes(png);
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, new[] { bytes[0], bytes[1], bytes[2], bytes[3] });
        // IHDR: the width and height of the screen.
        Assert.Equal(new byte[] { 0, 0, 7, 128, 0, 0, 4, 56 }, new ArraySegment<byte>(bytes, 16, 8).ToArray());
    }

    [Fact]
    public void CheatsOutsidePlayAreRefusedAndAddTrophyCyclesTwelve()
    {
        // After Boot alone the engine is not in the game state, so SaveGame and NextLevel are
        // refused with a log line and UnlockTrophy sets nothing.
        Boot();
        Sr("SaveGame");
        Sr("NextLevel");
        Sr("UnlockTrophy");
        Assert.Contains("[Game] Save Game cancelled. reason : Not in game State", m_log);
        Assert.Contains("Change level cancelled. reason : Not in game State", m_log);
        Assert.Equal(0, EngineInt("level"));
        Assert.False(Galaxy.GalaxyManager.Instance.StatsAndAchievements.GetAchievement("achievement_0"));
        Play();
        // Twelve calls walk achievement_0 to achievement_11; after ResetTrophies the next call
        // starts again at achievement_0.
        for (int i = 0; i < 12; i++)
        {
            Sr("UnlockTrophy");
        }
        Assert.True(Galaxy.GalaxyManager.Instance.StatsAndAchievements.GetAchievement("achievement_11"));
        Sr("ResetTrophies");
        Sr("UnlockTrophy");
        Assert.True(Galaxy.GalaxyManager.Instance.StatsAndAchievements.GetAchievement("achievement_0"));
    }

    [Fact]
    public void InfosLogWhatTheEngineHasAroundThePlayer()
    {
        Play();
        Sr("DisplayCollisions");
        // With nothing over the player, DisplayCollisions writes to the error log.
        Assert.Contains("No Objects over pge", m_errors);
        Run("over 5 3 7");
        Run("enemy 1");
        Sr("DisplayCollisions");
        Sr("DisplayPGEInfos");
        Sr("Enemies");
        // The line right after Object count 1 is checked by taking two lines from its index.
        Assert.Equal(new[] { "Object count 1", "5" }, m_log.GetRange(m_log.IndexOf("Object count 1"), 2));
        Assert.Contains("PGE ID 7 life:8 facing:1 icon :7", m_log);
        Assert.Contains("Enemies count 1", m_log);
    }

    [Fact]
    public void TouchParametersReachTheGridOnlyWhileItIsThere()
    {
        Play();
        Sr("TouchPadScale", "0.5");
        // Without ModernTouchMode the scale does not reach the grid, whose extent stays 0.1; once
        // the mode is set and a frame runs, it does.
        Assert.Equal(0.1f, Game.m_TouchGridInput.GetComponent<CollisionGrid>().m_maxExtentPercent);
        Singleton<OptionsManager>.Instance.SetKey("ModernTouchMode", true);
        m_host.Frames(1);
        Sr("TouchPadScale", "0.5");
        Assert.Equal(0.5f, Game.m_TouchGridInput.GetComponent<CollisionGrid>().m_maxExtentPercent);
    }

    [Fact]
    public void AutoInitializeStartsTheDebuggerAtLoadUnlessDisabled()
    {
        Assert.True(SRDebug.IsInitialized);
        // The player loop is reset and the first scene is loaded again with the debugger disabled,
        // so Boot finds it uninitialized and with no console service.
        UnityEngine.PlayerLoop.Reset();
        Settings.Instance.IsEnabled = false;
        Scenes.Register();
        m_host.LoadFirstScene();
        Boot();
        Assert.False(SRDebug.IsInitialized);
        Assert.False(SRServiceManager.HasService<IConsoleService>());
    }
}
