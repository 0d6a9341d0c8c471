/*
 * Unarmed flight state of a passive NPC: each frame it heads at chase speed for the nearest ally
 * in aidInRange, and on arrival hands over its own last sighting, sets guardAlerted and switches
 * to hiding; with no ally in range it hides at once.
 */
using UnityEngine.AI;
using UnityEngine;

public class AIPassiveFindingAidState : AbstractNPCState
{
    private AIPassiveMovement sm;
    public AIPassiveFindingAidState (AIPassiveMovement sm) : base(sm)
    {
        this.sm = sm;
        sm.weaponNum = 0;
        sm.anim.SetInteger(sm.weaponHash, sm.weaponNum);
        sm.anim.SetFloat(sm.moveSpeedHash, 0);
        sm.anim.SetBool(sm.movingHash, false);
    }

    public override void Update ()
    {
        sm.nav.Resume();
        if (sm.enemySight.aidInRange.Count > 0)
        {
            sm.anim.SetBool(sm.movingHash, true);
            sm.anim.SetFloat(sm.moveSpeedHash, 1);
            // Picking the closest aid again every frame lets the target change as allies move in
            // or out of range.
            sm.aid = findClosest();
            sm.nav.speed = sm.chaseSpeed;
            sm.nav.destination = sm.aid.transform.position;
        } else {
            // With no aid in range there is no one to reach, so the arrival check below is skipped.
            sm.CurrentState = new AIPassiveHidingState(sm);
            return;
        }
        
        // Right after a new destination is set, the path may not be computed yet, and the
        // remaining distance is not known until it is.
        if (!sm.nav.pathPending && sm.nav.remainingDistance <= sm.nav.stoppingDistance)
        {
            // The sighting is copied before the switch, since the hiding state's constructor
            // resets this NPC's own sighting.
            sm.aid.GetComponentInParent<EnemySight>().personalLastSighting = sm.enemySight.personalLastSighting;
            sm.nav.Stop();
            sm.guardAlerted = true;
            sm.anim.SetBool(sm.movingHash, true);
            sm.CurrentState = new AIPassiveHidingState(sm);
            MonoBehaviour.print ("Switching to: " + sm.CurrentState.GetType().ToString() + " from FindingAid");
        }
    }

    public override void PlayerDied()
    {
        sm.CurrentState = new AIPassivePatrollingState(sm);
    }

    /// <summary>
    /// Linear scan for the nearest entry; the caller only calls it when the list is non-empty. With
    /// distances 8, 3 and 5 it returns the second, and ties keep the earlier one.
    /// </summary>
    GameObject findClosest ()
    {
        GameObject closest = sm.enemySight.aidInRange[0].gameObject;
        float closestdist = Vector3.Distance(sm.transform.position, closest.transform.position);
        for (int i = 1; i < sm.enemySight.aidInRange.Count; i++)
        {
            float dist = Vector3.Distance(sm.transform.position, sm.enemySight.aidInRange[i].position);
            if (dist < closestdist)
            {
                closest = sm.enemySight.aidInRange[i].gameObject;
                closestdist = dist;
            }
        }
        return closest;
    }
}
