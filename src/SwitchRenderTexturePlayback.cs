/*
 * Declares a playback component with no fields or behaviour.
 */
using UnityEngine;
using UnityEngine.Video;
using DG.Tweening;

public class SwitchRenderTexturePlayback : MonoBehaviour
{

}
