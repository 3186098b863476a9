// The engine run; and CoreTest, the base of the tests of the engine, its input, commands, cutscene
// texts, dialogs, HUD and rewind.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public abstract class CoreTest : GameTest
{
    /// <summary>A line to the engine's control port, then frames.</summary>
    protected void Run(string line, int frames = 1)
    {
        Assert.DoesNotContain("error", m_host.Engine(line));
        m_host.Frames(frames);
    }

    protected string Keys()
    {
        return EngineState()["keys"];
    }
}

public class EngineTests : CoreTest
{
    [Fact]
    public void StartHandsOverTheEngineSetupAndRunsOneEngineFramePerTick()
    {
        Boot();
        Dictionary<string, string> engine = EngineState();
        Assert.Equal("1,1,1", engine["callbacks"]);
        Assert.EndsWith("/StreamingAssets/data", engine["path"]);
        Assert.Equal("1", engine["language"]);
        Assert.Equal("256x224", engine["texture"]);
        int frames = EngineInt("frames");
        uint tick = Game.m_fframe;
        m_host.Frames(30);
        // 1 s is 50 fixed steps; the render event runs at the end of each frame that has a new one.
        Assert.Equal(50u, Game.m_fframe - tick);
        Assert.Equal(30, EngineInt("frames") - frames);
        // The screen shows the Xbr target, twice the engine's size, holding its menu picture.
        Texture screen = Game.GetComponent<Renderer>().material.mainTexture;
        Assert.Equal(new[] { 512, 448 }, new[] { screen.width, screen.height });
        Assert.Equal(new byte[] { 16, 16, 96 }, new[] { screen.rawPixels[0], screen.rawPixels[1], screen.rawPixels[2] });
        Assert.Equal(new Vector3(1.33f, 1f, 1f), Game.transform.localScale);
        Run("cutscene 3");
        Assert.Equal(new Vector3(1.82f, 1.37f, 1.45f), Game.transform.localScale);
        Run("state 6");
        Assert.Equal(new Vector3(1.82f, 1.37f, 1.45f), Game.transform.localScale);
        Run("state 0");
        Assert.Equal(new Vector3(1.33f, 1f, 1f), Game.transform.localScale);
    }

    [Theory]
    [InlineData("french", 0, "French")]
    [InlineData("klingon", 1, "English")]
    public void GalaxyLanguageIsForcedAndAnUnknownOneFallsBackToEnglish(string galaxy, int engine, string i2)
    {
        Galaxy.Api.GalaxySettings.GameLanguage = galaxy;
        Boot();
        Assert.Equal(engine, EngineInt("language"));
        Assert.Equal(i2, I2.Loc.LocalizationManager.CurrentLanguage);
    }
}
