// Stands in for Unity's EventSystem: the current one and the selected object.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_systems = new List<EventSystem>();

        GameObject m_currentSelected;
        bool m_selecting;

        static EventSystem()
        {
            PlayerLoop.OnReset += () => s_systems.Clear();
        }

        /// <summary>The first enabled EventSystem (as Unity: the earliest enabled); null when none.</summary>
        public static EventSystem current { get { return s_systems.Count > 0 ? s_systems[0] : null; } }

        /// <summary>The selected object; reads null once it has been destroyed.</summary>
        public GameObject currentSelectedGameObject { get { return m_currentSelected != null ? m_currentSelected : null; } }

        public bool alreadySelecting { get { return m_selecting; } }

        public void SetSelectedGameObject(GameObject selected)
        {
            if (m_selecting)
            {
                Debug.LogError("Attempting to select " + selected + "while already selecting an object.");
                return;
            }
            m_selecting = true;
            m_currentSelected = selected;
            m_selecting = false;
        }

        protected override void OnEnable()
        {
            s_systems.Add(this);
        }

        protected override void OnDisable()
        {
            s_systems.Remove(this);
        }
    }
}
