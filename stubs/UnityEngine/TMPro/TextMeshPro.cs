// Stands in for TextMesh Pro's text components (TMP_Text, TextMeshProUGUI): the text and its layout settings.
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        TopLeft = 257,
        Top = 258,
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        string m_text = string.Empty;
        TextAlignmentOptions m_alignment = TextAlignmentOptions.TopLeft;
        bool m_enableAutoSizing;
        float m_fontSize = 36f;
        float m_fontSizeMin = 18f;
        float m_fontSizeMax = 72f;

        public virtual string text { get { return m_text; } set { m_text = value ?? string.Empty; } }

        public void SetText(string sourceText)
        {
            text = sourceText;
        }

        public TextAlignmentOptions alignment { get { return m_alignment; } set { m_alignment = value; } }
        /// <summary>
        /// Auto-sizing only stores a flag here, while TextMesh Pro would fit fontSize between
        /// fontSizeMin and fontSizeMax during layout.
        /// </summary>
        public bool enableAutoSizing { get { return m_enableAutoSizing; } set { m_enableAutoSizing = value; } }
        public float fontSize { get { return m_fontSize; } set { m_fontSize = value; } }
        public float fontSizeMin { get { return m_fontSizeMin; } set { m_fontSizeMin = value; } }
        public float fontSizeMax { get { return m_fontSizeMax; } set { m_fontSizeMax = value; } }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
