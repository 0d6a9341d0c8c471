using UnityEngine.AI;
using UnityEngine;

// Abstract AI Machine base class
public abstract class AbstractNPCStateMachine : MonoBehaviour
{
    // Called in Start
    public void Start ()
    {
        // Subscribes in Start; OnDestroy takes a destroyed guard out of the event's list.
        StatTracking.PlayerDeath += PlayerDied;
    }

    void OnDestroy ()
    {
        StatTracking.PlayerDeath -= PlayerDied;
    }

    // Internal state machine
    public virtual IAIState CurrentState
    {
        get;
        set;
    }

    // NPC Behaviour Abstractions
    public virtual NPCHealth health
    {
        get;
        protected set;
    }               // Used to sense when dead
    public NavMeshAgent nav { get ; set; }             // Nav mesh agent component.
    public EnemySight enemySight { get ; set; }
    public GarbageCollector gc;
    /// <summary>
    /// 0 means unarmed; the animator "Weapon" parameter mirrors this value.
    /// </summary>
    public int weaponNum { get; set; }            // Weapon number holder - 0 represents unarmed
    public int unarmedNum { get; protected set; }

    // Animator Abstractions
    public Animator anim;
    public int weaponHash { get; protected set; }
    public int movingHash { get; protected set; }
    public int relaxHash { get; protected set; }
    public int moveSpeedHash { get; protected set; }
    public int hitTriggerHash { get; protected set; }
    public int deadTriggerHash { get; protected set; }
    public int stunnedHash { get; protected set; }

    // Global guard state checks
    public bool playerDied;
    public bool hasAlert;

    // Used to return NPC guards to proper patrol areas
    public Transform[] patrolWayPoints;
    public SpawnPoint spawnPoint;
    
    // When player is dead all guards start walking around
    public void PlayerDied ()
    {
        playerDied = true;
        CurrentState.PlayerDied();
    }
}
