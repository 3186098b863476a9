// Replacement for the DoozyUI package: UIButton, a named button whose click is sent through
// UIManager, only the members the game's scripts call.
using UnityEngine;
using UnityEngine.UI;

namespace DoozyUI
{
    /// <summary>
    /// A named button. A click (Click, or the onClick of a Button on the same object) sends
    /// buttonName through UIManager.SendButtonClick, which raises UIManager.OnButtonClick, then
    /// hides and shows the elements named here; a button inside a notification also closes it.
    /// </summary>
    public class UIButton : MonoBehaviour
    {
        public string buttonName;

        /// <summary>Elements shown after the click (by elementName).</summary>
        public string[] m_showElements;

        /// <summary>Elements hidden after the click (by elementName).</summary>
        public string[] m_hideElements;

        private Button m_hookedButton;

        private void Awake()
        {
            // A copy (Instantiate) may carry the original's listener in a copied onClick: it is
            // removed, and each button calls its own Click once.
            Button button = GetComponent<Button>();
            if (button != null && button != m_hookedButton)
            {
                button.onClick.RemoveListener(Click);
                button.onClick.AddListener(Click);
                m_hookedButton = button;
            }
        }

        public void Click()
        {
            Button button = GetComponent<Button>();
            if (button != null && !button.interactable)
            {
                return;
            }
            UIManager.SendButtonClick(buttonName, false, false, this, m_showElements, m_hideElements, null);
        }
    }
}
