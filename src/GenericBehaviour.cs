using UnityEngine;

/// <summary>
/// Base of the player's behaviours run by BasicBehaviour; the current one gets LocalFixedUpdate
/// each physics step.
/// </summary>
public abstract class GenericBehaviour : MonoBehaviour
{
    protected BasicBehaviour behaviourManager;
    protected int behaviourCode;
    protected ThirdPersonOrbitCam camScript;
    protected bool canSprint = true;
    protected Animator anim;
    protected Rigidbody rbody;

    void Awake()
    {
        behaviourManager = GetComponent<BasicBehaviour>();
        behaviourCode = GetType().GetHashCode();
        camScript = behaviourManager.playerCamera.GetComponent<ThirdPersonOrbitCam>();
        anim = GetComponent<Animator>();
        rbody = GetComponent<Rigidbody>();
    }

    public virtual void LocalFixedUpdate()
    {
    }

    public int GetBehaviourCode()
    {
        return behaviourCode;
    }
}
