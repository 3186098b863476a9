/*
 * Shows the locked or unlocked marker for one cutscene each time the object is enabled, reading
 * the game singleton's unlock flag at index m_cutsceneId, and makes the attached Button clickable
 * only when unlocked. Play starts that cutscene's preview.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckCutsceneLock : MonoBehaviour
{
    public GameObject m_lock;
    public GameObject m_unlock;
    public int m_cutsceneId;

    private void OnEnable()
    {
        bool unlock=Singleton<Flashback1992Game>.Instance.m_cutsceneUnlocked[m_cutsceneId];
        m_lock.SetActive(!unlock);
        m_unlock.SetActive(unlock);
        Button button=GetComponent<Button>();
        if (button)
        {
            button.interactable = unlock;
        }
    }

    public void Play() {
        Singleton<Flashback1992Game>.Instance.startPreviewCutsene(m_cutsceneId);
    }
}
