/*
 * Plays an intro movie from streaming assets onto the object named Quad and routes its sound
 * through an audio source on the main camera. It advances the boot sequence when the movie ends,
 * or at once when there is no main camera.
 */
using UnityEngine;
using UnityEngine.Video;
using DG.Tweening;

public class StandaloneRenterTexturePlayback : MonoBehaviour
{
	public Texture2D m_unlitTexture;

	VideoPlayer m_videoPlayer;
	AudioSource m_vAudio;

	// Use this for initialization
	void Start()
	{
		Camera _mainCamera = Camera.main;
		GameObject _camObject = _mainCamera ? _mainCamera.gameObject : null;
		if (_camObject)
		{
			// Play Video
			m_videoPlayer = _camObject.AddComponent<VideoPlayer>();
			if (m_videoPlayer)
			{
				// Audio
				m_vAudio = _camObject.AddComponent<AudioSource>();
				m_vAudio.volume = 0.5f;

				m_videoPlayer.playOnAwake = false;
				// Frames are drawn into the quad's material, which shows the unlit texture until
				// video frames arrive.
				m_videoPlayer.renderMode = VideoRenderMode.MaterialOverride;
				m_videoPlayer.waitForFirstFrame = true;
				
				GameObject quad = GameObject.Find("Quad");
				quad.GetComponent<Renderer>().material.shader = Shader.Find("Unlit/Texture");
				quad.GetComponent<Renderer>().material.mainTexture = m_unlitTexture;				
				m_videoPlayer.targetMaterialRenderer = quad.GetComponent<Renderer>();
				
				m_videoPlayer.url = Application.streamingAssetsPath + "/Movies/lorvevik.mp4";
				// loopPointReached fires when the clip finishes, which ends this boot phase.
				m_videoPlayer.loopPointReached += EndReached;
				
				m_videoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;
				m_videoPlayer.EnableAudioTrack(0, true);
				m_videoPlayer.SetTargetAudioSource(0, m_vAudio);				

				m_videoPlayer.Play();
			}
			else
			{
				BootManager.GoNextPhase();
			}
		}
		else
		{
			BootManager.GoNextPhase();
		}
	}

	void EndReached(VideoPlayer vp)
	{
		BootManager.GoNextPhase();
	}
}
