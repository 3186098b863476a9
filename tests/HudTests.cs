// The HUD slots the engine fills through UnityLocalize, drawn by GameText.
using TMPro;
using UnityEngine;
using Xunit;

public class HudTests : CoreTest
{
    /// <summary>
    /// Returns the text drawn in a HUD slot, or null when the slot's text object is not found;
    /// GameObject.Find skips inactive objects, so the asserts read null as "slot hidden".
    /// </summary>
    static string Shown(string slot)
    {
        GameObject text = GameObject.Find("HUD/" + slot + "/Text");
        return text != null ? text.GetComponent<TextMeshProUGUI>().text : null;
    }

    [Fact]
    public void HudTextsAreDrawnWhileDirtyAndHiddenTwoTicksLater()
    {
        Play();
        // The `text` command answers with the localized string. The next call's term "New Game" is
        // shown as "New game", so the slot draws the translation, not the raw term.
        Assert.Equal("Continue", m_host.Engine("text Continue 0 0 0"));
        m_host.Engine("text New Game 1 1 250");
        m_host.Frames(1);
        Assert.Equal("Continue", Shown("IconText"));
        Assert.Equal("New game", Shown("ScoreText"));
        Assert.Equal("250", Shown("ScoreValueText"));
        Assert.Null(Shown("InventoryText"));
        // Two more frames with no new `text` call: the slots drawn one frame earlier are gone.
        m_host.Frames(2);
        Assert.Null(Shown("IconText"));
        Assert.Null(Shown("ScoreValueText"));
    }

    [Fact]
    public void AnEmptyInventoryKeyShowsTheTimeTermAndValuesOnlyWhenFlagged()
    {
        Play();
        Assert.Equal("", m_host.Engine("text 2 1 45"));
        m_host.Engine("text NoSuchTerm 1 0 7");
        m_host.Frames(1);
        Assert.Equal("Time", Shown("InventoryText"));
        Assert.Equal("45", Shown("InventoryValueText"));
        // A term with no translation is shown as it stands. With its flag at 0, its value slot
        // stays hidden.
        Assert.Equal("NoSuchTerm", Shown("ScoreText"));
        Assert.Null(Shown("ScoreValueText"));
    }

    [Fact]
    public void HudTextsWaitOutsidePlayAndAreDrawnInTheInventory()
    {
        Play();
        Run("state 2", 2);
        m_host.Engine("text Continue 0 0 0");
        // Outside play, the pending text is still not drawn after three frames. Returning to state
        // 1 draws it with no new `text` call.
        m_host.Frames(3);
        Assert.Null(Shown("IconText"));
        Run("state 1");
        Assert.Equal("Continue", Shown("IconText"));
    }
}
