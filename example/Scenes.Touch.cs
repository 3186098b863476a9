// Stands in for the game's scene file, its modern touch parts: the touch hints beside the
// touch grid, and the touch HUD whose modern half holds an icon taken from the engine.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void BuildTouch(Flashback1992Game game, Transform ui)
    {
        CollisionGrid grid = game.m_TouchGridInput.GetComponent<CollisionGrid>();
        TouchTutorialManager hints = Ui<TouchTutorialManager>("TouchHints", ui);
        hints.m_touchManager = grid;
        grid.m_tutorialManager = hints;
        hints.m_touchItems = new List<TouchTutorialItem>
        {
            MakeTouchHint("Move", TouchTutorialCondition.Move, hints.transform, ""),
            MakeTouchHint("ClimbUp", TouchTutorialCondition.ClimbUp, hints.transform, "Move"),
            MakeTouchHint("Use", TouchTutorialCondition.Use, hints.transform, "")
        };

        ModernTouchSelector hud = Ui<ModernTouchSelector>("TouchHud", ui);
        hud.m_classicTouchInterface = Ui("ClassicTouchHud", hud.transform, typeof(Image));
        hud.m_modernTouchInterface = Ui("ModernTouchHud", hud.transform);
        IconTouch icon = Ui<IconTouch>("InventoryIcon", hud.m_modernTouchInterface.transform, typeof(Image));
        icon.m_action = "Inventory";
        icon.m_iconId = 5;
    }

    /// <summary>A hint: its object (hidden, with the text of its term), the action that validates it.</summary>
    static TouchTutorialItem MakeTouchHint(string name, TouchTutorialCondition condition, Transform parent, string skipIfPrevious)
    {
        GameObject hint = Ui("Hint_" + name, parent);
        string term = "TOUCH_" + name.ToUpperInvariant();
        MakeText("Text", hint.transform, term);
        hint.SetActive(false);
        return new TouchTutorialItem
        {
            m_name = name,
            m_tutorialObject = hint,
            m_tutorialTouchCondition = condition,
            m_infoString = term,
            m_skipIfPrevious = skipIfPrevious
        };
    }
}
