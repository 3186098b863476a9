#if DEVELOPMENT_BUILD
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using DG.Tweening;
using HardwareVideo;
using UnityAOT;

public class XboxOneRenderTexturePlayback : MonoBehaviour
{
    Texture2D   m_tex;
    Material    m_videoMaterial;

    bool m_isPlaying;
    bool m_issuePluginEvent = false;

    // When the playback is complete, send this back to us
    bool m_playbackJustFinished;

    static bool m_initialized = false;

    private System.IntPtr videoRenderCallbaclPtr;

    public GameObject   m_quad;
    public string       m_movieFileName = "Movies/lorvevik.mp4";
    public int          m_movieWidth = 1920;
    public int          m_movieHeight = 1080;


    // Use this for initialization
    void Start ()
    {
    }

    IEnumerator BeginPlaybackTimeDelayed(float prePlaybackDelayTime)
    {
        yield return new WaitForSeconds(prePlaybackDelayTime);

        // Add Event
        HardwareVideoPlayer.OnPlaybackFinished += new OnPlaybackFinishDelegate(OnPlaybackFinish);

        // Go
        HardwareVideoPlayer.Play(AudioSettings.dspTime);

        if (GetComponent<AudioSource>())
            GetComponent<AudioSource>().Play();

        if ( m_videoMaterial )
            m_videoMaterial.color = Color.white;

        m_isPlaying = true;
    }

    void OnPlaybackFinish()
    {
        m_playbackJustFinished = true;
    }

    [MonoPInvokeCallback(typeof(OnPlaybackShutdownDelegate))]
    static void OnPlaybackShutdown(int eventId)
    {
        // Clean hardware video resourse
        HardwareVideoPlayer.Destroy();
    }

    // This function is called at the very end of a frame
    IEnumerator CallPluginAtEndOfFrames()
    {
        while (m_issuePluginEvent)
        {
            // Wait until all frame rendering is done
            yield return new WaitForEndOfFrame();

            // Call plugin
            GL.IssuePluginEvent(videoRenderCallbaclPtr, 1337);
        }
    }




    // Update is called once per frame
    void Update ()
    {
    }

    void OnDestroy()
    {
    }

}
#endif // DEVELOPMENT_BUILD
