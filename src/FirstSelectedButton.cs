/*
 * Only holds a reference to a button GameObject and has no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class FirstSelectedButton : MonoBehaviour
{
    public GameObject m_button;
}
