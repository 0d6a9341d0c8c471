/*
 * Perception of one guard, refreshed every frame. Update rebuilds the lists of living guards that
 * have an AIMovement and of hiding spots within viewRadius. It then decides whether the player is
 * seen. When the player is seen, it stores the player's position in personalLastSighting, which
 * other states read and reset. That position starts at, and is reset to, the shared
 * LastPlayerSighting's resetPosition.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What a guard sees: the player, when near, in front, in plain view and in a known look; the
/// living armed guards and the hiding spots within viewRadius.
/// </summary>
public class EnemySight : MonoBehaviour
{
    public float viewRadius = 10f;
    public float fieldOfViewAngle = 110f;
    public bool playerInSight;
    public Vector3 personalLastSighting;
    public List<Transform> aidInRange = new List<Transform>();
    public List<Transform> hidingSpotsInRange = new List<Transform>();

    private GameObject player;
    private LastPlayerSighting lastPlayerSighting;

    void Awake()
    {
        player = GameObject.FindWithTag("Player");
        lastPlayerSighting = GameObject.FindWithTag("GameController").GetComponent<LastPlayerSighting>();
        personalLastSighting = lastPlayerSighting.resetPosition;
    }

    void Update()
    {
        aidInRange.Clear();
        foreach (GameObject npc in GameObject.FindGameObjectsWithTag("NPC"))
        {
            // Leaves out this guard itself, and any tagged object without AIMovement or whose
            // health says it is dead.
            if (npc != gameObject && npc.GetComponent<AIMovement>() != null && !npc.GetComponent<NPCHealth>().isDead && InRange(npc.transform))
            {
                aidInRange.Add(npc.transform);
            }
        }
        hidingSpotsInRange.Clear();
        foreach (GameObject spot in GameObject.FindGameObjectsWithTag("Hiding Spot"))
        {
            if (InRange(spot.transform))
            {
                hidingSpotsInRange.Add(spot.transform);
            }
        }

        // Cleared each frame, while personalLastSighting keeps the last seen position until
        // something else overwrites it.
        playerInSight = false;
        Vector3 direction = player.transform.position - transform.position;
        RaycastHit hit;
        // In order: within viewRadius, inside half the field of view (55 degrees either side for
        // 110), with the first raycast hit within viewRadius being the player so walls block
        // sight, and recognised by look.
        if (InRange(player.transform) && Vector3.Angle(direction, transform.forward) < fieldOfViewAngle * 0.5f
            && Physics.Raycast(transform.position, direction, out hit, viewRadius) && hit.transform == player.transform
            && Recognises())
        {
            playerInSight = true;
            personalLastSighting = player.transform.position;
        }
    }

    bool InRange(Transform other)
    {
        return Vector3.Distance(transform.position, other.position) <= viewRadius;
    }

    /// <summary>
    /// The player is known by the look of its mesh.
    /// </summary>
    bool Recognises()
    {
        // Compares mesh names. Once DisguiseScript swaps in an NPC's mesh, the player is seen only
        // if that mesh's name is among the known disguises.
        return lastPlayerSighting.knownDisguises.Contains(player.GetComponentInChildren<SkinnedMeshRenderer>().sharedMesh.name);
    }
}
