/*
 * Standing attack state: on entry it arms weaponType, arms an off-hand weapon only when
 * offHandweaponType is above zero, triggers the attack and widens the view radius; each frame it
 * stays put, turns towards the player, retriggers the attack every animationTime, and chases once
 * the player is out of sight with a sighting recorded.
 */
using UnityEngine;

public class AIShootingState : AbstractNPCState
{
    private AIMovement sm;
    private float fireDelay = 1f;
    private float animationTime = 1f;
    private float fireTimer;
    private float animationTimer;
    private bool fired;

    public AIShootingState (AIMovement sm) : base(sm)
    {
        this.sm = sm;
        fireDelay = sm.shootTime;
        sm.isShooting = false;
        sm.anim.SetBool (sm.relaxHash, false);
        sm.weaponNum = sm.weaponType;
        sm.anim.SetInteger(sm.weaponHash, sm.weaponNum);

        if (sm.offHandweaponType > 0)
        {
            sm.anim.SetInteger(sm.offHandWeaponHash, sm.offHandweaponType);
        }
        sm.anim.SetTrigger (sm.attack1TriggerHash);
        fireTimer = 0f;
        sm.enemySight.viewRadius = sm.playerSeenViewRadius;
    }

    public override void Update ()
    {
        // Read each frame so a changed shootTime takes effect at once.
        fireDelay = sm.shootTime;
        sm.nav.Stop ();
        RotateTowards (sm.player);
        sm.anim.SetBool(sm.movingHash, false);

        // animationTimer starts at 0, so the first retrigger comes one second after the
        // constructor's trigger.
        if (animationTimer >= animationTime)
        {
            sm.anim.SetTrigger (sm.attack1TriggerHash);
            animationTimer = 0f;
            fired = false;
        }

        if (fireTimer >= fireDelay && !fired)
        {
            fired = true;
            fireTimer = 0;
        }
        fireTimer += Time.deltaTime;
        animationTimer += Time.deltaTime;

        if (sm.enemySight.personalLastSighting != sm.lastPlayerSighting.resetPosition && !sm.enemySight.playerInSight)
        {
            sm.CurrentState = new AIChasingState(sm);
        }
    }

    void RotateTowards (Transform target)
    {
        Vector3 targetDir = (target.position - sm.transform.position).normalized;
        Quaternion targetRotation = Quaternion.LookRotation (targetDir);
        // Slerp by deltaTime times rotateSpeed turns through part of the remaining angle each
        // frame, e.g. 0.2 of it at rotateSpeed 10 and 0.02 s.
        sm.transform.rotation = Quaternion.Slerp(sm.transform.rotation, targetRotation, 
                                                Time.deltaTime * sm.rotateSpeed);
    }

    public override void PlayerDied()
    {
        sm.CurrentState = new AIPatrollingState(sm);
    }
}
