// Replacement for the old-TV effects package: the curved-tube effect the options switch on and
// off. Nothing is drawn here (no GPU).
using UnityEngine;

public class OLDTVTube : MonoBehaviour
{
}
