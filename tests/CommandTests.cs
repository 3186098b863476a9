// The engine's commands, UnityCommand and what Update does with them.
using System.IO;
using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;

/// <summary>
/// Sends numbered engine commands through the control port and checks what Update does with them:
/// MasterAudio groups played or stopped, camera shake, saves, recorded levels, trophies and quit.
/// Send queues a batch and then runs one frame, and each test reads back the playing groups, the
/// log, options keys or engine state. Several tests first put the engine in a cutscene or in
/// rewind, to show that a command asked there waits for state 0.
/// </summary>
public class CommandTests : CoreTest
{
    /// <summary>
    /// Every command of the batch reaches the engine before the single frame, so Update handles
    /// them together.
    /// </summary>
    void Send(params string[] commands)
    {
        foreach (string command in commands)
        {
            m_host.Engine("cmd " + command);
        }
        m_host.Frames(1);
    }

    [Fact]
    public void EngineCommandsPlaySoundsAndMusicAndStopMusic()
    {
        Play();
        // Command 0 N plays sound group Flashback_newsfxN, 1 N plays newMusic-N, and 2 stops the
        // music but not the sounds.
        Send("0 3", "0 5", "1 12");
        Assert.Equal(new[] { "Flashback_newsfx3", "Flashback_newsfx5", "newMusic-12" }, MasterAudio.PlayingGroups);
        Send("2 0");
        Assert.Equal(new[] { "Flashback_newsfx3", "Flashback_newsfx5" }, MasterAudio.PlayingGroups);
    }

    [Fact]
    public void ClassicSoundPlaysClassicGroupsAndOnlyNewSoundsReportAMissingOne()
    {
        Play("Button_Classic");
        Send("0 3", "1 12", "0 70");
        Assert.Equal(new[] { "Flashback_sfx3", "flashback-12" }, MasterAudio.PlayingGroups);
        Assert.DoesNotContain(m_log, line => line.Contains("NO SOUNDGROUP"));
        // Sound 70 reports no missing group under classic sound; once Sound_Classic is cleared,
        // the same command logs Flashback_newsfx70 as missing.
        Options.SetKey("Sound_Classic", false);
        Send("0 70");
        Assert.Contains("NO SOUNDGROUP : Flashback_newsfx70", m_log);
    }

    [Fact]
    public void Music77PlaysOnlyWithAnEnemyOnScreenAndNotEveryTime()
    {
        Play();
        for (int i = 0; i < 40; i++)
        {
            Send("1 77");
        }
        Run("enemy 1", 0);
        for (int i = 0; i < 40; i++)
        {
            Send("1 77");
        }
        // Over all eighty sends, a count from 20 to 39 means music 77 played some of the time but
        // not on every send.
        int played = m_log.FindAll(line => line == "MasterAudio: play newMusic-77").Count;
        Assert.InRange(played, 20, 39);
    }

    [Theory]
    [InlineData(20, false)]
    [InlineData(12, true)]
    public void MusicStartedInACutsceneStopsAtItsEndOnlyIfItLoops(int music, bool kept)
    {
        Play();
        Run("cutscene 8");
        Send("1 " + music);
        // After these frames cutscene 8 is over; looping music 12 is kept and music 20 is stopped.
        m_host.Frames(65);
        Assert.Equal(0, EngineInt("state"));
        Assert.Equal(kept, MasterAudio.PlayingGroups.Contains("newMusic-" + music));
    }

    [Fact]
    public void SoundsAndMusicAskedInRewindPlayOnceItEnds()
    {
        Play();
        Game.activateRewind();
        m_host.Frames(1);
        // Sent while rewind is active, both stay queued; leaving rewind with state 0 plays them in
        // the order asked.
        Send("0 3", "1 12");
        Assert.Empty(MasterAudio.PlayingGroups);
        Run("state 0");
        Assert.Equal(new[] { "Flashback_newsfx3", "newMusic-12" }, MasterAudio.PlayingGroups);
    }

