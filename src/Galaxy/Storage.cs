using UnityEngine;

namespace Galaxy
{
    /// <summary>
    /// Galaxy cloud storage feature. GalaxyManager adds it when the signed-in user is logged on;
    /// the game keeps its saves through PlatformSave, so nothing here is called.
    /// </summary>
    public class Storage : MonoBehaviour
    {
    }
}
