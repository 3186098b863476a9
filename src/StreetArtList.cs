using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Defines the <see cref="StreetArtList" />.
/// </summary>
[CreateAssetMenu(fileName = "StreetArtList", menuName = "Flashback/StreerArtList", order = 1)]
public class StreetArtList : ScriptableObject
{
    /// <summary>
    /// Defines the m_list.
    /// </summary>
    public List<StreetArtItem> m_list;
}
