using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Armed guard state machine. Awake wires every component and hash the states read, so no state may
/// be built before Awake has run.
/// </summary>
public class AIMovement : AbstractNPCStateMachine
{
    /* 
     * Regular variables - editor exposed
     * ==============================================================
     * 
     */
    public float searchWaitTime;
    public float patrolSpeed = 2f;                  // The nav mesh agent's speed when patrolling.
    public float chaseSpeed = 5f;                   // The nav mesh agent's speed when chasing.
    public float chaseWaitTime = 5f;                // The amount of time to wait when the last sighting is reached.
    public float patrolWaitTime = 1f;               // The amount of time to wait at each waypoint.
    public float normalViewRadius = 13.3f;          // The default view radius of the guard
    public float playerSeenViewRadius = 22;         // The max view radius of the guard
    public float rotateSpeed = 10;                  // The rotation speed of the guard 
    public float shootTime = 1f;
    /// <summary>
    /// Sent to the animator "Weapon" parameter only while shooting; patrol always sends 0.
    /// </summary>
    public int weaponType = 5;                      // Equipped weapon type
    /// <summary>
    /// Only values above zero reach the animator, so zero also leaves the off-hand as it was.
    /// </summary>
    public int offHandweaponType = -1;              // Equipped off-hand weapon, default if negative
    /* 
     * Cross-Class Variables
     * =============================================================
     */
    public Transform player { get; private set; }            // Reference to the players Transform. SHOULD NOT BE SET IN EDITOR!
    /// <summary>
    /// Shared by all guards; its resetPosition is the value meaning "no sighting", which every
    /// state compares against.
    /// </summary>
    public LastPlayerSighting lastPlayerSighting { get; private set; }  // Reference to the last Sighting of the player
    /* 
     * State Variables - Internal state machine
     * =============================================================
     * 
     */
    public float chaseTimer { get; set; }           // Timer for timing out chase.
    public float patrolTimer { get; set; }          // Timer for timing out patrol.
    public int wayPointIndex { get; set; }          // Current index in Transform arary wayPoints    
    public bool isShooting { get; set; }
    public CrossbowProjectile projectile {get; private set;}
    public override IAIState CurrentState{ 
        get; 
        set; 
    }
    public int attack1TriggerHash { get; private set; }
    public int offHandWeaponHash { get; private set; }
    // Set up references
    void Awake ()
    {
        spawnPoint = GetComponentInParent<SpawnPoint>();
        gc = GameObject.FindWithTag("GameController").GetComponent<GarbageCollector>();
        anim = GetComponent<Animator>();
        // Pass to abstract state machine - hashing animation
        weaponHash = Animator.StringToHash("Weapon");
        offHandWeaponHash = Animator.StringToHash("LeftWeapon");
        // weaponNum starts as the equipped weapon, but the patrol state built just below sets it
        // back to 0.
        weaponNum = weaponType;

        movingHash = Animator.StringToHash("Moving");
        relaxHash = Animator.StringToHash ("Relax");
        attack1TriggerHash = Animator.StringToHash("Attack1Trigger");
        moveSpeedHash = Animator.StringToHash ("Velocity Z");
        hitTriggerHash = Animator.StringToHash("GetHit1Trigger");
        deadTriggerHash = Animator.StringToHash("Death1Trigger");
        stunnedHash = Animator.StringToHash("Stunned");

        // Passed to abstract state machine - behaviour controllers
        enemySight = GetComponent<EnemySight>();
        nav = GetComponent<NavMeshAgent>();
        player = GameObject.FindWithTag("Player").transform;
        health = GetComponent<NPCHealth> ();
        lastPlayerSighting = GameObject.FindWithTag("GameController").GetComponent<LastPlayerSighting>();
        // Only the first CrossbowProjectile among the children is used; Fire and FirePistol need
        // it to be present.
        projectile = GetComponentInChildren<CrossbowProjectile>();
        isShooting = false;
        
        // Initial state = PatrolState;
        CurrentState = new AIPatrollingState(this);
        print("Switching to: " + CurrentState.GetType());
    }

    /// <summary>
    /// Called by name, with no caller here, such as from an animation event; renaming it breaks
    /// that link.
    /// </summary>
    void Fire () {
        projectile.Fire(player);
    }

    void FirePistol () {
        projectile.FirePistol(player);
    }

    /// <summary>
    /// A dead guard stops updating its state entirely, so no state needs its own death check.
    /// </summary>
    void Update () {
        if (!health.isDead)
        {
            CurrentState.Update();
        }
    }  
}
