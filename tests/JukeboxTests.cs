// The jukebox of the settings: play, next, restart, stop, the icon and the song's name.
using DarkTonic.MasterAudio;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JukeboxTests : CoreTest
{
    PlaylistController Playlist
    {
        // The game's playlist controller, whose raw song and list names the asserts compare with
        // what the UI shows.
        get { return Game.m_playlistController; }
    }

    string Shown()
    {
        // Joins the shown song name and the play button's sprite name, so a single assert checks
        // both.
        return GameObject.Find("SongName").GetComponent<TextMeshProUGUI>().text + "|" + GameObject.Find("JukeboxPlay").GetComponent<Image>().sprite.name;
    }

    [Fact]
    public void JukeboxPlaysNextRestartsAndStopsWithTheSongNameAndIcon()
    {
        Boot();
        m_host.Click("Button_Settings");
        m_host.Click("JukeboxPlay");
        // The playlist's song name differs from the label: "Flashback 8bit Intro" is shown as "The
        // Running Man". The icon switches to JukeboxForward while a song plays.
        Assert.Equal("Flashback 8bit Intro", Playlist.CurrentSongName);
        Assert.Equal("The Running Man|JukeboxForward", Shown());
        m_host.Click("JukeboxNext");
        Assert.Equal("003-menu-theme", Playlist.CurrentSongName);
        Assert.Equal("Flashback Theme|JukeboxForward", Shown());
        // Stop turns the icon back to JukeboxPlay but leaves the last song's name on the label.
        m_host.Click("JukeboxStop");
        Assert.False(Playlist.IsPlaying);
        Assert.Equal("Flashback Theme|JukeboxPlay", Shown());
        // Restart goes back to the first song of flashback_moderne, whatever song was last played.
        m_host.Click("JukeboxRestart");
        Assert.Equal("flashback_moderne", Playlist.CurrentPlaylistName);
        Assert.Equal("The Running Man|JukeboxForward", Shown());
    }

    [Fact]
    public void ClassicSoundPlaysTheClassicListAndAnUnknownSongShowsItsOwnName()
    {
        Boot();
        // With Sound_Classic set, the jukebox plays flashback_classic. Its first song gets the
        // same label as in the modern list.
        Singleton<OptionsManager>.Instance.SetKey("Sound_Classic", true);
        Playlist.m_playlists[0].m_songs.Add("A demo tape");
        m_host.Click("Button_Settings");
        m_host.Click("JukeboxPlay");
        Assert.Equal("flashback_classic", Playlist.CurrentPlaylistName);
        Assert.Equal("The Running Man|JukeboxForward", Shown());
        m_host.Click("JukeboxNext");
        m_host.Click("JukeboxNext");
        // The song added to the list has no label of its own, so its raw name is shown.
        Assert.Equal("A demo tape|JukeboxForward", Shown());
    }
}
