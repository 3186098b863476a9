// The cutscene gallery and the image gallery. ExtrasTest is the base of the tests of the galleries,
// street art, tutorials and modern touch: a settings panel opened, lookups.
using System;
using System.Collections.Generic;
using DoozyUI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Opens the settings panels and checks the cutscene gallery and the image gallery. Cutscene slots
/// unlock from the cutscenes seen and play their own cutscene. Gallery pictures unlock by spending
/// a credit, are centred and scrolled with the stick, and open a preview. ExtrasTest gives the
/// shared Open and Get helpers, and GalleryTests adds lookups that also check each slot's lock
/// pictures.
/// </summary>
public abstract class ExtrasTest : GameTest
{
    /// <summary>Opens the settings from the main menu, then the panel of that button.</summary>
    protected void Open(string button)
    {
        m_host.Click("Button_Settings");
        m_host.Frames(1);
        m_host.Click(button);
        m_host.Frames(1);
    }

    protected static T Get<T>(string path) where T : Component
    {
        GameObject go = GameObject.Find(path);
        // Null when no object has that path.
        return go != null ? go.GetComponent<T>() : null;
    }
}

public class GalleryTests : ExtrasTest
{
    static bool Unlocked(int slot)
    {
        Button button = Get<Button>("Button_Cutscene" + slot);
        // A slot is consistent only if its Unlock picture shows exactly when the button is
        // interactable and its Lock picture exactly when it is not.
        Assert.Equal(button.interactable, button.transform.Find("Unlock").gameObject.activeSelf);
        Assert.NotEqual(button.interactable, button.transform.Find("Lock").gameObject.activeSelf);
        return button.interactable;
    }

    void SeeCutscene(int id)
    {
        m_host.Engine("cutscene " + id);
        // Frames run while the engine is in state 4, up to 120, so a cutscene that does not end
        // cannot hang the test.
        for (int i = 0; i < 120 && EngineInt("state") == 4; i++)
        {
            m_host.Frames(1);
        }
    }

    [Fact]
    public void SeenCutsceneUnlocksItsSlotWhichThenPlaysIt()
    {
        Boot();
        SeeCutscene(17);
        // Cutscene 17 sets Cutscene_2, and slot 2 unlocks with it; slot 0 is already open.
        Assert.True(Options.GetKey<bool>("Cutscene_2"));
        Open("Button_Cutscenes");
        Assert.True(Unlocked(0));
        Assert.False(Unlocked(1));
        Assert.True(Unlocked(2));

        m_host.Click("Button_Cutscene1");
        m_host.Frames(1);
        // Clicking a locked slot puts the engine in state 8; slot 0 plays cutscene 13.
        Assert.Equal(8, EngineInt("state"));
        m_host.Click("Button_Cutscene0");
        m_host.Frames(1);
        Assert.Equal(4, EngineInt("state"));
        Assert.Equal(13, EngineInt("cutscene"));
    }

    [Fact]
    public void OtherCutscenesUnlockNothingLocksFollowEachShowAndCutscenePlayerPreviewsOnce()
    {
        Boot();
        SeeCutscene(99);
        Open("Button_Cutscenes");
        for (int slot = 1; slot < Scenes.CutsceneSlots; slot++)
        {
            Assert.False(Unlocked(slot));
        }
        UIManager.HideUiElement("Options_Cutscenes");
        // This cutscene is seen while the panel is hidden, and its unlock shows once the panel is
        // shown again, so the locks are read at each show.
        SeeCutscene(14);
        UIManager.ShowUiElement("Options_Cutscenes");
        Assert.True(Unlocked(3));

        CutscenePlayer player = Game.GetComponent<CutscenePlayer>();
        player.m_cutsceneId = 52;
        player.m_play = true;
        // The player's cutscene starts between the second and fifth frame after m_play is set, and
        // m_play is cleared once it has.
        m_host.Frames(2);
        Assert.NotEqual(52, EngineInt("cutscene"));
        m_host.Frames(3);
        Assert.Equal(52, EngineInt("cutscene"));
        Assert.False(player.m_play);
        Assert.Empty(m_errors);
    }

