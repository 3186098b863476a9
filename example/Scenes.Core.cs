// The Flashback scene's part for the core jobs (engine, cutscene texts): what the cutscene hints
// asset holds beyond its colours.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>Cutscene text 5 is centred, text 6 is moved by its offsets, text 9 clears the texts shown before it.</summary>
    static void BuildCore(Flashback1992Game game)
    {
        game.m_cineHint.m_autoOffset[5] = true;
        game.m_cineHint.m_OffsetMin[6] = new Vector2(10f, 20f);
        game.m_cineHint.m_OffsetMax[6] = new Vector2(-10f, -20f);
        game.m_cineHint.m_clearPrevious[9] = true;
    }
}
