// Replacement for the PlayMaker package: the component that runs an FSM on its object.
using HutongGames.PlayMaker;
using UnityEngine;

/// <summary>
/// The host builds the FSM as an editor would: AddAction (creates an action in its state, the
/// state made on first use and the first one the start state; calls the action's Reset for its
/// defaults and fills its unset FSM variables), AddTransition. The FSM enters its first state at
/// Start; disabling leaves the active state and enabling again restarts from the first state.
/// SendEvent is also reachable through SendMessage.
/// </summary>
public class PlayMakerFSM : MonoBehaviour
{
    private Fsm m_fsm;
    private bool m_started;

    public Fsm Fsm
    {
        get
        {
            if (m_fsm == null)
            {
                m_fsm = new Fsm(this);
            }
            return m_fsm;
        }
    }

    public string ActiveStateName
    {
        get { return Fsm.ActiveStateName; }
    }

    public T AddAction<T>(string stateName) where T : FsmStateAction, new()
    {
        FsmState state = Fsm.GetState(stateName) ?? Fsm.AddState(stateName);
        T action = new T();
        action.Reset();
        FillUnsetVariables(action);
        state.AddAction(action);
        return action;
    }

    public void AddTransition(string fromState, string eventName, string toState)
    {
        FsmState state = Fsm.GetState(fromState);
        if (state == null)
        {
            throw new System.ArgumentException("The FSM has no state named " + fromState);
        }
        state.AddTransition(eventName, toState);
    }

    public void SendEvent(string eventName)
    {
        if (enabled && gameObject.activeInHierarchy)
        {
            Fsm.Event(eventName);
        }
    }

    private void Start()
    {
        m_started = true;
        Fsm.Start();
    }

    private void OnEnable()
    {
        // The first enable waits for Start, so states added right after AddComponent are there.
        if (m_started)
        {
            Fsm.Start();
        }
    }

    private void OnDisable()
    {
        Fsm.Stop();
    }

    private void Update()
    {
        Fsm.Update();
    }

    /// <summary>
    /// A serialized FSM variable field is never null once an editor has saved the action, so
    /// unset ones get a fresh instance here (an enum named after its field).
    /// </summary>
    private static void FillUnsetVariables(FsmStateAction action)
    {
        foreach (System.Reflection.FieldInfo field in action.GetType().GetFields())
        {
            if ((field.FieldType == typeof(FsmEnum) || field.FieldType == typeof(FsmOwnerDefault)) && field.GetValue(action) == null)
            {
                field.SetValue(action, field.FieldType == typeof(FsmEnum) ? new FsmEnum(field.Name) : new FsmOwnerDefault());
            }
        }
    }
}
