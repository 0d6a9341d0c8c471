using UnityEngine.AI;
using UnityEngine;

// Abstract state base class
// Concrete states override methods as necessary
public abstract class AbstractNPCState : IAIState
{
    /// <summary>
    /// The shared machine, as the base type; concrete states also keep their own typed reference.
    /// </summary>
    protected AbstractNPCStateMachine stateMachine;
    public abstract void PlayerDied ();
    public AbstractNPCState(AbstractNPCStateMachine sm)
    {
        stateMachine = sm;
    }

    public virtual void Update ()
    {}
    /// <summary>
    /// Any damage switches to the hit state, whatever the current state is.
    /// </summary>
    public virtual void TakeDamage ()
    {
        // Transition to hit state
        stateMachine.CurrentState = new NPCHitState(stateMachine);
    }
}
