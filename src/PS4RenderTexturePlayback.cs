#if LORVEVIK_PS4_PLM
using Sony.PS4.Graphics;
using Sony.PS4.Security.PlatformLicense;
#endif
using UnityEngine;
using UnityEngine.Video;

public class PS4RenderTexturePlayback : MonoBehaviour
{
    public string moviePath = "Movies/lorvevik.mp4";

    // Use this for initialization
    void Start ()
    {
#if LORVEVIK_PS4_PLM
        PLM.Initialize(gameObject);
#endif
    }
	
	// Update is called once per frame
	void Update ()
    {

    }


    void CropVideo()
    {

    }


    void OnMovieEvent(int FMVevent)
    {
#if LORVEVIK_PS4_PLM
        MediaPlayerEvent movieEvent = (MediaPlayerEvent)FMVevent;
        switch (movieEvent)
        {
            //Playback Events
            case MediaPlayerEvent.End://Received when video playback reaches the end of the video file.
                break;

            //Buffering Events
            case MediaPlayerEvent.LimitedPlayback: //Received when the limits requested in LoadingFlags were reached when downloading the media file.
                break;
            case MediaPlayerEvent.SeekCompleted://Received when a seek has completed.
                break;
        }

#endif
    }





}
