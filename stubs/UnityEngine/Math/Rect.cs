// Stands in for Unity's Rect: x, y, width, height in floats.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Rect : IEquatable<Rect>
    {
        /// <summary>
        /// Only the four raw values are kept here, while Unity's Rect also offers xMin, xMax,
        /// center, Contains and more.
        /// </summary>
        float m_x;
        float m_y;
        float m_width;
        float m_height;

        public Rect(float x, float y, float width, float height)
        {
            m_x = x;
            m_y = y;
            m_width = width;
            m_height = height;
        }

        public float x { get { return m_x; } set { m_x = value; } }
        public float y { get { return m_y; } set { m_y = value; } }
        public float width { get { return m_width; } set { m_width = value; } }
        public float height { get { return m_height; } set { m_height = value; } }

        public bool Equals(Rect other) { return m_x == other.m_x && m_y == other.m_y && m_width == other.m_width && m_height == other.m_height; }
        public override bool Equals(object other) { return other is Rect && Equals((Rect)other); }
        public override int GetHashCode() { return HashCode.Combine(m_x, m_y, m_width, m_height); }
        public override string ToString() { return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", m_x, m_y, m_width, m_height); }
    }
}
