using UnityEngine;

/// <summary>
/// Defines the <see cref="StreetArtItem" />.
/// </summary>
[System.Serializable]
public class StreetArtItem
{
    /// <summary>
    /// Defines the m_level.
    /// </summary>
    public int m_level;
    /// <summary>
    /// Defines the m_position.
    /// </summary>
    public Vector3 m_position;
    /// <summary>
    /// Defines the m_image.
    /// </summary>
    public Sprite m_image;
    /// <summary>
    /// Defines the m_active.
    /// </summary>
    public bool m_active = true;
    /// <summary>
    /// Defines the m_instanced.
    /// </summary>
    [System.NonSerialized] public GameObject m_instanced;/// <summary>
    /// Defines the m_found.
    /// </summary>
    [System.NonSerialized] public bool m_found;/// <summary>
    /// Defines the m_catchedTime.
    /// </summary>
    [System.NonSerialized] public float m_catchedTime;
}
