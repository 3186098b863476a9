// Replacement for the Master Audio package: the PlaylistController that plays named playlists of
// clips, only the members the game's scripts call. There is no audio device: a song is one logged
// line and plays until the playlist stops or moves on.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    /// <summary>A playlist as the scene declares it: a name and its clip names, in order.</summary>
    [Serializable]
    public class Playlist
    {
        public string m_name;
        public List<string> m_songs = new List<string>();
    }

    /// <summary>
    /// Plays one playlist at a time, song after song on request. Each song started logs
    /// "PlaylistController: play SONG" and raises SongChanged with the clip name. Songs have no
    /// length here: one plays until the next is asked for or the playlist stops.
    /// </summary>
    public class PlaylistController : MonoBehaviour
    {
        /// <summary>The playlists this controller can play (the host fills them when it builds the scene).</summary>
        public List<Playlist> m_playlists = new List<Playlist>();

        /// <summary>Raised with the clip name each time a song starts.</summary>
        public event Action<string> SongChanged;

        private Playlist m_current;
        private int m_songIndex = -1;
        private string m_currentSong;

        /// <summary>The playlist playing, or null.</summary>
        public string CurrentPlaylistName { get { return m_currentSong != null ? m_current.m_name : null; } }

        /// <summary>The clip playing, or null when stopped.</summary>
        public string CurrentSongName { get { return m_currentSong; } }

        public bool IsPlaying { get { return m_currentSong != null; } }

        /// <summary>Plays a playlist from its first song.</summary>
        public void StartPlaylist(string playlistName)
        {
            Playlist playlist = m_playlists.Find(p => p.m_name == playlistName);
            if (playlist == null)
            {
                Debug.LogWarning("PlaylistController: no playlist " + playlistName);
                return;
            }
            m_current = playlist;
            PlaySong(0);
        }

        /// <summary>Plays the next song of the playlist (after the last, the first again).</summary>
        public void PlayNextSong()
        {
            if (m_current == null)
            {
                // Nothing started yet: the first playlist declared.
                if (m_playlists.Count == 0)
                {
                    Debug.LogWarning("PlaylistController: no playlist");
                    return;
                }
                m_current = m_playlists[0];
                PlaySong(0);
                return;
            }
            PlaySong(m_songIndex + 1);
        }

        /// <summary>Plays the current playlist again from its first song.</summary>
        public void RestartPlaylist()
        {
            if (m_current == null)
            {
                PlayNextSong();
                return;
            }
            PlaySong(0);
        }

        /// <summary>Stops the song (fading out or not is the same without sound).</summary>
        public void StopPlaylist(bool fadeOut)
        {
            if (m_currentSong == null)
            {
                return;
            }
            Debug.Log("PlaylistController: stop " + m_currentSong);
            m_currentSong = null;
        }

        /// <summary>A disabled controller is silent, as an audio source would be.</summary>
        private void OnDisable()
        {
            StopPlaylist(false);
        }

        private void PlaySong(int index)
        {
            if (m_current.m_songs.Count == 0)
            {
                Debug.LogWarning("PlaylistController: playlist " + m_current.m_name + " is empty");
                return;
            }
            m_songIndex = index % m_current.m_songs.Count;
            m_currentSong = m_current.m_songs[m_songIndex];
            Debug.Log("PlaylistController: play " + m_currentSong);
            SongChanged?.Invoke(m_currentSong);
        }
    }
}
