using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//We don't need to do much here. The object we're spawning should have a script on it. I made the choice to not have a SpawnableObject class because 
//we are spawning enemies, prefabs of guards. At the start, only if the prefab is a guard type, we looks for it's AbstractNPCStateMachine script. 
public class SpawnPoint : MonoBehaviour {
	/// <summary>
	/// Copies the template prefab's waypoints once so every spawned instance gets the same route.
	/// </summary>
	private Transform[] patrolWaypoints;
	public bool spawnOnStart = true;
	public GameObject enemy;
    private GameObject spawnedEnemy;
	private AbstractNPCStateMachine movement;
	public bool sleeper;
	/// <summary>
	/// Seconds to wait after a death before respawning.
	/// </summary>
	public float spawnTimer = 1000f;
	/// <summary>
	/// Seconds a sleeper's enemy stays active before walking back and being destroyed.
	/// </summary>
	public float activeTime = 30f;
    private bool activated; //If true then the enemy is active
    private float activeTimer = 0f; //Manages when the enemy leaves.

    void Start()
	{
        activated = false;
		// Waypoints come from AIMovement or, failing that, AIPassiveMovement on the prefab;
		// neither present throws.
		AbstractNPCStateMachine sm = enemy.GetComponent<AIMovement> ();
		if (sm == null)
			sm = enemy.GetComponent<AIPassiveMovement> ();
		patrolWaypoints = new Transform[sm.patrolWayPoints.Length];
		sm.patrolWayPoints.CopyTo (patrolWaypoints, 0);

		if (spawnOnStart) Spawn();
	}

	public void Respawn(){
		StartCoroutine ("SpawnAfterDelay");
	}

    public void InstantSpawn()
    {
        StartCoroutine("InstantSpawnCR");
    }

    IEnumerator InstantSpawnCR()
    {
        Spawn();
        yield return null;
    }


    IEnumerator SpawnAfterDelay()
	{
		yield return new WaitForSeconds (spawnTimer);
		Spawn ();
	}

	void Spawn()
	{
        activated = true;
        activeTimer = 0;
		spawnedEnemy = Instantiate (enemy, this.transform.position, Quaternion.identity, this.transform);
        spawnedEnemy.transform.parent = this.transform;
		this.movement = spawnedEnemy.GetComponent<AbstractNPCStateMachine> ();
		if (this.movement == null) {
			print ("cant do that");
		}
        // Overwrites the instance's array in place, so it must be at least as long as the
        // template's.
        patrolWaypoints.CopyTo (movement.patrolWayPoints, 0);
		// A fresh patrol state is built so the copied waypoints take effect; anything not
		// patrolling is treated as passive.
		if (this.movement.CurrentState.GetType () == typeof(AIPatrollingState)) {
			this.movement.CurrentState = new AIPatrollingState ((AIMovement)this.movement);
		} else {
			this.movement.CurrentState = new AIPassivePatrollingState ((AIPassiveMovement) this.movement);
		}

	}
    void LateUpdate()
    {
        // Only sleepers expire; others stay until killed.
        if (sleeper && activated)
        {
            if (spawnedEnemy != null)
            {
                activeTimer += Time.deltaTime;
            }

            if (activeTimer > activeTime)
            {
                // The enemy returns only while patrolling, so a chasing or alerted guard is never
                // removed mid-pursuit.
                if (movement.CurrentState.GetType() == typeof(AIPatrollingState))
                {
                    movement.nav.destination = transform.position;

                    // Destroyed only once it reaches the spawn point within the agent's stopping
                    // distance, measured on a path that is no longer pending.
                    if (!movement.nav.pathPending && movement.nav.remainingDistance <= movement.nav.stoppingDistance)
                    {
                        activated = false;
                        movement.nav.Stop();
                        Destroy(spawnedEnemy);
                    }
                }
            }
        }
    }
}
