// Stands in for Unity's Sprite: a rectangle of a texture.

namespace UnityEngine
{
    public class Sprite : Object
    {
        Texture2D m_texture;
        Rect m_rect;

        Sprite()
        {
        }

        /// <summary>
        /// The pivot argument is ignored in this stub, unlike Unity, which uses it to set the
        /// sprite's pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite sprite = new Sprite();
            sprite.m_texture = texture;
            sprite.m_rect = rect;
            sprite.name = string.Empty;
            return sprite;
        }

        public Texture2D texture { get { return m_texture; } }
        public Rect rect { get { return m_rect; } }
    }
}
