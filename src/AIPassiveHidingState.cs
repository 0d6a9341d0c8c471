/*
 * Passive NPC hiding state: on entry it clears its own sighting and walks to the first hiding spot
 * in range, if there is one; each frame it picks a walk or idle animation from the distance left,
 * and goes back to finding aid once a new sighting appears.
 */
using UnityEngine.AI;
using UnityEngine;

public class AIPassiveHidingState : AbstractNPCState
{    
    private AIPassiveMovement sm;
    float hidingTimer;
    public AIPassiveHidingState (AIPassiveMovement sm) : base(sm)
    {
        this.sm = sm;
        hidingTimer = 0f;
        // Clearing the sighting here keeps Update from sending the NPC straight back to finding
        // aid.
        sm.enemySight.personalLastSighting = sm.lastPlayerSighting.resetPosition;
        sm.nav.Resume();
        if (sm.enemySight.hidingSpotsInRange.Count > 0)
        {
            sm.nav.SetDestination (sm.enemySight.hidingSpotsInRange[0].position);
        }
        sm.anim.SetBool(sm.movingHash, true);
        sm.anim.SetFloat(sm.moveSpeedHash, 1);
        
    }

    public override void Update ()
    {
        sm.guardAlerted = false;
        if (sm.nav.remainingDistance <= sm.nav.stoppingDistance)
        {
            sm.anim.SetBool(sm.movingHash, false);
            sm.anim.SetFloat(sm.moveSpeedHash, 0);
        } else {
            sm.anim.SetBool (sm.relaxHash, false);
            sm.anim.SetBool(sm.movingHash, true);
            sm.anim.SetFloat(sm.moveSpeedHash, 1);
        }
        if (sm.enemySight.personalLastSighting != sm.lastPlayerSighting.resetPosition)
        {
            sm.CurrentState = new AIPassiveFindingAidState(sm);
            MonoBehaviour.print ("Switching to: " + sm.CurrentState.GetType().ToString() + " from Hiding");
        } 
    }

    public override void PlayerDied()
    {
        sm.CurrentState = new AIPassivePatrollingState(sm);
    }
}
