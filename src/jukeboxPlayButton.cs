/*
 * Drives a jukebox playlist from a button whose sprite shows forward while playing and play when
 * stopped. startPlaylist goes through the game singleton, while Play, restartPlaylist and stop
 * call the PlaylistController directly. Each call sets the sprite and m_isplaying together.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;

public class jukeboxPlayButton : MonoBehaviour {
	public PlaylistController  m_playlist;
	public Image               m_buttonImage;
	public Sprite              m_playSprite;
	public Sprite              m_forwardSprite;

	bool                       m_isplaying;
	
	public void startPlaylist() {
		Singleton<Flashback1992Game>.Instance.startPlaylist();
		m_isplaying = true;
		m_buttonImage.sprite = m_forwardSprite;
	}

    public void Play()
	{
        m_playlist.PlayNextSong();
        m_isplaying = true;
        m_buttonImage.sprite = m_forwardSprite;
    }

    public void restartPlaylist()
	{
		m_playlist.RestartPlaylist();
		m_isplaying = true;
		m_buttonImage.sprite = m_forwardSprite;
	}

	public void stop() {
		m_playlist.StopPlaylist(false);
		m_isplaying = false;
		m_buttonImage.sprite = m_playSprite;
    }
}
