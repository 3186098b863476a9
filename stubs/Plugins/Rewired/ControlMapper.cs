// Replacement for Rewired's ControlMapper (the in-game input remapping window): a window that
// opens and closes, only the members the game's scripts call.
using UnityEngine;

namespace Rewired.UI.ControlMapper
{
    /// <summary>
    /// The remapping window. Open shows the window object, Close hides it (and any child window).
    /// There is nothing to remap in the stand-in, so a saving close only logs.
    /// </summary>
    public class ControlMapper : MonoBehaviour
    {
        /// <summary>The game's own addition: true while a child window (a remap prompt) is open.</summary>
        public bool m_isChildOpened;

        /// <summary>The window shown while open; this component's object when not set.</summary>
        public GameObject m_window;

        private GameObject Window { get { return m_window != null ? m_window : gameObject; } }

        public void Open()
        {
            Window.SetActive(true);
            Debug.Log("ControlMapper: open");
        }

        public void Close(bool save)
        {
            m_isChildOpened = false;
            Window.SetActive(false);
            Debug.Log("ControlMapper: close" + (save ? " (mapping saved)" : ""));
        }
    }
}