    bl_GalleryManager OpenGallery(int credits)
    {
        Options.SetKey("Gallery_Credits", credits);
        Open("Button_Gallery");
        // Credits are set before the panel opens; twenty frames let the items lay out and centre.
        m_host.Frames(20);
        return UnityEngine.Object.FindObjectOfType<bl_GalleryManager>();
    }

    static string Icon(string item)
    {
        return Get<Image>(item + "/Icon").sprite.name;
    }

    void Scroll(float axis, int frames)
    {
        m_host.Press("Horizontal", axis);
        m_host.Frames(frames);
        m_host.Release("Horizontal");
        m_host.Frames(1);
    }

    [Fact]
    public void GalleryCentresTheMiddleItemAndUnlockSpendsACreditThenPreviews()
    {
        Boot();
        bl_GalleryManager gallery = OpenGallery(2);
        Assert.Equal(new[] { "Gallery_Poster", "Gallery_Mural", "Gallery_Sketch" }, Children(gallery.GalleryPanel));
        Assert.Equal("Gallery_Mural", gallery.m_selectedItem.name);
        Assert.Equal("Locked", Icon("Gallery_Mural"));
        Assert.Equal("2", gallery.m_textCredits.text);

        m_host.Click("Button_Zoom");
        m_host.Frames(1);
        m_host.Click("Button_Zoom");
        // After the two zooms, one credit is spent, the mural is unlocked and the preview shows
        // it.
        m_host.Frames(25);
        Assert.Equal(1, Options.GetKey<int>("Gallery_Credits"));
        Assert.True(Options.GetKey<bool>("Gallery_Mural"));
        Assert.Equal(new List<string> { "Options_GalleryPreview" }, UIManager.GetVisibleUIElementElementNames().FindAll(n => n.StartsWith("Options")));
        Assert.Equal("Mural", Get<Text>("Options_GalleryPreview/Name").text);
        Assert.Equal("Mural", gallery.m_FullIcon.sprite.name);
        // Closing the preview brings the gallery back, with the mural's own icon.
        gallery.ClosetFullWindow();
        Assert.Equal(new List<string> { "Options_Gallery" }, UIManager.GetVisibleUIElementElementNames().FindAll(n => n.StartsWith("Options")));
        Assert.Equal("Mural", Icon("Gallery_Mural"));
    }

    [Fact]
    public void StickScrollIsClampedAndZoomNeedsAnUnlockOrACredit()
    {
        Boot();
        // Stored before the gallery was ever shown, as the options load at start.
        Options.SetKey("Gallery_Sketch", true);
        bl_GalleryManager gallery = OpenGallery(0);
        Assert.Equal("Sketch", Icon("Gallery_Sketch"));

        // Sixty frames to the right clamp the offset at 1, on the last item, Sketch, whose zoom
        // works with no credit because it is unlocked.
        Scroll(1f, 60);
        Assert.Equal(1f, gallery.m_horizontalOffset);
        Assert.Equal("Gallery_Sketch", gallery.m_selectedItem.name);
        Assert.True(gallery.m_zoomButton.interactable);
        m_host.Click("Button_Zoom");
        m_host.Frames(2);
        Assert.Equal("Sketch", gallery.m_TextName.text);
        Assert.Equal(0, Options.GetKey<int>("Gallery_Credits"));

        m_host.Click("Button_GalleryPreviewBack");
        m_host.Frames(1);
        // Ninety frames to the left clamp the offset at 0, on Poster, which is locked with no
        // credit, so zoom is off; scrolling leaves three items.
        Scroll(-1f, 90);
        Assert.Equal(0f, gallery.m_horizontalOffset);
        Assert.Equal("Gallery_Poster", gallery.m_selectedItem.name);
        Assert.False(gallery.m_zoomButton.interactable);
        Assert.Equal("Pick a picture", gallery.m_infoText.text);
        Assert.Equal(3, gallery.GalleryPanel.childCount);
    }

    static string[] Children(Transform parent)
    {
        List<string> names = new List<string>();
        foreach (Transform child in parent)
        {
            names.Add(child.name);
        }
        return names.ToArray();
    }
}
