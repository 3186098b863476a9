/*
 * Shakes the attached object vertically through iTween by _ymax, lasting _time seconds, after
 * _delay seconds.
 */
using UnityEngine;

public class CameraShaker : MonoBehaviour
{

    public CameraShaker()
    {

    }

    public void Shake(float _ymax = 0.7f, float _time = 1.5f, float _delay = 2.0f)
    {
        iTween.ShakePosition(gameObject, iTween.Hash("y", _ymax, "time", _time, "delay", _delay));
    }
}
