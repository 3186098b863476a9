// Stands in for Unity's audio: AudioClip, AudioSource and AudioListener, with no audio device.

namespace UnityEngine
{
    public class AudioClip : Object
    {
        float m_length;

        AudioClip()
        {
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.m_length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
            return clip;
        }

        /// <summary>Seconds.</summary>
        public float length { get { return m_length; } }
    }

    /// <summary>
    /// Plays nothing: Play marks it playing from Time.time; a clip that is not looped ends after
    /// its length (its Update, run by the player loop, sees to it); Stop ends it.
    /// </summary>
    public class AudioSource : Behaviour
    {
        AudioClip m_clip;
        float m_volume = 1f;
        bool m_playing;
        float m_startTime;

        public AudioClip clip { get { return m_clip; } set { m_clip = value; } }
        public float volume { get { return m_volume; } set { m_volume = Mathf.Clamp01(value); } }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool isPlaying { get { return m_playing; } }

        public void Play()
        {
            m_playing = true;
            m_startTime = Time.time;
        }

        public void Stop()
        {
            m_playing = false;
        }

        void Update()
        {
            if (m_playing && !loop && m_clip != null && Time.time - m_startTime >= m_clip.length)
            {
                m_playing = false;
            }
        }
    }

    public class AudioListener : Behaviour
    {
        static float s_volume = 1f;

        static AudioListener()
        {
            PlayerLoop.OnReset += () => s_volume = 1f;
        }

        /// <summary>The global volume, 0..1.</summary>
        public static float volume { get { return s_volume; } set { s_volume = value; } }
    }
}
