using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// End credits. beginCredits builds one line per entry of m_entries under m_content and rolls it
/// upward at speed units per second; the roll ends, and the panel hides, once the last entry has
/// left the top of the view. The component must sit on an object that is active at start, as the
/// game reaches it through getInstance.
/// </summary>
public class Credits : MonoBehaviour
{
    [System.Serializable]
    public class CreditEntry
    {
        public CreditType m_type;
        public string m_text;
        // Right-hand text of a TwoColumns entry.
        public string m_secondText;
        public Sprite m_image;
        // Vertical space the entry takes, an EmptySpace entry included.
        public float m_height = 40f;
    }

    private static Credits s_instance;

    public float speed = 50f;
    public List<CreditEntry> m_entries = new List<CreditEntry>();
    public GameObject m_panel;
    public Transform m_content;
    public float m_viewHeight = 448f;
    public float m_columnOffset = 150f;

    private List<GameObject> m_lines = new List<GameObject>();
    private float m_totalHeight;
    private bool m_rolling;

    public static Credits getInstance()
    {
        if (s_instance == null)
        {
            s_instance = FindObjectOfType<Credits>();
        }
        return s_instance;
    }

    void Awake()
    {
        s_instance = this;
        if (m_panel)
        {
            m_panel.SetActive(false);
        }
    }

    void OnDestroy()
    {
        if (s_instance == this)
        {
            s_instance = null;
        }
    }

    public void beginCredits()
    {
        clearLines();
        // Entries hang downward from the top of m_content, which starts one view below the top.
        float y = 0f;
        for (int i = 0; i < m_entries.Count; i++)
        {
            CreditEntry entry = m_entries[i];
            switch (entry.m_type)
            {
                case CreditType.Title:
                case CreditType.SingleColumn:
                    addText(entry.m_type + "_" + i, entry.m_text, 0f, y);
                    break;
                case CreditType.TwoColumns:
                    addText("Left_" + i, entry.m_text, -m_columnOffset, y);
                    addText("Right_" + i, entry.m_secondText, m_columnOffset, y);
                    break;
                case CreditType.Image:
                    GameObject go = addLine("Image_" + i, 0f, y);
                    go.AddComponent<Image>().sprite = entry.m_image;
                    break;
                case CreditType.EmptySpace:
                    break;
            }
            y -= entry.m_height;
        }
        m_totalHeight = -y;
        m_content.localPosition = new Vector3(0f, -m_viewHeight, 0f);
        if (m_panel)
        {
            m_panel.SetActive(true);
        }
        m_rolling = true;
        Debug.Log("[Credits] rolling " + m_entries.Count + " entries at " + speed);
    }

    public void StopAll()
    {
        m_rolling = false;
        clearLines();
        if (m_panel)
        {
            m_panel.SetActive(false);
        }
    }

    void Update()
    {
        if (!m_rolling)
        {
            return;
        }
        Vector3 position = m_content.localPosition;
        position.y += speed * Time.deltaTime;
        m_content.localPosition = position;
        if (position.y > m_totalHeight)
        {
            StopAll();
        }
    }

    GameObject addLine(string name, float x, float y)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(m_content, false);
        go.transform.localPosition = new Vector3(x, y, 0f);
        m_lines.Add(go);
        return go;
    }

    void addText(string name, string text, float x, float y)
    {
        TextMeshProUGUI textBox = addLine(name, x, y).AddComponent<TextMeshProUGUI>();
        textBox.SetText(text ?? string.Empty);
    }

    void clearLines()
    {
        foreach (GameObject go in m_lines)
        {
            Destroy(go);
        }
        m_lines.Clear();
    }
}
