/*
 * Switches the sibling Image off when this component is disabled and back on when it is enabled,
 * keeping the two in step.
 */
using UnityEngine;
using UnityEngine.UI;

public class HideTransitionner : MonoBehaviour
{
    public void OnDisable()
    {
        Image image = GetComponent<Image>();
        if (image)
        {
            image.enabled = false;
        }
    }



    public void OnEnable()
    {
        Image image = GetComponent<Image>();
        if (image)
        {
            image.enabled = true;
        }
    }
}
