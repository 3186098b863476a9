// Story dialogs from Strings/STRINGS_EN.xml (and the other languages' files), advanced by the
// player, the end sent back.
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// Opens story dialogs through the engine port and checks their text and colours, how the player's
/// presses advance and end them, the engine state while one is shown, and the text of another
/// language.
/// </summary>
public class DialogTests : CoreTest
{
    TextMeshProUGUI Line()
    {
        GameObject text = GameObject.Find("DialogText/Text");
        // Null once the dialog has closed and its text object is gone.
        return text != null ? text.GetComponent<TextMeshProUGUI>() : null;
    }

    void Tap(string action)
    {
        m_host.Press(action);
        m_host.Frames(2);
        m_host.Release(action);
        // Two frames held and two after release, so each tap advances one line.
        m_host.Frames(2);
    }

    [Fact]
    public void DialogShowsItsLinesInTheirColoursAndSendsItsEndBack()
    {
        Play();
        Run("dialog 0", 2);
        Assert.Equal("This is the first placeholder dialog, and its first line wraps here.", Line().text);
        Assert.Equal(Color.yellow, Line().color);
        Tap("kShift");
        Assert.Equal("Its second line comes in another colour.", Line().text);
        Assert.Equal(Color.green, Line().color);
        // The state is 3 while the dialog is shown; its end sets dialog to -1 and the state back
        // to 0.
        Assert.Equal(3, EngineInt("state"));
        Tap("kBackspace");
        Assert.Null(Line());
        Assert.Equal(-1, EngineInt("dialog"));
        Assert.Equal(0, EngineInt("state"));
        // Any other COLOR value is the bytes red, green, blue.
        Run("dialog 1", 2);
        Assert.Equal(new Color(1f, 128 / 255f, 0f), Line().color);
    }

    [Fact]
    public void AnotherLanguageShowsItsOwnDialogsAndCutsceneLines()
    {
        System.Environment.SetEnvironmentVariable("GALAXY_GAME_LANGUAGE", "german");
        try
        {
            Restart();
        }
        finally
        {
            // Cleared right after the restart, so later tests boot in English.
            System.Environment.SetEnvironmentVariable("GALAXY_GAME_LANGUAGE", null);
        }
        Play();
        Run("dialog 1", 2);
        Assert.Equal("Ein zweiter Dialog, eine Zeile lang.", Line().text);
        Run("cutscene 3");
        m_host.Engine("cmd 7 1");
        m_host.Engine("cinetext 2 128 70 0");
        m_host.Frames(1);
        Assert.Equal("Eine Tür gleitet auf und kalte Luft strömt herein. ", Game.m_cineBottomText.text);
        Assert.Empty(m_errors);
    }

    [Fact]
    public void AButtonHeldFromThePreviousLineDoesNotSkipTheNext()
    {
        Play();
        m_host.Press("kSpace");
        m_host.Frames(1);
        // Space is held before the dialog starts and the first line stays; the mouse held for five
        // frames advances only one line.
        Run("dialog 2", 5);
        Assert.Equal("A third dialog begins.", Line().text);
        m_host.Release("kSpace");
        m_host.Frames(1);
        Input.SetMouseButton(0, true);
        m_host.Frames(5);
        Assert.Equal("It goes on for a while.", Line().text);
        Input.SetMouseButton(0, false);
        m_host.Frames(1);
        Tap("kSpace");
        Assert.Equal("And it ends here.", Line().text);
    }

    [Fact]
    public void AnUnknownDialogIsReportedAndEndsAtThePlayersPress()
    {
        Play();
        Run("dialog 7", 2);
        // Dialog 7 is past the three known ones: the error is logged, but the dialog state still
        // waits for a press.
        Assert.Contains("DialogId : wrong value 7- must be >=0 & <3", m_log);
        Assert.Equal(3, EngineInt("state"));
        Tap("kShift");
        Assert.Equal(0, EngineInt("state"));
    }
}
