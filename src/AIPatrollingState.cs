using UnityEngine.AI;
using UnityEngine;

/// <summary>
/// Armed patrol. A visible player leads to shooting, a recorded sighting leads to chasing.
/// </summary>
public class AIPatrollingState : AbstractNPCState
{
    private AIMovement sm;
    float patrolTimer;
    public AIPatrollingState (AIMovement sm) : base(sm)
    {
        this.sm = sm;
        patrolTimer = 0f;
        sm.weaponNum = 0;
        sm.anim.SetInteger(sm.weaponHash, sm.weaponNum);
        // Only values above zero are sent, so a negative or zero off-hand type leaves the animator
        // value unchanged.
        if (sm.offHandweaponType > 0)
        {
            sm.anim.SetInteger(sm.offHandWeaponHash, sm.offHandweaponType);
        }
        
        sm.anim.SetFloat(sm.moveSpeedHash, 0);
        sm.anim.SetBool(sm.relaxHash, true);
        // Restores the normal view radius, which the shooting state widens.
        sm.enemySight.viewRadius = sm.normalViewRadius;
    }

    public override void Update ()
    {
        sm.nav.speed = sm.patrolSpeed;
        sm.nav.Resume();
        
        // If near the next waypoint or there is no playerLastSighting go to next point
        if (sm.nav.destination == sm.lastPlayerSighting.resetPosition || sm.nav.remainingDistance <= sm.nav.stoppingDistance)
        {
            patrolTimer += Time.deltaTime;
            sm.anim.SetBool(sm.movingHash, false);
            if (patrolTimer >= sm.patrolWaitTime)
            { 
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
        
        if (!sm.playerDied)
        {
            // if player is in sight shoot
            if (sm.enemySight.playerInSight)
            {
                sm.CurrentState = new AIShootingState(sm);
                MonoBehaviour.print ("Switching to: " + sm.CurrentState.GetType().ToString() + " from Patrolling");
                // Setting hasAlert lets the alert be removed when the search ends or the guard dies.
                AlertSystem.AddAlert(1);
                sm.hasAlert = true;
            }
            // else if the player has been seen recently look at the last seen position
            else if (sm.enemySight.personalLastSighting != sm.lastPlayerSighting.resetPosition)
            {
                sm.CurrentState = new AIChasingState(sm);
                MonoBehaviour.print ("Switching to: " + sm.CurrentState.GetType().ToString() + " from Patrolling");
                AlertSystem.AddAlert(1);
                sm.hasAlert = true;
            }
        }
    }

    public override void PlayerDied()
    {
    }
}
