/*
 * Base for states: the machine calls Enter when switching in, Execute on each Update and Exit when
 * switching out.
 */
using UnityEngine;

public abstract class FSMState<T>
{
    public abstract void Enter(T entity);
    public abstract void Execute(T entity);
    public abstract void Exit(T entity);
}
