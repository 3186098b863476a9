/*
 * Asset of per-caption hints, each array read at the cutscene text key's index: rect offsets,
 * colour, centring and clearing of earlier captions.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CineHints", menuName = "Flashback/CineHints", order = 1)]
public class CineHints : ScriptableObject
{
    public Vector2[] m_OffsetMin;
    public Vector2[] m_OffsetMax;
    public Color[] m_color;
    public bool[]  m_autoOffset;
    public bool[] m_clearPrevious;
}
