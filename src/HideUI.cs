/*
 * doHide deactivates the configured object and does nothing when none is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class HideUI : MonoBehaviour
{
    public GameObject m_HuiToHide;

    public void doHide()
    {
          if(m_HuiToHide)
          {
            m_HuiToHide.SetActive(false);
          }
    }

}
