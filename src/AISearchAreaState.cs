using System.Collections.Generic;
using UnityEngine.AI;
using UnityEngine;

/// <summary>
/// Goes round the hiding spots in range, waiting at each, until searchTime runs out.
/// </summary>
public class AISearchAreaState : AbstractNPCState
{
    private AIMovement sm;
    float searchTimer;
    float totalSearchTimer;
    List<Transform> closeHidingPlaces;
    float searchTime;
    int count;
    public AISearchAreaState (AIMovement sm) : base(sm)
    {
        this.sm = sm;
        searchTimer = 0f;
        totalSearchTimer = 0;
        count = 0;
        sm.anim.SetInteger(sm.weaponHash, sm.weaponNum);
        sm.anim.SetFloat(sm.moveSpeedHash, 0);
        sm.anim.SetBool(sm.relaxHash, false);
        sm.anim.SetBool(sm.movingHash, true);
        // Keeps a reference to EnemySight's list, not a copy, so the count and the indexes can
        // change while searching.
        closeHidingPlaces = sm.enemySight.hidingSpotsInRange;
        // Each spot gets four wait periods, e.g. 3 spots with a 2 s wait give 24 s; no spots give
        // 0, which ends the search on the first Update.
        searchTime = closeHidingPlaces.Count * sm.searchWaitTime * 4;
        if (closeHidingPlaces.Count > 0)
        {
            sm.nav.destination = closeHidingPlaces[0].position;
        }
    }

    public override void Update ()
    {
        sm.nav.speed = sm.patrolSpeed;
        sm.nav.Resume();
        
        // If near the next waypoint or there is no playerLastSighting go to next point
        if (sm.nav.destination == sm.lastPlayerSighting.resetPosition || sm.nav.remainingDistance <= sm.nav.stoppingDistance)
        {
            searchTimer += Time.deltaTime;
            sm.anim.SetBool(sm.movingHash, false);
            if (searchTimer >= sm.searchWaitTime)
            { 
                // Loops back to the first spot after the last one.
                if (count == closeHidingPlaces.Count - 1)
                {
                    count = 0;
                } else {
                    count++;
                }
                searchTimer = 0f;
            }
        }
        else {
            searchTimer = 0f;
            sm.anim.SetBool(sm.movingHash, true);
        }

        // If totalSearchTimer has reached searchTime transition back to PatrollingState
        if (totalSearchTimer >= searchTime)
        {
            // Removes the alert added on entry; this happens again every time this state is left
            // this way.
            AlertSystem.RemoveAlert(1);
            sm.hasAlert = false;
            sm.CurrentState = new AIPatrollingState(sm);
            // The search is over: the patrol state answers a sighting from the next frame.
            return;
        }
        // Counted after the check, so the state lasts at least one frame.
        totalSearchTimer += Time.deltaTime;

        // count can end up past the end if the shared list shrinks, so it wraps round the list.
        if (closeHidingPlaces.Count > 0)
        {
            sm.nav.destination = closeHidingPlaces[count % closeHidingPlaces.Count].position;    
        }
        
        
        // if player is in sight
        if (sm.enemySight.playerInSight)
        {
            // Always true here, since this state is the current state; the check only matters if
            // the state is changed earlier in the frame.
            if (sm.CurrentState.GetType() != typeof(AIShootingState))
            {
                sm.CurrentState = new AIShootingState(sm);
            }
            MonoBehaviour.print ("Switching to: " + sm.CurrentState.GetType().ToString() + " from Searching");
        }
        // else if the player has been seen recently go to last position
        else if (sm.enemySight.personalLastSighting != sm.lastPlayerSighting.resetPosition)
        {
            sm.CurrentState = new AIChasingState(sm);
            MonoBehaviour.print ("Switching to: " + sm.CurrentState.GetType().ToString() + " from Searching");
        }
        
    }

    public override void PlayerDied()
    {
        sm.CurrentState = new AIPatrollingState(sm);
    }
}
