/*
 * One on-screen cutscene caption, placed and styled from an integer key and a position. The
 * manager sets Key first, which loads the caption string from the game singleton's m_cineText
 * table into the child TextMeshPro box. It then sets Position, which turns the position into rect
 * offsets. If the singleton has a CineHints asset, its entries for the same key add extra offsets,
 * a colour or centring. m_color and m_life are plain fields that the manager uses for matching and
 * ageing.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;

public class CineTextDisplayItem:MonoBehaviour
{
    Vector2 m_position;
    public int m_color;
    string m_string;
    int m_key;
    public int m_life;
    Localize m_localize;
    TextMeshProUGUI m_textBox;

    
    

    
    public void Start()
    {
        m_localize=GetComponentInChildren<Localize>();
        m_textBox=GetComponentInChildren<TextMeshProUGUI>();
    }

    public int Key
    {
        get
        {
            return m_key;
        }

        set
        {
            m_key = value;
            // An out-of-range key only stores m_key and leaves the previous text in place.
            if(Singleton<Flashback1992Game>.Instance && m_key < Singleton<Flashback1992Game>.Instance.m_cineText.Length)
            {
                m_string = Singleton<Flashback1992Game>.Instance.m_cineText[m_key];
                // A "|" in the source text marks a line break. For example, "A|B" is shown on two
                // lines.
                m_string = m_string.Replace("|", "\n");
                // Key is set right after the object is instantiated, before Start has run, so the
                // text box may still be unresolved here.
                if(m_textBox == null)
                {
                    m_textBox = GetComponentInChildren<TextMeshProUGUI>();
                }
                if(m_textBox)
                {
                    m_textBox.SetText( m_string);
                }
                
            }
        }
    }

    public Vector2 Position
    {
        get
        {
            return m_position;
        }

        set
        {
            m_position = value;
            // Nothing moves until the text box is known, which is why the manager sets Key before
            // Position.
            if (m_textBox)
            {
                m_textBox.alignment = TextAlignmentOptions.TopLeft;
                RectTransform rtMail = m_textBox.GetComponent<RectTransform>();
                if (rtMail)
                {
                    // This maps a 256×140 source grid onto 1920×1080 with a 60/100 margin. For
                    // example, (128, 70) gives newx = 128/256·1920+60 = 1020 and newy =
                    // 70/140·1080+100 = 640.
                    float newx = m_position.x / 256f * 1920f + 60;
                    float newy = m_position.y / 140f * 1080f + 100;
                    Vector2 offsetMin = Vector2.zero;
                    Vector2 offsetMax = Vector2.zero;
                    
                    
                    if (Singleton<Flashback1992Game>.Instance.m_cineHint)
                    {
                        // Each hint array is checked against the key on its own. A shorter array
                        // leaves that setting at its default: zero offset, left alignment, or the
                        // prefab's colour.
                        if (m_key < Singleton<Flashback1992Game>.Instance.m_cineHint.m_autoOffset.Length)
                        {
                            bool autoOffset = Singleton<Flashback1992Game>.Instance.m_cineHint.m_autoOffset[m_key];
                            // With auto offset, the left edge goes to 0 and the text is
                            // top-centred, so the x coordinate is ignored.
                            if(autoOffset)
                            {
                                newx = 0;
                                m_textBox.alignment = TextAlignmentOptions.Top;
                            }
                        }

                        if (m_key < Singleton<Flashback1992Game>.Instance.m_cineHint.m_OffsetMax.Length)
                        {
                            offsetMax = Singleton<Flashback1992Game>.Instance.m_cineHint.m_OffsetMax[m_key];
                        }

                        if (m_key < Singleton<Flashback1992Game>.Instance.m_cineHint.m_OffsetMin.Length)
                        {
                            offsetMin = Singleton<Flashback1992Game>.Instance.m_cineHint.m_OffsetMin[m_key];
                        }

                        if (m_key < Singleton<Flashback1992Game>.Instance.m_cineHint.m_color.Length)
                        {
                            m_textBox.color = Singleton<Flashback1992Game>.Instance.m_cineHint.m_color[m_key];
                        }

                        // The bottom offset works out to -1080 whatever newy is. Only the left
                        // edge (newx) and the top edge (-newy) follow the position, and then the
                        // hint offsets are added.
                        rtMail.offsetMin = new Vector2(newx, -newy - (1080 - newy)) + offsetMin;
                        rtMail.offsetMax = new Vector2(1920, -newy) + offsetMax;
                    }
                    else
                    {
                        rtMail.offsetMin = new Vector2(newx, -newy - (1080 - newy));
                        rtMail.offsetMax = new Vector2(1920, -newy);
                    }
                }
                
            }
        }
    }
}
