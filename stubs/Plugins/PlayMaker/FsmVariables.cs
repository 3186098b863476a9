// Replacement for the PlayMaker package: the FSM variable types the game's actions use.
using System;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    /// <summary>
    /// An enum value an action writes and the host (or other actions) reads. A named one logs each
    /// change, as the editor's variables view would show it.
    /// </summary>
    [Serializable]
    public class FsmEnum
    {
        public string Name;
        private Enum m_value;

        public FsmEnum()
        {
        }

        public FsmEnum(string name)
        {
            Name = name;
        }

        public Enum Value
        {
            get { return m_value; }
            set
            {
                if (Name != null && !Equals(m_value, value))
                {
                    Debug.Log("[PlayMaker] " + Name + " = " + value);
                }
                m_value = value;
            }
        }

        public override string ToString()
        {
            return m_value == null ? "(none)" : m_value.ToString();
        }
    }

    public enum OwnerDefaultOption
    {
        UseOwner,
        SpecifyGameObject
    }

    /// <summary>
    /// The object an action works on: the FSM's own object unless another is specified.
    /// </summary>
    [Serializable]
    public class FsmOwnerDefault
    {
        public OwnerDefaultOption OwnerOption = OwnerDefaultOption.UseOwner;
        public GameObject GameObject;
    }

    /// <summary>
    /// A named event; an FSM leaves its state on an event that the state has a transition for.
    /// </summary>
    public class FsmEvent
    {
        /// <summary>
        /// Sent by the FSM itself when every action of the active state has finished.
        /// </summary>
        public static readonly FsmEvent Finished = new FsmEvent("FINISHED");

        private readonly string m_name;

        public FsmEvent(string name)
        {
            m_name = name;
        }

        public string Name
        {
            get { return m_name; }
        }

        public override string ToString()
        {
            return m_name;
        }
    }
}