    [Fact]
    public void CameraShakesAtMostOncePerSecond()
    {
        Play();
        Transform camera = GameObject.Find("Main Camera").transform;
        Send("9 0");
        float first = Game.m_shakeTime;
        Assert.True(first > 0f);
        m_host.Frames(1);
        Assert.NotEqual(0f, camera.localPosition.y);
        Send("9 0");
        Assert.Equal(first, Game.m_shakeTime);
        // EngineTests counts fifty fixed steps, a second, in thirty frames, so with the Send
        // frames more than a second has passed and the next shake is taken, its time past first +
        // 1.
        m_host.Frames(30);
        Send("9 0");
        Assert.True(Game.m_shakeTime > first + 1f);
    }

    [Fact]
    public void SaveAskedInACutsceneIsWrittenOncePlayIsBack()
    {
        Play();
        Run("cutscene 7");
        // Five frames inside cutscene 7 write nothing; the file appears only after the state is
        // back to 0.
        Run("save", 5);
        string slot = Path.Combine(m_dataPath, "SLOT0.SAV");
        Assert.False(File.Exists(slot));
        m_host.Frames(60);
        Assert.Equal(0, EngineInt("state"));
        Assert.True(File.Exists(slot));
    }

    [Fact]
    public void LevelReachedIsRecordedInPlayUpToTheDifficulty()
    {
        Play();
        Run("cutscene 2");
        Run("level 3");
        Assert.Equal(0, Options.GetKey<int>("Level_Max_Normal"));
        m_host.Frames(62);
        Assert.Equal(0, EngineInt("state"));
        // The level is stored once play is back, for Easy and Normal but not Hard.
        Assert.Equal(new[] { 3, 3, 0 }, new[] { Options.GetKey<int>("Level_Max_Easy"), Options.GetKey<int>("Level_Max_Normal"), Options.GetKey<int>("Level_Max_Hard") });
    }

    bool[] Achievements()
    {
        // Eleven flags, achievement_0 to achievement_10, read in index order.
        bool[] set = new bool[11];
        for (int i = 0; i < set.Length; i++)
        {
            set[i] = Galaxy.GalaxyManager.Instance.StatsAndAchievements.GetAchievement("achievement_" + i);
        }
        return set;
    }

    [Fact]
    public void NewLevelIndirectHitAndKillsReachTrophiesAndOptions()
    {
        Play();
        Run("level 5");
        Send("12 0");
        Run("level 4");
        Send("12 0", "14 0", "15 0");
        Send("15 0");
        Assert.Equal(new[] { false, false, false, true, false, false, false, false, false, true, false }, Achievements());
        // The two 15 commands make the two kills.
        Assert.Equal(2, Options.GetKey<int>("Player_kills"));
    }

    [Theory]
    [InlineData("Button_Diff_Difficult", false, new[] { 4, 5, 6, 7, 8 })]
    [InlineData("Button_Diff_Easy", true, new[] { 4 })]
    public void FinishingUnlocksTrophiesUpToTheDifficulty(string difficulty, bool rewind, int[] trophies)
    {
        Play("Button_Modern", difficulty);
        if (rewind)
        {
            Game.activateRewind();
            m_host.Press("kLeft");
            m_host.Frames(3);
            m_host.Release("kLeft");
            Run("state 0");
        }
        Send("13 0");
        bool[] expected = new bool[11];
        foreach (int trophy in trophies)
        {
            expected[trophy] = true;
        }
        Assert.Equal(expected, Achievements());
    }

    [Fact]
    public void QuitStopsAudioDetachesTheEngineAndQuits()
    {
        Play();
        Send("1 12");
        Game.gameObject.AddComponent<QuitGuard>();
        Send("3 0");
        Assert.True(PlayerLoop.QuitRequested);
        Assert.Empty(MasterAudio.PlayingGroups);
        Assert.Equal("0,0,0", EngineState()["callbacks"]);
    }
}
