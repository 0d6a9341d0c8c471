/*
 * Death state for an NPC. On entry it triggers the death animation, stops movement and navigation,
 * and withdraws the NPC's alert if it held one. A spawn point that is not a sleeper is then asked
 * to respawn.
 */
using UnityEngine;

public class NPCDeadState : AbstractNPCState {
	private AbstractNPCStateMachine sm;

	public NPCDeadState(AbstractNPCStateMachine sm) : base(sm)
	{
		this.sm = sm;
		this.sm.anim.SetTrigger (sm.deadTriggerHash);
		this.sm.anim.SetBool (sm.movingHash, false);
        if (sm.hasAlert)
        {
            AlertSystem.RemoveAlert();
        }
        sm.nav.Stop();
		Debug.Log ("sm = " + (sm == null ? "null" : "not null"));
        if (!sm.spawnPoint.sleeper) { 
            sm.spawnPoint.Respawn();
        }

    }

    public override void TakeDamage()
    {
        //Do nothing
    }

    public override void PlayerDied()
    {
        //Do nothing
    }
}
