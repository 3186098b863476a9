// Stands in for Unity UI's graphics: Graphic, Image, RawImage and Text hold what they would draw.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        Color m_color = Color.white;

        /// <summary>
        /// Color is only stored here, while Unity's Graphic also marks its vertices dirty so the
        /// new color is redrawn.
        /// </summary>
        public virtual Color color { get { return m_color; } set { m_color = value; } }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        Sprite m_sprite;
        Sprite m_overrideSprite;
        float m_fillAmount = 1f;

        public Sprite sprite { get { return m_sprite; } set { m_sprite = value; } }

        /// <summary>Shown instead of sprite while set; reads back the sprite shown.</summary>
        public Sprite overrideSprite
        {
            get { return m_overrideSprite != null ? m_overrideSprite : m_sprite; }
            set { m_overrideSprite = value; }
        }

        public float fillAmount { get { return m_fillAmount; } set { m_fillAmount = Mathf.Clamp01(value); } }
    }

    public class RawImage : MaskableGraphic
    {
        Texture m_texture;

        public Texture texture { get { return m_texture; } set { m_texture = value; } }
    }

    public class Text : MaskableGraphic
    {
        string m_text = string.Empty;
        int m_fontSize = 14;

        public virtual string text { get { return m_text; } set { m_text = value ?? string.Empty; } }
        public int fontSize { get { return m_fontSize; } set { m_fontSize = value; } }
    }
}
