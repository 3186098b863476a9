using UnityEngine;

/// <summary>
/// Defines the <see cref="StreetArtObject" />.
/// </summary>
public class StreetArtObject : MonoBehaviour
{
    /// <summary>
    /// Defines the m_standParticle.
    /// </summary>
    public ParticleSystem m_standParticle;
    /// <summary>
    /// Defines the m_stopParticle.
    /// </summary>
    public ParticleSystem m_stopParticle;

    /// <summary>
    /// The stop.
    /// </summary>
    public void stop()
    {
        // Both particle references must be assigned, or this throws.
        m_standParticle.Stop();
        m_stopParticle.Play();
    }
}
