using UnityEngine;

/// <summary>
/// Lasts one frame: the next Update restores the state that was active before the hit.
/// </summary>
public class NPCHitState : AbstractNPCState {
    private AbstractNPCStateMachine sm;
	private IAIState prevState;

    public NPCHitState(AbstractNPCStateMachine sm) :base(sm)
    {
        //Cache data
        this.sm = sm;

        //If this NPC is not a guard NPC
        if (sm.GetType() == typeof(AIPassiveMovement))
        {
            //Switch to Unarmed
            sm.weaponNum = 0;
            sm.anim.SetInteger(sm.weaponHash, sm.weaponNum);
        }

        // Captured before the dead check so a fatal hit's dead state is not kept as prevState.
        prevState = sm.CurrentState;

        if (sm.health.isDead)
        {
            // Assigned inside the constructor, then overwritten when the caller assigns this hit
            // state, so the death transition relies on the dead state's constructor side effects.
            sm.CurrentState = new NPCDeadState(sm);
        }
        else
        {
            //Play Hit animation
            sm.anim.SetTrigger(sm.hitTriggerHash);

        }

        sm.enemySight.playerInSight = true;//They should always see the player when they are hit.

    }

	public override void Update()
	{
		sm.CurrentState = prevState;
	}

    public override void PlayerDied()
    {
        //Do nothing
    }
}
