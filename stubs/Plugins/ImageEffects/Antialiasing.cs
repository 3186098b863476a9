// Replacement for the Standard Assets image effects package: the antialiasing effect the options
// switch on and off. Nothing is drawn here (no GPU).
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Antialiasing : MonoBehaviour
    {
    }
}
