// Replacement for the PlayMaker package: a state of an FSM, its actions and its transitions.
using System.Collections.Generic;

namespace HutongGames.PlayMaker
{
    public class FsmState
    {
        private readonly string m_name;
        private readonly Fsm m_fsm;
        private readonly List<FsmStateAction> m_actions = new List<FsmStateAction>();
        private readonly Dictionary<string, string> m_transitions = new Dictionary<string, string>();

        internal FsmState(Fsm fsm, string name)
        {
            m_fsm = fsm;
            m_name = name;
        }

        public string Name
        {
            get { return m_name; }
        }

        public Fsm Fsm
        {
            get { return m_fsm; }
        }

        public FsmStateAction[] Actions
        {
            get { return m_actions.ToArray(); }
        }

        internal List<FsmStateAction> ActionList
        {
            get { return m_actions; }
        }

        public void AddAction(FsmStateAction action)
        {
            action.Bind(m_fsm, this);
            m_actions.Add(action);
        }

        /// <summary>
        /// On the event named eventName, the FSM goes to the state named toState.
        /// </summary>
        public void AddTransition(string eventName, string toState)
        {
            m_transitions[eventName] = toState;
        }

        internal string GetTransition(string eventName)
        {
            string target;
            return m_transitions.TryGetValue(eventName, out target) ? target : null;
        }

        internal bool AllActionsFinished()
        {
            foreach (FsmStateAction action in m_actions)
            {
                if (!action.Finished)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
