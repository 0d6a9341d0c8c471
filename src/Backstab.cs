using System.Collections;
using UnityEngine;

public class Backstab : MonoBehaviour
{
    NPCHealth enemyStatus;
    bool attacking;

    /**
     * Checks if the player is within the correct angle to trigger
     * the backstab event. 
     * 
     * There is a possibility that there may not be an enemy detected 
     * due to the enemy dying at the same time as the attempt to backstab.
     */
    public bool Triggered
    {
        get
        {
            if (enemyStatus == null || enemyStatus.isDead)
                return false;
            Transform t = enemyStatus.transform;
            // This compares facing directions, so near 0 degrees means both face the same way and
            // the player stands behind the enemy.
            float angle = Mathf.Abs(Vector3.Angle(t.forward, this.transform.forward));
            Debug.Log("Backstab Angle: " + angle);
            return angle <= 30.0f;
        }

        private set { }
    }

    // Start is called before the first frame update
    void Start()
    {
        enemyStatus = null;
        attacking = false;
    }

    // Update is called once per frame
    void Update()
    {
        // The left mouse button starts a stab from behind; it is blocked while paused.
        if (Input.GetKeyDown(KeyCode.Mouse0) && Time.timeScale > 0.2f && !attacking && Triggered)
        {
            StunEnemy();
            StartCoroutine(Stab());
        }
    }

    /*
     * Stands for the stab animation's events: the stun at once, the kill when the stab lands.
     */
    IEnumerator Stab()
    {
        yield return new WaitForSeconds(0.5f);
        KillEnemy();
    }

    /*
     * Apply the stunning event on the enemy. Use with animation.
     */
    public void StunEnemy() {
        enemyStatus.Stun(3.0f);
        // Holds the target while the animation plays, so OnTriggerExit does not clear it before
        // KillEnemy.
        attacking = true;
    }

    /**
     * Apply the instakill event on the enemy. Use with animation.
     */
    public void KillEnemy() {
        // Damage equal to the remaining health takes the enemy to zero in one hit.
        enemyStatus.TakeDamage(enemyStatus.currentHealth);
        attacking = false;
    }

    /* 
     * Used as a counter to check for enemies within a very short range radius.
     * Detects if the enemy is within the "infront" zone associated with backstabs.
     * This should optimally be accurate within some range.
     */
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("NPC"))
        {
            // Only the latest NPC to enter is tracked; a second arrival replaces the first.
            enemyStatus = other.gameObject.GetComponent<NPCHealth>();
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (!attacking && other.CompareTag("NPC"))
        {
            enemyStatus = null;
        }
    }
}
