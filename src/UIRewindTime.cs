/*
 * Each frame, shows the game's remaining rewind time as minutes and seconds.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIRewindTime : MonoBehaviour
{
    public Flashback1992Game    m_game;
    public TextMeshProUGUI      m_textWidget;

    private void Start()
    {
        if (m_game == null)
        {
            m_game = FindObjectOfType<Flashback1992Game>();
        }   
    }

    void Update()
    {
        if (m_game && m_textWidget) {
            int frame = m_game.getRewindRemainingFrames();
            // Dividing by 5 counts 5 frames as one second, so 450 frames give 90 s, shown as
            // 01:30.
            float time = ((float)frame / 5f);
            string t = string.Format ("{0:00}:{1:00}", (int)(time/60f), (int)(time%60f));
            m_textWidget.text = t;
        }
    }
}
