// Stands in for Unity UI's ScrollRect: its content and viewport and the scroll position.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// No layout runs here, so the normalized positions are kept as set (0 left/bottom, 1
    /// right/top) rather than derived from where the content sits.
    /// </summary>
    public class ScrollRect : UIBehaviour
    {
        RectTransform m_content;
        RectTransform m_viewport;
        float m_horizontalNormalizedPosition;
        float m_verticalNormalizedPosition = 1f;

        public RectTransform content { get { return m_content; } set { m_content = value; } }
        public RectTransform viewport { get { return m_viewport; } set { m_viewport = value; } }
        public float horizontalNormalizedPosition { get { return m_horizontalNormalizedPosition; } set { m_horizontalNormalizedPosition = value; } }
        public float verticalNormalizedPosition { get { return m_verticalNormalizedPosition; } set { m_verticalNormalizedPosition = value; } }
    }
}
