using UnityEngine;

/// <summary>
/// Defines <see cref="SteamManager" />.
/// </summary>
[DisallowMultipleComponent]
public class SteamManager : MonoBehaviour
{
}
