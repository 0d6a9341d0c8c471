/*
 * Chase state of a guard's AIMovement machine. The constructor zeroes the chase timer and sets the
 * running animation. Each Update sends the nav agent at chase speed towards the guard's own last
 * sighting and counts time spent within stopping distance; once that reaches chaseWaitTime, it
 * resets the sighting and switches to searching. The sight check runs last, so seeing the player
 * in the same frame replaces the search state with shooting. PlayerDied sends the guard back to
 * patrolling.
 */
using UnityEngine;

/// <summary>
/// Runs to the personal sighting, waits there, then clears it and searches; sight of the player
/// leads to shooting.
/// </summary>
public class AIChasingState : AbstractNPCState
{
    private AIMovement sm;

    public AIChasingState (AIMovement sm) : base(sm)
    {
        this.sm = sm;
        sm.chaseTimer = 0f;
        sm.anim.SetBool(sm.relaxHash, false);
        sm.anim.SetFloat(sm.moveSpeedHash, 1);
    }

    public override void Update ()
    {
        sm.nav.speed = sm.chaseSpeed;
        sm.nav.Resume();
        sm.nav.destination = sm.enemySight.personalLastSighting;

        if (sm.nav.remainingDistance <= sm.nav.stoppingDistance)
        {
            sm.anim.SetBool(sm.movingHash, false);
            sm.chaseTimer += Time.deltaTime;
            if (sm.chaseTimer >= sm.chaseWaitTime)
            {
                sm.enemySight.personalLastSighting = sm.lastPlayerSighting.resetPosition;
                sm.chaseTimer = 0f;
                sm.CurrentState = new AISearchAreaState(sm);
            }
        }
        else
        {
            sm.chaseTimer = 0f;
            sm.anim.SetBool(sm.movingHash, true);
        }

        if (sm.enemySight.playerInSight)
        {
            sm.CurrentState = new AIShootingState(sm);
        }
    }

    public override void PlayerDied()
    {
        sm.CurrentState = new AIPatrollingState(sm);
    }
}
