// Replacement for the PlayMaker package: the state machine a PlayMakerFSM runs.
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    /// <summary>
    /// States in the order added; the first is the start state. Entering a state is logged and
    /// calls OnEnter on its actions in order; Update calls OnUpdate on the unfinished ones. When
    /// every action of the active state has finished, FINISHED is sent. An event the active state
    /// has a transition for exits it (OnExit of each action) and enters the target.
    /// </summary>
    public class Fsm
    {
        private readonly MonoBehaviour m_owner;
        private readonly List<FsmState> m_states = new List<FsmState>();
        private FsmState m_activeState;

        public Fsm(MonoBehaviour owner)
        {
            m_owner = owner;
        }

        public GameObject GameObject
        {
            get { return m_owner == null ? null : m_owner.gameObject; }
        }

        public string ActiveStateName
        {
            get { return m_activeState == null ? null : m_activeState.Name; }
        }

        public FsmState AddState(string name)
        {
            if (GetState(name) != null)
            {
                throw new System.ArgumentException("The FSM already has a state named " + name);
            }
            FsmState state = new FsmState(this, name);
            m_states.Add(state);
            return state;
        }

        public FsmState GetState(string name)
        {
            foreach (FsmState state in m_states)
            {
                if (state.Name == name)
                {
                    return state;
                }
            }
            return null;
        }

        /// <summary>
        /// The object an action's FsmOwnerDefault names: the owner's unless another is specified.
        /// </summary>
        public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
        {
            if (ownerDefault == null || ownerDefault.OwnerOption == OwnerDefaultOption.UseOwner)
            {
                return GameObject;
            }
            return ownerDefault.GameObject;
        }

        /// <summary>
        /// Leaves any active state and enters the first one.
        /// </summary>
        public void Start()
        {
            Stop();
            if (m_states.Count == 0)
            {
                return;
            }
            EnterState(m_states[0]);
        }

        /// <summary>
        /// Leaves the active state, if any; the FSM is then idle until Start.
        /// </summary>
        public void Stop()
        {
            if (m_activeState != null)
            {
                ExitState();
            }
        }

        public void Update()
        {
            FsmState state = m_activeState;
            if (state == null)
            {
                return;
            }
            foreach (FsmStateAction action in state.ActionList.ToArray())
            {
                if (!action.Finished)
                {
                    action.OnUpdate();
                }
                if (m_activeState != state)
                {
                    return;
                }
            }
            CheckFinished(state);
        }

        public void Event(string eventName)
        {
            FsmState state = m_activeState;
            if (state == null)
            {
                return;
            }
            string target = state.GetTransition(eventName);
            if (target == null)
            {
                return;
            }
            FsmState next = GetState(target);
            if (next == null)
            {
                Debug.LogError("[PlayMaker] State " + state.Name + " has a transition on " + eventName + " to a missing state " + target);
                return;
            }
            ExitState();
            EnterState(next);
        }

        public void Event(FsmEvent fsmEvent)
        {
            if (fsmEvent != null)
            {
                Event(fsmEvent.Name);
            }
        }

        private void EnterState(FsmState state)
        {
            Debug.Log("[PlayMaker] " + (GameObject != null ? GameObject.name : "FSM") + " enters " + state.Name);
            m_activeState = state;
            List<FsmStateAction> actions = state.ActionList;
            foreach (FsmStateAction action in actions)
            {
                action.Entering();
            }
            foreach (FsmStateAction action in actions.ToArray())
            {
                action.OnEnter();
                if (m_activeState != state)
                {
                    return;
                }
            }
            CheckFinished(state);
        }

        private void ExitState()
        {
            FsmState state = m_activeState;
            m_activeState = null;
            foreach (FsmStateAction action in state.ActionList.ToArray())
            {
                action.OnExit();
            }
        }

        private void CheckFinished(FsmState state)
        {
            if (m_activeState == state && state.AllActionsFinished())
            {
                Event(FsmEvent.Finished);
            }
        }
    }
}
