// Replacement for the old-TV effects package: the screen effect (noise, chromatic aberration, a
// rolling static band) with the fields the game sets. Nothing is drawn here (no GPU).
using UnityEngine;

public class OLDTVScreen : MonoBehaviour
{
    public float chromaticAberrationMagnetude;
    public float noiseMagnetude;
    public float staticMagnetude;
    public float staticVertical;
}
