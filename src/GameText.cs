/*
 * Shows m_uiObject for a short window after each drawText and hides it otherwise. drawText sets
 * the term through Localize when one is present, or else sets the text itself, and moves the
 * deadline to the game's m_fframe + 2. For example, a call at frame 100 keeps the object shown
 * while m_fframe is 100 or 101, and hides it at 102. Start sets the deadline to the current frame,
 * so the object starts hidden.
 */
using UnityEngine;
using I2.Loc;
using TMPro;

public class GameText : MonoBehaviour
{
    public GameObject m_uiObject;
    uint m_passCount;
    TextMeshProUGUI m_text;
    Localize m_localize;

    // Start is called before the first frame update
    void Start()
    {
       m_text = m_uiObject.GetComponentInChildren<TextMeshProUGUI>();
       m_localize = m_text.gameObject.GetComponent<Localize>();
       m_passCount = Singleton<Flashback1992Game>.Instance.m_fframe;
    }

    public void drawText(string key)
    {

        if (m_localize)
        {
            m_localize.SetTerm(key);
        }
        else
        {
            m_text.SetText(key);
        }

        m_passCount = Singleton<Flashback1992Game>.Instance.m_fframe + 2;
    }

    private void LateUpdate()
    {
        
        if(m_passCount > Singleton<Flashback1992Game>.Instance.m_fframe)
        {
            if (!m_uiObject.activeSelf)
            {
                m_uiObject.SetActive(true);
            }
        }
        else
        {
            if (m_uiObject.activeSelf)
            {
                m_uiObject.SetActive(false);
            }   
        }
    }
}
