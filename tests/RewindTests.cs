// Rewind: slider, TV static, time left, budgets by difficulty.
using TMPro;
using UnityEngine;
using Xunit;

public class RewindTests : CoreTest
{
    /// <summary>
    /// Holds the action for the given number of frames, releases it, then runs two more frames so
    /// that callers check state only after the release has been handled.
    /// </summary>
    void Tap(string action, int frames)
    {
        m_host.Press(action);
        m_host.Frames(frames);
        m_host.Release(action);
        m_host.Frames(2);
    }

    /// <summary>Rewinds ten frames back and resumes from there: the budget left.</summary>
    int Spend()
    {
        m_host.Sr("ActivateRewind", null);
        m_host.Frames(1);
        Tap("kLeft", 10);
        Tap("kShift", 2);
        // State 0 is asserted here, so the budget read next comes from a resumed game and not from
        // inside the rewind.
        Assert.Equal(0, EngineInt("state"));
        return EngineInt("rewindremaining");
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void RewindFillsTheSliderShowsStaticWhileMovingAndRestoresTheTv(bool noise)
    {
        Play();
        Singleton<OptionsManager>.Instance.SetKey("Graphics_Noise", noise);
        OLDTVScreen tv = GameObject.Find("UI Camera").GetComponent<OLDTVScreen>();
        TextMeshProUGUI time = GameObject.Find("RewindTime").GetComponent<TextMeshProUGUI>();
        m_host.Sr("ActivateRewind", null);
        m_host.Frames(2);
        // Two frames after ActivateRewind the state reads 9, and the TV component is enabled only
        // when the noise option is set.
        Assert.Equal(9, EngineInt("state"));
        Assert.Equal(noise, tv.enabled);
        m_host.Press("kLeft");
        m_host.Frames(30);
        // While time runs back, the TV is on even with noise off: static is 0.05, and noise is 0.1
        // only when the option is set.
        Assert.True(tv.enabled);
        Assert.Equal(0.05f, tv.staticMagnetude);
        Assert.Equal(noise ? 0.1f : 0f, tv.noiseMagnetude);
        m_host.Release("kLeft");
        m_host.Frames(2);
        // Static drops to zero as soon as the key is released, even though rewind is still active.
        Assert.Equal(0f, tv.staticMagnetude);
        // The fill is rewindvalue over the 600-frame budget, compared to four decimal places so
        // that float rounding does not fail the test.
        Assert.Equal(EngineInt("rewindvalue") / 600f, Game.m_rewindSlider.fillAmount, 4);
        // During the rewind the time text still shows the full budget, 600 frames or two minutes,
        // and changes only after the resume below.
        Assert.Equal("02:00", time.text);
        // Resuming with kShift charges the 30 rewound frames, 600 - 30 = 570. It also returns the
        // TV to the option's state and its magnitudes to their resting values.
        Tap("kShift", 2);
        Assert.Equal(0, EngineInt("state"));
        Assert.Equal(noise, tv.enabled);
        Assert.Equal(new[] { 0.2f, 0.1f, 0f }, new[] { tv.chromaticAberrationMagnetude, tv.noiseMagnetude, tv.staticMagnetude });
        // 570 frames left, five a second: 114 s.
        Assert.Equal(570, EngineInt("rewindremaining"));
        Assert.Equal("01:54", time.text);
    }

    [Fact]
    public void StaticScrollsWithTheRewindDirection()
    {
        Play();
        OLDTVScreen tv = GameObject.Find("UI Camera").GetComponent<OLDTVScreen>();
        m_host.Sr("ActivateRewind", null);
        m_host.Frames(1);
        m_host.Press("kLeft");
        m_host.Frames(6);
        m_host.Release("kLeft");
        // After six frames of going back, staticVertical gives a baseline between 0.1 and 0.2.
        float back = tv.staticVertical;
        Assert.InRange(back, 0.1f, 0.2f);
        m_host.Press("kRight");
        m_host.Frames(5);
        // Going forward for five frames must lower it by more than 0.05, which shows the static
        // scrolls with the rewind direction.
        Assert.True(tv.staticVertical < back - 0.05f);
    }

    [Theory]
    [InlineData(1, 2, 1500)]
    [InlineData(2, 1, 600)]
    [InlineData(1, 0, 0)]
    public void DifficultyChangeSetsTheBudgetOfTheHarderLevels(int from, int to, int budget)
    {
        // Only a from value of 2 picks the Difficult button. Every other value starts on Normal,
        // so level 1 here is Normal.
        Play("Button_Modern", from == 2 ? "Button_Diff_Difficult" : "Button_Diff_Normal");
        int left = Spend();
        Singleton<OptionsManager>.Instance.SetKey("Game_DifficultyLevel", to);
        // A budget of 0 in the data means no reset is expected, so going down to level 0 keeps
        // what Spend left. Going from 1 to 2 sets 1500, and from 2 to 1 sets 600.
        Assert.Equal(budget == 0 ? left : budget, EngineInt("rewindremaining"));
    }

    [Theory]
    [InlineData("Button_Diff_Normal", true)]
    [InlineData("Button_Diff_Difficult", false)]
    public void LevelChangeRefillsTheBudgetOnNormalOnly(string difficulty, bool refilled)
    {
        Play("Button_Modern", difficulty);
        int left = Spend();
        Run("level 2");
        // On Normal the new level restores the full 600 frames, while on Difficult the spent
        // budget carries over.
        Assert.Equal(refilled ? 600 : left, EngineInt("rewindremaining"));
    }

    [Fact]
    public void RewindStartsOnlyFromPlay()
    {
        Play();
        Run("cutscene 2");
        m_host.Sr("ActivateRewind", null);
        m_host.Frames(1);
        // With a cutscene running, the state stays at 4, so ActivateRewind does nothing outside
        // play.
        Assert.Equal(4, EngineInt("state"));
    }
}
