using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the player's behaviours and lets one registered behaviour at a time be the current one.
/// </summary>
public class BasicBehaviour : MonoBehaviour
{
    public Transform playerCamera;

    private List<GenericBehaviour> behaviours = new List<GenericBehaviour>();
    private int currentBehaviour;
    private Vector3 lastDirection;

    void FixedUpdate()
    {
        foreach (GenericBehaviour behaviour in behaviours)
        {
            if (behaviour.isActiveAndEnabled && IsCurrentBehaviour(behaviour.GetBehaviourCode()))
            {
                behaviour.LocalFixedUpdate();
            }
        }
    }

    public void SubscribeBehaviour(GenericBehaviour behaviour)
    {
        behaviours.Add(behaviour);
    }

    /// <summary>
    /// The behaviour becomes the current one unless another one already is.
    /// </summary>
    public void RegisterBehaviour(int behaviourCode)
    {
        if (currentBehaviour == 0)
        {
            currentBehaviour = behaviourCode;
        }
    }

    public void UnregisterBehaviour(int behaviourCode)
    {
        if (currentBehaviour == behaviourCode)
        {
            currentBehaviour = 0;
        }
    }

    public bool IsCurrentBehaviour(int behaviourCode)
    {
        return currentBehaviour == behaviourCode;
    }

    public void SetLastDirection(Vector3 direction)
    {
        lastDirection = direction;
    }
}
