// Stands in for Unity's Sprite: a rectangle of a texture with a pivot.

namespace UnityEngine
{
    public class Sprite : Object
    {
        Texture2D m_texture;
        Rect m_rect;
        Vector2 m_pivot;

        Sprite()
        {
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite sprite = new Sprite();
            sprite.m_texture = texture;
            sprite.m_rect = rect;
            // Given normalised, kept in pixels as Sprite.pivot is.
            sprite.m_pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            sprite.name = string.Empty;
            return sprite;
        }

        public Texture2D texture { get { return m_texture; } }
        public Rect rect { get { return m_rect; } }
        public Vector2 pivot { get { return m_pivot; } }
    }
}
