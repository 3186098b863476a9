// Modern touch, the option, the touch grid (CollisionGrid), the touch hints, the touch HUD
// (ModernTouchSelector) and its engine icon (IconTouch).
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TouchTests : ExtrasTest
{
    /// <summary>
    /// Turns on the modern touch option in settings before choosing a profile, the modern mode and
    /// Normal, so play starts with the touch HUD. The final five frames let the HUD set up.
    /// </summary>
    void ModernPlay()
    {
        Boot();
        m_host.Click("Button_Settings");
        m_host.Frames(1);
        m_host.Set("Option_ModernTouchMode", "on");
        m_host.Click("Button_SettingsBack");
        m_host.Click("Button_Profile1");
        m_host.Click("Button_Modern");
        m_host.Click("Button_Diff_Normal");
        m_host.Frames(5);
    }

    /// <summary>
    /// Moves touch 0 to x at a fixed height, then after one frame returns the engine's keys field,
    /// where "-" means no key is held.
    /// </summary>
    string Drag(float x)
    {
        m_host.Touch(x, 500f, "move", 0);
        m_host.Frames(1);
        return EngineState()["keys"];
    }

    static bool Shown(string hint)
    {
        return GameObject.Find("TouchHints/Hint_" + hint) != null;
    }

    [Fact]
    public void ModernTouchShowsTheRoomGridTurnsTouchesIntoKeysAndTheIconTapSelectsItsItem()
    {
        ModernPlay();
        Assert.False(Game.m_classicTouchInput);
        Assert.Null(GameObject.Find("ClassicTouchHud"));
        Image icon = Get<Image>("ModernTouchHud/InventoryIcon");
        Assert.Same(Game.getIconBuffer(5), icon.sprite.texture);
        byte[] room = Game.GetRoomCollisionBuffer(1);
        Transform grid = Game.m_TouchGridInput.transform;
        // The grid has one child per cell, and each cell is active exactly where the room's
        // collision byte is nonzero. The loop assumes the buffer order matches the child order.
        Assert.Equal(CollisionGrid.kColumns * CollisionGrid.kRows, grid.childCount);
        for (int i = 0; i < room.Length; i++)
        {
            Assert.Equal(room[i] != 0, grid.GetChild(i).gameObject.activeSelf);
        }

        // With the touch going down at x 100, a move to 130 presses nothing, a move to 200 presses
        // key 1, and a move to 300 adds key 5.
        m_host.Touch(100f, 500f, "down", 0);
        m_host.Frames(1);
        Assert.Equal("-", Drag(130f));
        Assert.Equal("1", Drag(200f));
        Assert.Equal("1,5", Drag(300f));
        m_host.Touch(300f, 500f, "up", 0);
        m_host.Frames(1);
        Assert.Equal("-", EngineState()["keys"]);

        m_host.Engine("give KEY");
        m_host.Engine("give BADGE");
        // Setting m_itemId decides which item a tap on the icon selects.
        icon.GetComponent<IconTouch>().m_itemId = 1;
        m_host.Tap("InventoryIcon");
        m_host.Frames(1);
        Assert.Equal(1, EngineInt("selected"));

        // Once a pad is connected, the game switches back to classic touch and brings up its HUD.
        m_host.Pad("00000000-0000-0000-0000-000000000001");
        m_host.Frames(1);
        Assert.True(Game.m_classicTouchInput);
        Assert.NotNull(GameObject.Find("ClassicTouchHud"));
    }

    [Fact]
    public void HintsWaitTheStartDelayHideOnValidationSkipAfterTheirPreviousAndLeaveWithPlay()
    {
        ModernPlay();
        // The walk hint is still hidden after 140 frames and shows by 155, so the start delay ends
        // between the two.
        m_host.Frames(140);
        Assert.False(Shown("Move"));
        m_host.Frames(15);
        Assert.True(Shown("Move"));
        Assert.Equal("Drag on the left to walk", Get<TMPro.TextMeshProUGUI>("Hint_Move/Text").text);
        // Three completed walks do not remove the hint on their own.
        for (int i = 0; i < 3; i++)
        {
            m_host.Touch(100f, 500f, "down", 0);
            m_host.Frames(1);
            Drag(200f);
            m_host.Touch(200f, 500f, "up", 0);
            m_host.Frames(1);
        }
        Assert.True(Shown("Move"));
        // The hint is removed by the animationHasLooped message that follows the walks above.
        m_host.Send("TouchHints", "animationHasLooped", "TouchHints");
        Assert.False(Shown("Move"));

        // Beside a step the player may climb, but the climb hint is skipped after the walk hint.
        m_host.Engine("player 196 142 1");
        m_host.Frames(160);
        Assert.False(Shown("ClimbUp"));
        // Picking up an item raises the use hint at once, ahead of the skipped climb hint.
        m_host.Engine("give KEY");
        m_host.Frames(2);
        Assert.True(Shown("Use"));
        m_host.Frames(155);
        m_host.Send("TouchHints", "animationHasLooped", "TouchHints");
        Assert.False(Shown("Use"));
        // Once the use hint has gone, the climb hint appears after 155 more frames.
        m_host.Frames(155);
        Assert.True(Shown("ClimbUp"));

        // Leaving play through state 8 removes the hint on screen.
        m_host.Engine("state 8");
        m_host.Frames(2);
        Assert.False(Shown("ClimbUp"));
        Assert.Empty(m_errors);
    }
}
