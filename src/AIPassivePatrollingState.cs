/*
 * Unarmed, relaxed patrol of a passive NPC: it walks the waypoints at patrol speed, waits
 * patrolWaitTime at each one before moving on, and switches to finding aid when its own sighting
 * differs from the reset position, unless the player has died.
 */
using UnityEngine.AI;
using UnityEngine;

public class AIPassivePatrollingState : AbstractNPCState
{
    private AIPassiveMovement sm;
    float patrolTimer;
    public AIPassivePatrollingState (AIPassiveMovement sm) : base(sm)
    {
        this.sm = sm;
        patrolTimer = 0f;
        sm.weaponNum = 0;
        sm.anim.SetInteger(sm.weaponHash, sm.weaponNum);
        sm.anim.SetFloat(sm.moveSpeedHash, 0);
        sm.anim.SetBool(sm.relaxHash, true);
        sm.anim.SetBool(sm.movingHash, false);
    }

    public override void Update ()
    {
        sm.nav.speed = sm.patrolSpeed;
        sm.nav.Resume();
        
        // If near the next waypoint or there is no playerLastSighting go to next point
        if (sm.nav.destination == sm.lastPlayerSighting.resetPosition || sm.nav.remainingDistance <= sm.nav.stoppingDistance)
        {
            // Wait time only builds up while at the waypoint; walking away resets it below.
            patrolTimer += Time.deltaTime;
            sm.anim.SetBool(sm.movingHash, false);
            if (patrolTimer >= sm.patrolWaitTime)
            { 
                // The index wraps to the start: with three waypoints, index 2 goes back to 0.
                if (sm.wayPointIndex == sm.patrolWayPoints.Length - 1)
                {
                    sm.wayPointIndex = 0;
                } else {
                    sm.wayPointIndex++;
                }
                patrolTimer = 0f;
            }
        }
        else {
            patrolTimer = 0f;
            sm.anim.SetBool(sm.movingHash, true);
        }
        if (sm.patrolWayPoints.Length > 0) {
            sm.nav.destination = sm.patrolWayPoints[sm.wayPointIndex].position;
        }

        // Once playerDied is set, sightings no longer pull the NPC out of patrol, which is why
        // PlayerDied here does nothing.
        if (!sm.playerDied)
        {
            if (sm.enemySight.personalLastSighting != sm.lastPlayerSighting.resetPosition)
            {
                sm.CurrentState = new AIPassiveFindingAidState(sm);
                MonoBehaviour.print ("Switching to: " + sm.CurrentState.GetType().ToString() + " from Patrolling");
            }
        }
    }

    public override void PlayerDied()
    {
        
    }
}
