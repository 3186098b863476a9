/*
 * Mirrors the game singleton's cloud-save flag on the attached Toggle every frame, so the game
 * flag, not the toggle, decides what is shown. A click asks the game to switch the setting. The
 * clickTime comparison ignores a second delivery of the same click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CloudUISelect : MonoBehaviour, IPointerClickHandler
{
    Toggle m_toggle;
    float m_clickTime;

    void Awake()
    {
        if(m_toggle == null)
        {
            m_toggle = GetComponent<Toggle>();
        }
    }

    void Update()
    {
        if(m_toggle)
        {
            m_toggle.isOn = Singleton<Flashback1992Game>.Instance.m_cloudSaveGame;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if(eventData.clickTime != m_clickTime)
        {
            Debug.Log("Pointer Clicked");
            Singleton<Flashback1992Game>.Instance.SetupToggleCloud();
            m_clickTime = eventData.clickTime;
        }
    }
}
