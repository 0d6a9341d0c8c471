using UnityEngine;

/// <summary>
/// Health runs from MAXHEALTH down; reaching 0 or below sets isDead, which never resets on this
/// instance.
/// </summary>
public class NPCHealth : MonoBehaviour {

	public const float MAXHEALTH = 100f;

	private AbstractNPCStateMachine sm;

	public float currentHealth{ get; private set;} //Other scripts can read this, but only this script can modify it.

	//True when currentHealth is 0. Other scripts can read this, but only this script can modify it.
    public bool isDead { get; private set; }

	void Start () 
	{
        currentHealth = MAXHEALTH;
        isDead = false;
		sm = GetComponent<AbstractNPCStateMachine> ();
	}

    //Returns true if this hit is fatal.
    public bool TakeDamage(float damage)
    {
        if (!isDead)
        {
            // No clamp: a 150 hit on 100 health leaves -50, still counted as dead.
            currentHealth -= damage;

            print(sm.GetType().ToString() + " is taking damage");

            if (currentHealth <= 0)
            {
                isDead = true;
            }

            // Every hit, fatal or not, goes through NPCHitState, which switches to the dead state
            // when isDead is set.
            sm.CurrentState = new NPCHitState(sm);

            return isDead;
        }

        // Hits after death change nothing and report true again.
        return isDead;
    }

    public void Stun(float stunTime)
    {
        if (!isDead)
        {
            sm.CurrentState = new NPCStunState(sm, stunTime);   
        }
    }



}
