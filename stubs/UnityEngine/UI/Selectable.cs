// Stands in for Unity UI's Selectable and Button: interactable state, selection and clicks.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        bool m_interactable = true;

        public bool interactable { get { return m_interactable; } set { m_interactable = value; } }

        /// <summary>Makes this object the EventSystem's selection (nothing without an EventSystem).</summary>
        public virtual void Select()
        {
            EventSystem system = EventSystem.current;
            if (system == null || system.alreadySelecting)
            {
                return;
            }
            system.SetSelectedGameObject(gameObject);
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        ButtonClickedEvent m_onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_onClick; } set { m_onClick = value; } }

        /// <summary>A click invokes onClick when the button is active, enabled and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !interactable)
            {
                return;
            }
            m_onClick.Invoke();
        }
    }
}
