/*
 * Generic state machine for one owner, holding a current and a previous state. ChangeState runs
 * the old state's Exit, then the new state's Enter, both with the owner; Update runs the current
 * state's Execute. Configure must come first so that Owner is set before any state runs.
 */
using UnityEngine;

public class FiniteStateMachine<T>
{
    private T Owner;
    private FSMState<T> CurrentState;
    private FSMState<T> PreviousState;

    /// <summary>
    /// A plain method, not a Unity callback, because this class is not a MonoBehaviour.
    /// </summary>
    public void Awake()
    {
        CurrentState = null;
        PreviousState = null;
    }

    public void Configure(T owner, FSMState<T> InitialState)
    {
        Owner = owner;
        ChangeState(InitialState);
    }

    public void Update()
    {
        if (CurrentState != null)
        {
            CurrentState.Execute(Owner);
        }
    }

    public void ChangeState(FSMState<T> NewState)
    {
        // Records the outgoing state even when it is null; RevertToPreviousState then does
        // nothing.
        PreviousState = CurrentState;

        if (CurrentState != null)
        {
            CurrentState.Exit(Owner);
        }

        CurrentState = NewState;

        if (CurrentState != null)
        {
            CurrentState.Enter(Owner);
        }
    }

    public void RevertToPreviousState()
    {
        if (PreviousState != null)
        {
            ChangeState(PreviousState);
        }
    }

    public FSMState<T> GetCurState()
    {
        return CurrentState;
    }

  
}
