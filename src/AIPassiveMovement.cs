using UnityEngine.AI;
using UnityEngine;
/// <summary>
/// Unarmed guard state machine. It has no weapon or shooting hashes, so its states must never set
/// those parameters.
/// </summary>
public class AIPassiveMovement : AbstractNPCStateMachine
{
    /* 
     * Regular variables - editor exposed
     * ==============================================================
     * 
     */
    public string currentStateDebug;
    public float patrolSpeed = 2f;                  // The nav mesh agent's speed when patrolling.
    public float chaseSpeed = 5f;                   // The nav mesh agent's speed when chasing.
    public float chaseWaitTime = 5f;                // The amount of time to wait when the last sighting is reached.
    public float patrolWaitTime = 1f;               // The amount of time to wait at each waypoint.
    public float rotateSpeed = 10;                  // The rotation speed of the guard 
    /* 
     * Cross-Class Variables
     * =============================================================
     */
    public Transform player { get; private set; }            // Reference to the players Transform. SHOULD NOT BE SET IN EDITOR!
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
    /// <summary>
    /// Set when an aid guard has been reached and cleared again by the hiding state.
    /// </summary>
    public bool guardAlerted { get; set; }
    /// <summary>
    /// The aid guard being run to; it stays null until FindingAid finds one.
    /// </summary>
    public GameObject aid { get; set; }
    public override IAIState CurrentState{ 
        get; 
        set; 
    }
    
    // Set up references
    void Awake ()
    {
        spawnPoint = GetComponentInParent<SpawnPoint>();
        gc = GameObject.FindWithTag("GameController").GetComponent<GarbageCollector>();
        anim = GetComponent<Animator>();
        // Pass to abstract state machine - hashing animation
        weaponHash = Animator.StringToHash("Weapon");
        movingHash = Animator.StringToHash("Moving");
        relaxHash = Animator.StringToHash ("Relax");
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
        isShooting = false;
        guardAlerted = false;
        // Initial state = PatrolState;
        CurrentState = new AIPassivePatrollingState(this);
        currentStateDebug = CurrentState.GetType().ToString();
    }

    void Update () {
        currentStateDebug = CurrentState.GetType().ToString();
        if (!health.isDead)
        {
            CurrentState.Update();
        }
    }
    /// <summary>
    /// Turns smoothly towards the target; a rotateSpeed of 10 at 60 fps moves about a sixth of the
    /// way each frame.
    /// </summary>
    void RotateTowards (Transform target)
    {
        Vector3 targetDir = (target.position - transform.position).normalized;
        Quaternion targetRotation = Quaternion.LookRotation (targetDir);
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, 
                                                Time.deltaTime * rotateSpeed);
    }
}
