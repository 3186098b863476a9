// Stands in for Unity's ParticleSystem: playing or not, no particles.

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool m_playing;

        /// <summary>As the scene sets it (on by default, as in Unity): the system plays once its object wakes.</summary>
        public bool playOnAwake = true;

        public bool isPlaying { get { return m_playing; } }

        void Awake()
        {
            if (playOnAwake)
            {
                Play();
            }
        }

        public void Play()
        {
            m_playing = true;
        }

        public void Stop()
        {
            m_playing = false;
        }
    }
}
