/*
 * Stun state for an NPC. It records the state it replaces, sets the stunned animator flag and
 * stops navigation. After the stun time passes, it clears the flag and restores that earlier
 * state.
 */
using UnityEngine;

public class NPCStunState : AbstractNPCState {
    private AbstractNPCStateMachine sm;
    private IAIState prevState;

    private float timer;
    private float stunTime = 5f;

    public NPCStunState(AbstractNPCStateMachine sm, float stunTime) : base(sm)
    {
        //Cache data
        this.sm = sm;
        // Read before the machine switches to this state, so it holds the state to return to.
        this.prevState = this.sm.CurrentState;
        this.stunTime = stunTime;

        //Start anim
        sm.anim.SetBool(sm.stunnedHash, true);

        this.sm.anim.SetBool(sm.movingHash, false);

        //Stop moving
        sm.nav.Stop();
    }

    public NPCStunState(AbstractNPCStateMachine sm) : base(sm)
    {
        //Cache data
        this.sm = sm;
        this.prevState = this.sm.CurrentState;
        // This overload takes no duration, so the field keeps its initial 5 seconds.
        this.stunTime = stunTime;

        //Start anim
        sm.anim.SetBool(sm.stunnedHash, true);

        this.sm.anim.SetBool(sm.movingHash, false);

        //Stop moving
        sm.nav.Stop();
    }

    public override void Update()
    {
        timer += Time.deltaTime;

        // The timer starts at zero for each new state. With stunTime 2, the stun ends on the first
        // frame past 2 seconds.
        if (timer > stunTime)
        {
            sm.anim.SetBool(sm.stunnedHash, false);
            sm.CurrentState = prevState;
        }
    }

    public override void PlayerDied()
    {
        //Do nothing
    }
}
