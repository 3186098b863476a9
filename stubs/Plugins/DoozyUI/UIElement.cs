// Replacement for the DoozyUI package: UIElement, a named panel shown and hidden by name, only the
// members the game's scripts call.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace DoozyUI
{
    /// <summary>
    /// A panel of the UI, known to UIManager by its elementName. Shown means its GameObject is
    /// active. Showing it selects its selectedButton in the EventSystem.
    /// </summary>
    public class UIElement : MonoBehaviour
    {
        public string elementName;

        /// <summary>The object selected when the element is shown (gamepad navigation starts there).</summary>
        public GameObject selectedButton;

        /// <summary>Active in the scene, so what it holds wakes at load, then hidden at its Start.</summary>
        public bool startHidden;

        // Every element, active or not: hidden elements are inactive objects, which Unity's
        // searches skip, and UIManager must still find them by name. Destroyed ones are dropped.
        private static readonly List<UIElement> s_all = new List<UIElement>();

        static UIElement()
        {
            PlayerLoop.OnReset += () => s_all.Clear();
        }

        public UIElement()
        {
            s_all.Add(this);
        }

        /// <summary>True while the element's object is active in the hierarchy.</summary>
        public bool isVisible { get { return gameObject.activeInHierarchy; } }

        /// <summary>Sets the button to select and, if the element is shown, selects it now (null clears the selection).</summary>
        public void changeSelectedButton(GameObject newSelectedButton)
        {
            selectedButton = newSelectedButton;
            if (isVisible)
            {
                UIManager.Select(newSelectedButton);
            }
        }

        private void Start()
        {
            if (startHidden)
            {
                Hide(true);
            }
        }

        public void Show(bool instantAction = false)
        {
            gameObject.SetActive(true);
            if (selectedButton != null && isVisible)
            {
                UIManager.Select(selectedButton);
            }
        }

        public void Hide(bool instantAction = false)
        {
            gameObject.SetActive(false);
        }

        /// <summary>The live elements attached to an object, in creation order.</summary>
        internal static List<UIElement> All
        {
            get
            {
                s_all.RemoveAll(e => e == null);
                return s_all.FindAll(e => e.gameObject != null);
            }
        }
    }
}
