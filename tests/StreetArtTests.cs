// Street art, the items of the player's room on the grid, caught for gallery credits.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Xunit;

public class StreetArtTests : ExtrasTest
{
    /// <summary>
    /// Returns the names of the manager's children in hierarchy order, which is the list of items
    /// currently placed.
    /// </summary>
    static List<string> Items()
    {
        List<string> names = new List<string>();
        foreach (Transform child in StreetArtManager.Instance.transform)
        {
            names.Add(child.name);
        }
        return names;
    }

    /// <summary>
    /// Finds an item by its child name. Names join the same coordinates that the player command
    /// takes, plus a trailing number.
    /// </summary>
    static StreetArtObject Item(string name)
    {
        return StreetArtManager.Instance.transform.Find(name).GetComponent<StreetArtObject>();
    }

    void MoveTo(string place)
    {
        // Two frames let the engine move the player and let the manager react before anything is
        // checked.
        m_host.Engine("player " + place);
        m_host.Frames(2);
    }

    static int Credits
    {
        get { return Options.GetKey<int>("Gallery_Credits"); }
    }

    [Fact]
    public void ReachingStreetArtStopsItAddsACreditAndShowsThenHidesThePanel()
    {
        Play();
        Assert.Equal(new List<string> { "120_142_1_0", "200_142_1_0" }, Items());
        StreetArtObject art = Item("120_142_1_0");
        // Each item sits offset by -0.0625 on x and y from its parent.
        Assert.Equal(new Vector3(-0.0625f, -0.0625f, 0f), art.transform.localPosition);
        Assert.True(art.m_standParticle.isPlaying);

        // Standing on the exact cell stops the idle particle, starts the stop particle and adds
        // one gallery credit.
        MoveTo("120 142 1");
        Assert.False(art.m_standParticle.isPlaying);
        Assert.True(art.m_stopParticle.isPlaying);
        Assert.Equal(1, Credits);
        Assert.Equal("Points: 1", Get<TextMeshProUGUI>("Panel_StreetArtPoint/Points").text);
        // The points panel is gone 95 frames later.
        m_host.Frames(95);
        Assert.Null(GameObject.Find("Panel_StreetArtPoint"));
    }

    [Fact]
    public void OnlyTheExactPlaceCountsOnceRoomsSwapTheirItemsAndCaughtOnesComeBack()
    {
        Play();
        // A shorter reset time lets caught items come back within the test.
        StreetArtManager.Instance.m_resetTime = 10f;
        // A cell one step off does not count.
        MoveTo("121 142 1");
        Assert.Equal(0, Credits);
        MoveTo("120 142 1");
        MoveTo("122 142 1");
        // Returning to an item already caught does not pay a second credit.
        MoveTo("120 142 1");
        Assert.Equal(1, Credits);

        // Entering room 2 replaces the items with that room's own, and the extra frame lets the
        // swap finish.
        MoveTo("16 142 2");
        m_host.Frames(1);
        Assert.Equal(new List<string> { "96_142_2_0" }, Items());
        MoveTo("96 142 2");
        Assert.Equal(2, Credits);
        MoveTo("16 142 1");
        m_host.Frames(1);
        // Back in room 1, the caught item is missing and only the other one is placed.
        Assert.Equal(new List<string> { "200_142_1_0" }, Items());

        // After 300 frames, a trip out of the room and back places the caught item again.
        m_host.Frames(300);
        MoveTo("16 142 2");
        MoveTo("16 142 1");
        m_host.Frames(1);
        Assert.Equal(new List<string> { "120_142_1_0", "200_142_1_0" }, Items());

        MoveTo("200 142 1");
        MoveTo("16 142 1");
        // reset() clears every placed item and the panel but keeps the credits already earned.
        StreetArtManager.Instance.reset();
        m_host.Frames(1);
        Assert.Empty(Items());
        Assert.Null(GameObject.Find("Panel_StreetArtPoint"));
        Assert.Equal(3, Credits);
        Assert.Empty(m_errors);
    }
}
