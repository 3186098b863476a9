// Replacement for the PlayMaker package: the base class of the game's FSM actions.
using UnityEngine;

namespace HutongGames.PlayMaker
{
    /// <summary>
    /// Reset sets an action's defaults (an editor calls it when the action is added, so does
    /// PlayMakerFSM.AddAction). OnEnter runs when its state is entered, OnUpdate every frame until
    /// the action calls Finish, OnExit when the state is left.
    /// </summary>
    public abstract class FsmStateAction
    {
        private Fsm m_fsm;
        private FsmState m_state;
        private bool m_finished;

        public Fsm Fsm
        {
            get { return m_fsm; }
        }

        public FsmState State
        {
            get { return m_state; }
        }

        public GameObject Owner
        {
            get { return m_fsm == null ? null : m_fsm.GameObject; }
        }

        public bool Finished
        {
            get { return m_finished; }
        }

        public void Finish()
        {
            m_finished = true;
        }

        public virtual void Reset()
        {
        }

        public virtual void OnEnter()
        {
        }

        public virtual void OnUpdate()
        {
        }

        public virtual void OnExit()
        {
        }

        internal void Bind(Fsm fsm, FsmState state)
        {
            m_fsm = fsm;
            m_state = state;
        }

        internal void Entering()
        {
            m_finished = false;
        }
    }
}
