// Stands in for Unity's VideoPlayer: no decoder, playback is simulated time ending in loopPointReached.
using System;
using System.IO;

namespace UnityEngine.Video
{
    public enum VideoRenderMode
    {
        MaterialOverride = 3,
    }

    public enum VideoAudioOutputMode
    {
        AudioSource = 1,
        Direct = 2,
    }

    /// <summary>
    /// Play() on a url whose file is missing plays nothing and, MissingFileDelay seconds of
    /// Time.time later, raises loopPointReached (so what waits for the end goes on). A url whose
    /// file exists is prepared, starts at the next frame, and plays for SimulatedLength seconds of
    /// Time.time, then raises loopPointReached and stops. Nothing is drawn. The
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
        State m_state = State.Idle;
        float m_startTime;

        public event EventHandler loopPointReached;

        public bool playOnAwake { get; set; } = true;
        public bool waitForFirstFrame { get; set; } = true;
        public VideoRenderMode renderMode { get; set; } = VideoRenderMode.MaterialOverride;
        public Renderer targetMaterialRenderer { get; set; }
        public VideoAudioOutputMode audioOutputMode { get; set; } = VideoAudioOutputMode.Direct;

        public string url
        {
            get { return m_url; }
            set { m_url = value ?? string.Empty; }
        }

        public void EnableAudioTrack(ushort trackIndex, bool enabled)
        {
        }

        public void SetTargetAudioSource(ushort trackIndex, AudioSource source)
        {
        }

        /// <summary>The file the url names ("file://" taken off), or null when there is no url.</summary>
        string FilePath()
        {
            if (string.IsNullOrEmpty(m_url))
            {
                return null;
            }
            return m_url.StartsWith("file://", StringComparison.Ordinal) ? m_url.Substring(7) : m_url;
        }

        void Prepare()
        {
            string path = FilePath();
            if (path == null)
            {
                // Nothing to play: no url.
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
            if (m_state == State.Idle)
            {
                Prepare();
            }
            else if (m_state == State.Prepared)
            {
                StartPlaying();
            }
        }

        void StartPlaying()
        {
            m_state = State.Playing;
            m_startTime = Time.time;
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
            m_state = State.Idle;
        }

        void Update()
        {
            switch (m_state)
            {
                case State.Missing:
                    if (Time.time - m_startTime >= MissingFileDelay)
                    {
                        m_state = State.Idle;
                        loopPointReached?.Invoke(this);
                    }
                    break;
                case State.Preparing:
                    StartPlaying();
                    break;
                case State.Playing:
                    if (Time.time - m_startTime >= SimulatedLength)
                    {
                        // Played to the end: a later Play() starts from the beginning.
                        m_state = State.Prepared;
                        loopPointReached?.Invoke(this);
                    }
                    break;
            }
        }
    }
}
