// Stands in for Unity's audio: AudioSource and AudioListener, with no audio device.

namespace UnityEngine
{
    /// <summary>Plays nothing: Play marks it playing until Stop.</summary>
    public class AudioSource : Behaviour
    {
        float m_volume = 1f;
        bool m_playing;

        public float volume { get { return m_volume; } set { m_volume = Mathf.Clamp01(value); } }
        public bool isPlaying { get { return m_playing; } }

        public void Play()
        {
            m_playing = true;
        }

        public void Stop()
        {
            m_playing = false;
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
