// Stands in for Unity UI's Toggle and ToggleGroup: on/off with change events; a group keeps one on.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        bool m_isOn;
        ToggleGroup m_group;
        ToggleEvent m_onValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged { get { return m_onValueChanged; } set { m_onValueChanged = value; } }

        /// <summary>Setting it to a new value fires onValueChanged with that value.</summary>
        public bool isOn { get { return m_isOn; } set { Set(value, true); } }

        internal void SetIsOnWithoutNotify(bool value)
        {
            Set(value, false);
        }

        /// <summary>Joins the group (leaving the old one) while this toggle is active.</summary>
        public ToggleGroup group
        {
            get { return m_group; }
            set
            {
                SetToggleGroup(value, true);
            }
        }

        void SetToggleGroup(ToggleGroup newGroup, bool setMemberValue)
        {
            if (m_group != null)
            {
                m_group.UnregisterToggle(this);
            }
            if (setMemberValue)
            {
                m_group = newGroup;
            }
            if (newGroup != null && IsActive())
            {
                newGroup.RegisterToggle(this);
                if (m_isOn)
                {
                    newGroup.NotifyToggleOn(this, true);
                }
            }
        }

        /// <summary>
        /// In an active group, a toggle set on turns the others off; one set off stays on if it
        /// was the last one on and the group does not allow switching off. The event fires only
        /// when the value in the end differs from before.
        /// </summary>
        void Set(bool value, bool sendCallback)
        {
            if (m_isOn == value)
            {
                return;
            }
            bool before = m_isOn;
            m_isOn = value;
            if (m_group != null && m_group.IsActive() && IsActive())
            {
                if (m_isOn || (!m_group.AnyTogglesOn() && !m_group.allowSwitchOff))
                {
                    m_isOn = true;
                    m_group.NotifyToggleOn(this, sendCallback);
                }
            }
            if (sendCallback && m_isOn != before)
            {
                m_onValueChanged.Invoke(m_isOn);
            }
        }

        protected override void OnEnable()
        {
            SetToggleGroup(m_group, false);
        }

        protected override void OnDisable()
        {
            SetToggleGroup(null, false);
        }

        /// <summary>A click flips the toggle when it is active and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !interactable)
            {
                return;
            }
            isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        bool m_allowSwitchOff;
        // Rebuilt by the toggles as they are enabled, so a copy starts empty.
        [NonSerialized] readonly List<Toggle> m_toggles = new List<Toggle>();

        public bool allowSwitchOff { get { return m_allowSwitchOff; } set { m_allowSwitchOff = value; } }

        /// <summary>The toggles of the group that are on, in the order they joined.</summary>
        public IEnumerable<Toggle> ActiveToggles()
        {
            List<Toggle> on = new List<Toggle>();
            foreach (Toggle t in m_toggles)
            {
                if (t != null && t.isOn)
                {
                    on.Add(t);
                }
            }
            return on;
        }

        public bool AnyTogglesOn()
        {
            foreach (Toggle t in m_toggles)
            {
                if (t != null && t.isOn)
                {
                    return true;
                }
            }
            return false;
        }

        internal void RegisterToggle(Toggle toggle)
        {
            if (!m_toggles.Contains(toggle))
            {
                m_toggles.Add(toggle);
            }
        }

        internal void UnregisterToggle(Toggle toggle)
        {
            m_toggles.Remove(toggle);
        }

        internal void NotifyToggleOn(Toggle toggle, bool sendCallback)
        {
            foreach (Toggle t in m_toggles.ToArray())
            {
                if (t == toggle || t == null)
                {
                    continue;
                }
                if (sendCallback)
                {
                    t.isOn = false;
                }
                else
                {
                    t.SetIsOnWithoutNotify(false);
                }
            }
        }

        /// <summary>When the group starts, a group that may not be all off turns its first toggle on.</summary>
        void Start()
        {
            if (!m_allowSwitchOff && !AnyTogglesOn() && m_toggles.Count > 0)
            {
                m_toggles[0].isOn = true;
            }
        }
    }
}
