// Cutscene texts (bottom line, overlay texts with their hints), cutscene speeds and credits.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Xunit;

public class CineTests : CoreTest
{
    /// <summary>
    /// Maps each overlay item's Key to its text. Dictionary.Add throws on a repeated key, so two
    /// overlays with one key fail the test.
    /// </summary>
    static Dictionary<int, TextMeshProUGUI> Overlays()
    {
        Dictionary<int, TextMeshProUGUI> texts = new Dictionary<int, TextMeshProUGUI>();
        foreach (CineTextDisplayItem item in Object.FindObjectsOfType<CineTextDisplayItem>())
        {
            texts.Add(item.Key, item.GetComponentInChildren<TextMeshProUGUI>());
        }
        return texts;
    }

    [Fact]
    public void CutsceneShowsItsBottomLineAndPlacedOverlayTextsForTheirLife()
    {
        Play();
        Run("cutscene 3");
        m_host.Engine("cmd 7 1");
        // Text 2 with arguments 128 and 70 is expected in the box from (1020, -1080) to (1920,
        // -640). The bottom line from cmd 7 1 keeps its trailing space.
        m_host.Engine("cinetext 2 128 70 0");
        m_host.Frames(1);
        Assert.Equal("A door slides open and cold air comes in. ", Game.m_cineBottomText.text);
        TextMeshProUGUI text = Overlays()[2];
        Assert.Equal("The wind picks up over the ridge.", text.text);
        Assert.Equal(Color.green, text.color);
        RectTransform rect = text.GetComponent<RectTransform>();
        Assert.Equal(new Vector2(1020f, -1080f), rect.offsetMin);
        Assert.Equal(new Vector2(1920f, -640f), rect.offsetMax);
        // Nothing holds the overlay, so one more frame ends its life.
        m_host.Frames(1);
        Assert.Empty(Overlays());
    }

    [Fact]
    public void HintsCentreMoveAndClearOverlayTexts()
    {
        Play();
        Run("cutscene 3");
        Run("yield 1", 0);
        m_host.Engine("cinetext 5 128 70 0");
        m_host.Engine("cinetext 6 128 70 0");
        m_host.Frames(3);
        Dictionary<int, TextMeshProUGUI> texts = Overlays();
        Assert.Equal(0f, texts[5].GetComponent<RectTransform>().offsetMin.x);
        Assert.Equal(TextAlignmentOptions.Top, texts[5].alignment);
        // For the same arguments as text 2 above, text 6 is inset by 10 on each side and by 20 at
        // top and bottom. Text 5 instead starts at x 0 and is top-aligned.
        Assert.Equal(new Vector2(1030f, -1060f), texts[6].GetComponent<RectTransform>().offsetMin);
        Assert.Equal(new Vector2(1910f, -660f), texts[6].GetComponent<RectTransform>().offsetMax);
        // A new text sent after the others leaves key 9 as the only overlay shown.
        Run("cinetext 9 10 10 0");
        Assert.Equal(new[] { 9 }, Overlays().Keys);
        // A clear drops the texts shown and those sent before it in the frame.
        m_host.Engine("cinetext 1 0 0 0");
        Run("cmd 11 0");
        Assert.Empty(Overlays());
    }

    [Theory]
    [InlineData("yield 1", "yield 0")]
    [InlineData("locked 1", "locked 0")]
    public void OverlayTextsAgeOnlyWhileTheEngineNeitherYieldsNorLocksThem(string hold, string free)
    {
        Play();
        Run("cutscene 3");
        // While the engine yields or is locked, the overlay outlives 5 frames. Once released, it
        // is gone within 2 frames.
        Run(hold, 0);
        Run("cinetext 1 0 0 0", 5);
        Assert.Single(Overlays());
        Run(free, 2);
        Assert.Empty(Overlays());
    }

    [Fact]
    public void BottomLineClearWaitsUntilTheLineWasShownThreeSeconds()
    {
        Play();
        Run("cutscene 3");
        Run("cmd 7 9");
        // The clear from cmd 8 does not act at once. 75 frames after the line is set it still
        // shows, and 20 frames later it is cleared.
        Run("cmd 8 0", 45);
        Run("cutscene 3", 30);
        Assert.Equal("Placeholder cutscene line nine. ", Game.m_cineBottomText.text);
        m_host.Frames(20);
        Assert.Equal("", Game.m_cineBottomText.text);
        // A line past the end of the text is reported and leaves the text as it is.
        Run("cmd 7 42");
        Assert.Contains("GetText returned null", m_log);
    }

    [Theory]
    [InlineData("Button_Classic", 0, 25)]
    [InlineData("Button_Classic", 3, 30)]
    [InlineData("Button_Modern", 0, 30)]
    public void ClassicSoundSlowsSomeCutscenes(string preset, int cutscene, int frames)
    {
        Play(preset);
        Run("cutscene " + cutscene);
        // Counts engine frames over 30 host frames. Classic sound runs cutscene 0 at 25 frames,
        // five sixths of the pace, while cutscene 3 and modern sound keep all 30.
        int start = EngineInt("frames");
        m_host.Frames(30);
        Assert.Equal(frames, EngineInt("frames") - start);
    }

    [Theory]
    [InlineData("Button_Modern", 45f, 15)]
    [InlineData("Button_Classic", 50f, 12)]
    public void CreditsRollAtTheSoundModeSpeedAndStopWhenTheCutsceneEnds(string preset, float speed, int cutsceneSpeed)
    {
        Play(preset);
        Run("cutscene 60");
        // Credits scroll at 45 under modern sound and 50 under classic, and classic lowers the
        // cutscene speed to 12. Once the cutscene ends (state 0), the panel hides and the speed is
        // back to 15.
        Run("cmd 10 0", 2);
        Credits credits = Credits.getInstance();
        Assert.Equal(speed, credits.speed);
        Assert.True(credits.m_panel.activeSelf);
        // Expects the content's y to be above minus the view height once credits start.
        Assert.True(credits.m_content.localPosition.y > -credits.m_viewHeight);
        Assert.Equal(cutsceneSpeed, EngineInt("cutscenespeed"));
        m_host.Frames(60);
        Assert.Equal(0, EngineInt("state"));
        Assert.False(credits.m_panel.activeSelf);
        Assert.Equal(15, EngineInt("cutscenespeed"));
    }
}
