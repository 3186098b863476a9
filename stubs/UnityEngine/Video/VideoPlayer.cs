// Stands in for Unity's VideoPlayer: no decoder, playback is simulated time ending in loopPointReached.
using System;
using System.IO;

namespace UnityEngine.Video
{
    public enum VideoSource
    {
        VideoClip = 0,
        Url = 1,
    }

    public enum VideoRenderMode
    {
        CameraFarPlane = 0,
        CameraNearPlane = 1,
        RenderTexture = 2,
        MaterialOverride = 3,
        APIOnly = 4,
    }

    public enum VideoAudioOutputMode
    {
        None = 0,
        AudioSource = 1,
        Direct = 2,
        APIOnly = 3,
    }

    /// <summary>
    /// Play() on a url whose file is missing plays nothing and, MissingFileDelay seconds of
    /// Time.time later, raises loopPointReached (so what waits for the end goes on). A url whose
    /// file exists is prepared, started, and plays for SimulatedLength seconds of Time.time, then
    /// raises loopPointReached and stops. Nothing is drawn. The
    /// player's Update, run by the player loop, moves it on.
    /// </summary>
    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        public const float MissingFileDelay = 0.5f;
        public const float SimulatedLength = 3f;

        enum State
        {
            Idle,
            Preparing,
            Prepared,
            Playing,
            Missing,
        }

        string m_url = string.Empty;
        VideoSource m_source = VideoSource.VideoClip;
        State m_state = State.Idle;
        bool m_playRequested;
        float m_startTime;
        float m_position;

        public event EventHandler loopPointReached;
        public event EventHandler prepareCompleted;
        public event EventHandler started;

        public bool playOnAwake { get; set; } = true;
        public bool waitForFirstFrame { get; set; } = true;
        public VideoRenderMode renderMode { get; set; } = VideoRenderMode.MaterialOverride;
        public Renderer targetMaterialRenderer { get; set; }
        public RenderTexture targetTexture { get; set; }
        public Camera targetCamera { get; set; }
        public VideoAudioOutputMode audioOutputMode { get; set; } = VideoAudioOutputMode.Direct;

        public VideoSource source { get { return m_source; } set { m_source = value; } }

        /// <summary>Setting a url makes the url the source, as Unity does.</summary>
        public string url
        {
            get { return m_url; }
            set
            {
                m_url = value ?? string.Empty;
                m_source = VideoSource.Url;
            }
        }

        public bool isPlaying { get { return m_state == State.Playing; } }
        public bool isPrepared { get { return m_state == State.Prepared || m_state == State.Playing; } }

        public void EnableAudioTrack(ushort trackIndex, bool enabled)
        {
        }

        public void SetTargetAudioSource(ushort trackIndex, AudioSource source)
        {
        }

        /// <summary>The file the url names ("file://" taken off), or null when there is no url.</summary>
        string FilePath()
        {
            if (m_source != VideoSource.Url || string.IsNullOrEmpty(m_url))
            {
                return null;
            }
            return m_url.StartsWith("file://", StringComparison.Ordinal) ? m_url.Substring(7) : m_url;
        }

        public void Prepare()
        {
            if (m_state != State.Idle)
            {
                return;
            }
            string path = FilePath();
            if (path == null)
            {
                return;
            }
            if (!File.Exists(path))
            {
                Debug.LogWarning("VideoPlayer cannot play url: " + m_url + " (file not found)");
                m_state = State.Missing;
                m_startTime = Time.time;
                return;
            }
            m_state = State.Preparing;
        }

        public void Play()
        {
            if (m_state == State.Playing)
            {
                return;
            }
            m_playRequested = true;
            if (m_state == State.Idle)
            {
                Prepare();
                if (m_state == State.Idle)
                {
                    // Nothing to play: no url.
                    m_playRequested = false;
                }
            }
            else if (m_state == State.Prepared)
            {
                StartPlaying();
            }
        }

        public void Stop()
        {
            m_state = State.Idle;
            m_playRequested = false;
            m_position = 0f;
        }

        void StartPlaying()
        {
            m_state = State.Playing;
            m_startTime = Time.time - m_position;
            started?.Invoke(this);
        }

        void OnEnable()
        {
            if (playOnAwake && m_state == State.Idle)
            {
                Play();
            }
        }

        void OnDisable()
        {
            Stop();
        }

        void Update()
        {
            switch (m_state)
            {
                case State.Missing:
                    if (m_playRequested && Time.time - m_startTime >= MissingFileDelay)
                    {
                        m_state = State.Idle;
                        m_playRequested = false;
                        loopPointReached?.Invoke(this);
                    }
                    break;
                case State.Preparing:
                    m_state = State.Prepared;
                    prepareCompleted?.Invoke(this);
                    if (m_playRequested && m_state == State.Prepared)
                    {
                        StartPlaying();
                    }
                    break;
                case State.Playing:
                    m_position = Time.time - m_startTime;
                    if (m_position >= SimulatedLength)
                    {
                        // Played to the end: a later Play() starts from the beginning.
                        m_state = State.Prepared;
                        m_playRequested = false;
                        m_position = 0f;
                        loopPointReached?.Invoke(this);
                    }
                    break;
            }
        }
    }
}
