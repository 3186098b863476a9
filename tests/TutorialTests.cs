// Tutorial hints in play (TutorialManager) and the tutorial list screen.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests : ExtrasTest
{
    /// <summary>The title of the hint shown, or null.</summary>
    static string Hint()
    {
        TextMeshProUGUI title = Get<TextMeshProUGUI>("Notifications/TutorialUI/Title");
        return title != null ? title.text : null;
    }

    /// <summary>
    /// Moves the player and then waits, three frames by default, for the hint check to run.
    /// </summary>
    void At(string place, int frames = 3)
    {
        m_host.Engine("player " + place);
        m_host.Frames(frames);
    }

    /// <summary>
    /// Closing needs two frames before the next hint or the lock can be read.
    /// </summary>
    void Close()
    {
        m_host.Click("ButtonTutorial_Close");
        m_host.Frames(2);
    }

    [Fact]
    public void HintShowsInItsAreaAfterTheStartDelayAndLocksInputUntilClosed()
    {
        Play();
        // Sixty frames in the walking area are too soon, and 100 frames in room 2 are outside the
        // area, so neither shows the hint.
        At("64 142 1", 60);
        Assert.Null(Hint());
        At("64 142 2", 100);
        Assert.Null(Hint());
        // Back in the area once the start delay has passed, the hint opens and sets the
        // notification lock.
        At("64 142 1");
        Assert.Equal("Walking", Hint());
        Assert.True(Game.m_lockForNotification);
        m_host.Press("kRight");
        m_host.Frames(5);
        // With the lock set, holding right for five frames leaves x at 64.
        Assert.Equal(64, EngineInt("x"));

        m_host.Release("kRight");
        Close();
        Assert.Null(Hint());
        Assert.False(Game.m_lockForNotification);
    }

    [Fact]
    public void ChainedHintHoldsTheLockRepeatsWaitForTheExitRangeAndItemsAreNeeded()
    {
        Play();
        m_host.Frames(155);
        // Ten frames in the jump area show nothing, and ten more open the hint.
        At("160 142 1", 10);
        Assert.Null(Hint());
        m_host.Frames(10);
        Assert.Equal("Jumping", Hint());
        Close();
        // Closing the jump hint opens its chained gun hint at once, and the lock holds until the
        // last hint in the chain is closed.
        Assert.Equal("Your gun", Hint());
        Assert.True(Game.m_lockForNotification);
        Close();
        Assert.False(Game.m_lockForNotification);

        // Stepping only as far as 185 stays inside the exit range, so coming back does not repeat
        // the hint. Going out to 195 does repeat it.
        At("185 142 1");
        At("160 142 1", 20);
        Assert.Null(Hint());
        At("195 142 1");
        At("160 142 1", 20);
        Assert.Equal("Jumping", Hint());
        Close();
        // Two closes are needed: one for the jump hint and one for its chained gun hint.
        Close();
        At("195 142 1");
        At("160 142 1", 20);
        // A second trip out to 195 no longer repeats the hint.
        Assert.Null(Hint());

        At("96 142 2");
        m_host.Engine("give BADGE");
        m_host.Frames(3);
        // The badge alone does not open the item hint, but the key does.
        Assert.Null(Hint());
        m_host.Engine("give KEY");
        m_host.Frames(3);
        Assert.Equal("Using an item", Hint());
    }

    [Fact]
    public void NewGameRestartsHintsWhichNeedTheOptionAndClassicTouch()
    {
        Play();
        m_host.Frames(155);
        At("64 142 1");
        Close();
        // Starting a new game on Normal resets the hints already shown, so Walking opens again.
        Game.UI_Button("Button_Diff_Normal");
        m_host.Frames(155);
        At("64 142 1");
        Assert.Equal("Walking", Hint());
        Close();

        Game.UI_Button("Button_Diff_Normal");
        // With the Tutorials option off no hint opens. Turning the option back on while modern
        // touch is on still shows none.
        Options.SetKey("Tutorials", false);
        m_host.Frames(155);
        At("64 142 1");
        Assert.Null(Hint());
        Options.SetKey("Tutorials", true);
        Options.SetKey("ModernTouchMode", true);
        m_host.Frames(3);
        Assert.Null(Hint());
    }

    [Fact]
    public void ListScreenHasAButtonATutorialAndShowsTheOneSelected()
    {
        Boot();
        Open("Button_Tutorials");
        List<string> labels = new List<string>();
        foreach (TextMeshProUGUI label in GameObject.Find("Options_Tutorials/Scroll/Content").GetComponentsInChildren<TextMeshProUGUI>())
        {
            labels.Add(label.text);
        }
        // The screen lists one button per tutorial, in order.
        Assert.Equal(new List<string> { "Walking", "Jumping", "Your gun", "Using an item" }, labels);
        // Before any click, the first tutorial's image is shown.
        Assert.Equal("Walk", Get<Image>("Options_Tutorials/Image").overrideSprite.name);

        m_host.Click("TutorialButton(Clone)#3");
        // The third clone maps to the third entry, the gun tutorial, and fills in its image, name
        // and description.
        Assert.Equal("Gun", Get<Image>("Options_Tutorials/Image").overrideSprite.name);
        Assert.Equal("Your gun", Get<TextMeshProUGUI>("Options_Tutorials/Name").text);
        Assert.Equal("Press the gun key to draw it", Get<TextMeshProUGUI>("Options_Tutorials/Description").text);
        m_host.Click("TutorialButton(Clone)#4");
        // Selecting the last entry scrolls the list to the bottom, position 0.
        Assert.Equal(0f, Get<ScrollRect>("Options_Tutorials/Scroll").verticalNormalizedPosition);

        // A name that is not a tutorial button logs an "Invalid sibling index" error and leaves
        // the selection unchanged.
        m_host.Send("Options_Tutorials", "tutorialSelected", "Button_SettingsBack");
        Assert.Contains(m_errors, e => e.StartsWith("Invalid sibling index"));
        Assert.Equal("Using an item", Get<TextMeshProUGUI>("Options_Tutorials/Name").text);
        m_host.Click("Button_SettingsBack");
        // Reopening the screen resets the selection to the first tutorial.
        Open("Button_Tutorials");
        Assert.Equal("Walking", Get<TextMeshProUGUI>("Options_Tutorials/Name").text);
    }
}
